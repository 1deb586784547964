using UnityEngine;

/// <summary>
/// Base for views that are moved and resized as a rect; caches its components in Awake.
/// </summary>
public class RectView : MonoBehaviour
{
    public GameObject CachedGameObject { get; private set; }
    public Transform CachedTransform { get; private set; }
    public RectTransform CachedRectTransform { get; private set; }

    protected virtual void Awake()
    {
        CachedGameObject = gameObject;
        CachedTransform = transform;
        CachedRectTransform = transform as RectTransform;
    }
}
