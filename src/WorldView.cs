/*
 * Unity component on the world root object that caches its Transform and GameObject in Awake for
 * later access.
 */
using UnityEngine;

public class WorldView : MonoBehaviour 
{
    #region Properties

    public Transform CachedTransform { get; private set; }
    public GameObject CachedGameObject { get; private set; }

    #endregion

    #region Methods

    private void Awake()
    {
        CachedGameObject = gameObject;
        CachedTransform = transform;
    }

    #endregion
}
