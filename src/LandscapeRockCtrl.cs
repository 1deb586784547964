/*
 * Rock controller. The constructor fetches ConfigRock from the config database using the data's
 * ConfigId. Init builds a RectTransform through Game.MapDrawer.Rock.CreateRock at the pivot cell,
 * rotated by ImageRotate and sized from RockSize times ImageScale, then adds it to the world-space
 * canvas. Each getter casts LandscapeData to LandscapeRockData on every call.
 */
using UnityEngine;

public class LandscapeRockCtrl : LandscapeCtrl
{
	private readonly ConfigRock _config;

	public LandscapeRockCtrl(LandscapeData data) : base(data)
	{
		// Runs after the base constructor, which must already have stored LandscapeData for
		// GetConfigId to cast.
		_config = Game.Static.ConfigDb.GetConfig<ConfigRock>(GetConfigId());
	}

	public RectTransform View { get; protected set; }

	public float DefenseCoef
	{
		get { return _config.DefenseCoef; }
	}

	public override void Init()
	{
		base.Init();
		CreateView();
	}

    public virtual void DestroyView()
    {
        if (View == null)
        {
            return;
        }

		Object.Destroy(View.gameObject);
		View = null;
	}

	public string GetConfigId()
	{
		var data = (LandscapeRockData) LandscapeData;
		return data.ConfigId;
	}

	public Point2Int GetPivot()
	{
		var data = (LandscapeRockData) LandscapeData;
		return data.Pivot;
	}

	public float GetImageScale()
	{
		var data = (LandscapeRockData) LandscapeData;
		return data.ImageScale;
	}

	public int GetImageRotate()
	{
		var data = (LandscapeRockData) LandscapeData;
		return data.ImageRotate;
	}

	protected virtual void CreateView()
	{
		var pivotCell = GetPivot();
		var rotate = GetImageRotate();
		var scale = GetImageScale();
		var size = _config.RockSize;
		// Example: RockSize column 4, row 2 with scale 1.5 gives a size of (6, 3).
		var fSize = new Vector2(size.column * scale, size.row * scale);
		View = (RectTransform) Game.MapDrawer.Rock.CreateRock(Tool.Convert.GetVector2(pivotCell), rotate, _config.ImageName, fSize);
		if (View == null)
		{
			LogUtils.Wtf(null);
		}
		Game.CanvasWorldSpace.AddRock(View);
	}
}
