/*
 * Publishes its transform and game object statically on Awake and sets the canvas scaler to the
 * shared reference resolution.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiDummy : MonoBehaviour
{
    /// <summary>
    /// Overwritten by each instance's Awake, so it refers to the instance that woke last.
    /// </summary>
    public static Transform CachedTransform { get; private set; }
    public static GameObject CachedGameObject { get; private set; }
    public CanvasScaler CanvasScaler;

    // Use this for initialization
    private void Awake()
    {
        CachedTransform = transform;
        CachedGameObject = gameObject;
        CanvasScaler.referenceResolution = Constants.Canvas.REFERENCE_RESOLUTION;
    }
}
