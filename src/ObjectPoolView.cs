/*
 * Persistent root object of the pool. It caches its GameObject and Transform, survives scene loads
 * and is renamed after ObjectPool. When destroyed outside application quit, it logs any children
 * still attached, then drops the cached references.
 */
using UnityEngine;

public class ObjectPoolView : MonoBehaviour
{
	public GameObject CachedGameObject { get; private set; }
	public Transform CachedTransform { get; private set; }
	
	private bool _applicationQuit;
	
	private void Awake()
	{
		this.CachedGameObject = this.gameObject;
		this.CachedTransform = this.transform;
		DontDestroyOnLoad(this.CachedGameObject);
		this.name = typeof(ObjectPool).Name;
	}

	private void OnApplicationQuit()
	{
		this._applicationQuit = true;
	}
	
	private void OnDestroy()
	{
		if (this._applicationQuit)
		{
			return;
		}
		if (this.CachedTransform.childCount != 0)
		{
			LogUtils.Wtf(this.CachedTransform.childCount);
		}
		this.CachedGameObject = null;
		this.CachedTransform = null;
	}
}
