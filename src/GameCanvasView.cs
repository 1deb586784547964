/*
 * Caches the view's GameObject, Transform and RectTransform once in Awake for later reuse.
 */
using UnityEngine;

public class GameCanvasView : MonoBehaviour
{
	private void Awake ()
	{
		CachedGameObject = gameObject;
		CachedTransform = transform;
		// The cast throws if the transform is not a RectTransform. All three properties stay null
		// until Awake runs.
		CachedRectTransform = (RectTransform)CachedTransform;
	}

	public GameObject CachedGameObject { get; private set; }

	public Transform CachedTransform { get; private set; }

	public RectTransform CachedRectTransform { get; private set; }
}
