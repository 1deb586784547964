/*
 * A MonoBehaviour base that caches its GameObject and Transform in Awake. Both properties are null
 * until Awake has run.
 */
using UnityEngine;

public class View : MonoBehaviour
{
    public View()
    {
    }

    private void Awake()
    {
        CachedGameObject = gameObject;
        CachedTransform = transform;
    }

    public GameObject CachedGameObject { get; private set; }
    public Transform CachedTransform { get; private set; }
}
