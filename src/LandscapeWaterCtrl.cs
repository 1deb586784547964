/*
 * Water land controller: fixed name "Sea", water colour constant, own view prefab.
 */
using UnityEngine;

public class LandscapeWaterCtrl : LandscapeLandCtrl
{
	public LandscapeWaterCtrl(LandscapeData data) : base(data)
	{
	}

	public override string LandName
	{
		get { return "Sea"; }
	}

	public Color Color
	{
		get { return Constants.WATER_COLOR; }
	}

	protected override string ViewPrefabPathInRes
	{
		get { return "Prefabs/LandscapeWaterView"; }
	}
}
