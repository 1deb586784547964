/*
 * Caches its own GameObject and Transform in Awake, so later reads use the stored references
 * instead of engine lookups.
 */
using UnityEngine;

public class GameView : MonoBehaviour
{
	// Properties
	public GameObject CachedGameObject { get; private set; }
	public Transform CachedTransform { get; private set; }


	// Messages
	private void Awake()
	{
		this.CachedGameObject = this.gameObject;
		this.CachedTransform = this.transform;
	}


	private void OnApplicationQuit()
	{
	}
}
