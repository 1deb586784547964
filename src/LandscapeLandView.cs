/*
 * Unity component that draws one land. Awake caches its components. Init, called by the owning
 * controller, stores the owner, fills a 25×25 texture with the subclass Color and measures the
 * name label's width. It measures by popping a name prefab from the pool, setting the text,
 * reading preferredWidth, clearing the text and pushing it back. DestroyCtrl returns every
 * transform in NameTransformList to the pool, so Init must have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(MeshRenderer)), RequireComponent(typeof(MeshFilter))]
public abstract class LandscapeLandView : MonoBehaviour
{
	protected LandscapeLandView()
	{
	}

	protected virtual void Awake()
	{
		CachedGameObject = gameObject;
		CachedTransform = transform;
		CachedMeshFilter = GetComponent<MeshFilter>();
		CachedMeshRenderer = GetComponent<MeshRenderer>();
	}

	public GameObject CachedGameObject { get; protected set; }
	public Transform CachedTransform { get; protected set; }
	public MeshFilter CachedMeshFilter { get; protected set; }
	public MeshRenderer CachedMeshRenderer { get; protected set; }
	public Texture Texture { get; private set; }
	protected LandscapeCtrl Owner { get; private set; }
	public Material Material { get; protected set; }
	public List<Transform> NameTransformList { get; set; }
	public float PreferredWidth { get; private set; }
	public GameObject NamePrefab { get; private set; }

	public virtual void Init(LandscapeLandCtrl ownerLandCtrl)
	{
		// Owner is set before the texture loop because subclasses read Color through Owner.
		Owner = ownerLandCtrl;
		NameTransformList = new List<Transform>();
		var texture = new Texture2D(25, 25, TextureFormat.ARGB32, false);
		var colorList = new Color[texture.width * texture.height];
		for (int i = 0; i < colorList.Length; i++)
		{
			colorList[i] = Color;
		}
		texture.SetPixels(colorList);
		texture.Apply(false);
		Texture = texture;

		NamePrefab = Resources.Load<GameObject>(NamePrefabPathInRes);
		var nameTr = Game.Static.GameObjectPool.Pop(NamePrefab, default(Vector3), default(Quaternion)).transform;
		var text = nameTr.GetComponent<Text>();
		text.text = ownerLandCtrl.LandName;
		PreferredWidth = text.preferredWidth;
		// The text is cleared before the label goes back to the pool, so the next user does not
		// see this land's name.
		text.text = string.Empty;
		Game.Static.GameObjectPool.Push(ref nameTr);
	}

	public abstract Color Color { get; }

	protected abstract string NamePrefabPathInRes { get; }

	public void DestroyCtrl()
	{
		for (int i = 0; i < NameTransformList.Count; i++)
		{
			Game.Static.GameObjectPool.Push(NameTransformList[i].gameObject);
		}
		NameTransformList.Clear();
	}
}
