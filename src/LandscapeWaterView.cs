/*
 * Water view whose colour comes from the owning LandscapeWaterCtrl; Init tints a new material with
 * it.
 */
using UnityEngine;

public class LandscapeWaterView : LandscapeLandView
{
	public LandscapeWaterView()
	{
	}

	public override Color Color
	{
		// The cast throws if the owner is not a LandscapeWaterCtrl.
		get { return ((LandscapeWaterCtrl) Owner).Color; }
	}

	public override void Init(LandscapeLandCtrl ownerLandCtrl)
	{
		base.Init(ownerLandCtrl);
		name = "water";
		// Tints a new Material copy instead of the loaded asset.
		Material = new Material(Tool.Resources.LoadDirectly<Material>("Materials/LandscapeWaterView")) {color = Color};
		CachedMeshRenderer.material = Material;
	}

	protected override string NamePrefabPathInRes
	{
		get { return "Prefabs/LandscapeWaterName"; }
	}
}
