/*
 * Defense count label that caches its own transform on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconDefense : MonoBehaviour {

	public Text Count;
	public Transform CachedTransform { get; private set; }

	void Awake()
	{
		CachedTransform = transform;
	}
}
