/*
 * Rock controller for the map editor. It builds its own view from the RockEditor prefab and a
 * sprite named in its config. It keeps the view's size and rotation matched to the stored
 * ImageScale and ImageRotate through the Inner setters. It turns the placed image into grid cells:
 * each configured cell offset is scaled, passed through the view transform and expanded into a
 * square of cells. The squares are then deduplicated and handed to Country.GetMapLineDataArray.
 * Its static helpers for cursor squares and deduplication are also used by LandscapeLandCtrl.
 */
using System.Collections.Generic;
using static Tool;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class LandscapeRockEditorCtrl : LandscapeRockCtrl
{
	/// <summary>
	/// Config passed in by the caller. The base class loads its own private copy, which only
	/// DefenseCoef reads.
	/// </summary>
	private readonly ConfigRock _config;
	private readonly List<GameObject> _rockDebug = new List<GameObject>();

	public LandscapeRockEditorCtrl(ConfigRock config, LandscapeData data)
		: base(data)
	{
		_config = config;
	}

	public void SetPivot(Point2Int cell)
	{
		// The z value is kept; x and y become the cell's column and row, one world unit per cell.
		View.position = new Vector3(cell.column, cell.row, View.position.z);
		var data = (LandscapeRockData) LandscapeData;
		data.Pivot = cell;
	}

	public void SetCells(MapLineData[] cells)
	{
		var data = (LandscapeRockData) LandscapeData;
		data.MapLineDataArray = cells;
	}

	/// <returns>크기를 변경했는가</returns>
	public bool SetImageScale(float scale)
	{
		// 크기 그대로면 바꾸지 않는다
		if (Tool.Math.IsFloatEqual(scale, GetImageScale()))
		{
			return false;
		}
		// 0에 가깝다면 바꾸지 않는다
		if (Tool.Math.IsFloatZero(scale))
		{
			return false;
		}
		// 그외의 경우 설정한다
		SetImageScaleInner(scale);
		return true;
	}

	/// <returns>각도를 변경했는가</returns>
	public bool SetImageRotate(int rotate)
	{
		// 각도가 그대로면 바꾸지 않는다
		if (rotate == GetImageRotate())
		{
			return false;
		}
		// 그외의 경우 설정한다
		SetImageRotateInner(rotate);
		return true;
	}

	/// <summary>
	/// The view size divided by the config size (column component) gives the displayed scale.
	/// Multiplying by PixelsPerUnit gives gridReso, which is both the multiplier for each
	/// configured offset and the side of the cell square it covers.
	/// </summary>
	private List<GridPoint2> GetCellPoints()
	{
		// 현재 스프라이트 텍스쳐 크기를 확보(유니티 에디터에서 변경한 PixelsPerUnit 반영)
		var viewSize = GetImageSizeByView();

		// 오리지널 스프라이트 텍스쳐 크기
		var configSize = GetImageSizeByConfig();

		// 스프라이트 보정치 계산 시작(유니티 에디터에서만 스프라이트PixelsPerUnit 변경가능, 별도로 구현할 필요는 없어보임)
		var resolution = (1f*viewSize.column)/configSize.column;

		// config에 px단위로 pivot으로 부터 떨어진 위치를 표현한다. point == pivot + localPointFromPivot
		var pixelPerUnit = GetPixelsPerUnitByConfig();
		// Example: PixelsPerUnit 2 and resolution 0.5 give gridReso 1, so an offset (3,1) maps to
		// local (3,1) and covers a 1-wide square.
		var gridReso = pixelPerUnit*resolution;
		var localPointFromPivotList = GetPointsByConfig();

		var result = new List<GridPoint2>();
		for (int i = 0; i < localPointFromPivotList.Length; i++)
		{
			var localPointFromPivot = localPointFromPivotList[i];

			var localPos = Tool.Convert.GetVector2(localPointFromPivot)*gridReso;
			// TransformPoint applies the view's position, rotation and scale, so cells follow the
			// rock as placed.
			var worldPos = View.transform.TransformPoint(localPos);

			result.AddRange(GetRockCellsWithCursor(worldPos, gridReso));
		}

		// Squares from neighbouring offsets overlap, so shared cells are removed here.
		RemoveDuplicates(ref result);

		return result;
	}

	public MapLineData[] GetMapLineDataArray()
	{
		var cellList = GetCellPoints();
		if (cellList.Count == 0)
		{
			// With no cells it returns an empty array and does not call Country.
			return new MapLineData[0];
		}
		return Country.GetMapLineDataArray(cellList);
	}

	public LandscapeRockData GetData()
	{
		return (LandscapeRockData) LandscapeData;
	}

	protected override void CreateView()
	{
		// Editor view: the prefab is loaded directly, registered with the editor scene's canvas
		// and placed at z 15 over the pivot.
		var res = UnityEngine.Resources.Load<GameObject>("Prefabs/RockEditor");
		var go = Builder.CreateGameObject(res);
		View = (RectTransform) go.transform;
		MapEditorSceneCtrl.Instance.CanvasWorldSpace.AddRock(View);
		View.name = _config.ImageName;
		var pivot = GetPivot();
		View.position = new Vector3(pivot.column, pivot.row, 15f);

		var sprite = UnityEngine.Resources.Load<Sprite>("Textures/" + _config.ImageName);
		var image = View.GetComponent<Image>();
		image.sprite = sprite;
		// The sprite's pixel size is only a starting value; SetImageScaleInner below overwrites
		// it.
		View.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);

		// 관리용 데이터의 크기와 이미지의 크기 동기화, 없는 데이터는 새로 만들어 적용
		if (Tool.Math.IsFloatZero(GetImageScale()))
		{
			// 최초 1회의 경우 새로 만들어 적용한다
			var initVisibleHalfSize = GridPoint2.GridSize.column >> 2;
			// Example: grid column 100 gives 100 >> 2 = 25; with a config width of 50 the first
			// scale is 0.5.
			var sizeScale = initVisibleHalfSize/(float) GetImageSizeByConfig().column;
			SetImageScaleInner(sizeScale);
			SetImageScale(sizeScale);
		}
		else
		{
			// 이미 있던 경우라면 지형의 형태를 유지해야 하므로 그대로 적용한다.
			SetImageScaleInner(GetImageScale());
		}

		// 관리용 데이터의 각도와 이미지의 각도 동기화
		SetImageRotateInner(GetImageRotate());
	}

	/// <summary>
	/// The far edges subtract 0.1 before flooring, so a square ending exactly on a grid line does
	/// not reach the next cell. Example: x = 2.0 with width 1 gives floor(2.9) = 2, one column.
	/// Cells outside the grid are skipped, and with a width at or below 0.1 on an integer start,
	/// right is less than left and no cells are returned.
	/// </summary>
	public static IEnumerable<GridPoint2> GetRockCellsWithCursor(Vector2 worldPos, float widthCell)
	{
		var left = Mathf.FloorToInt(worldPos.x);
		var right = Mathf.FloorToInt(worldPos.x + widthCell - 0.1f);
		var bottom = Mathf.FloorToInt(worldPos.y);
		var top = Mathf.FloorToInt(worldPos.y + widthCell - 0.1f);

		var result = new List<GridPoint2>();
		for (int x = left; x <= right; x++)
		{
			for (int y = bottom; y <= top; y++)
			{
				if (GridPoint2.InRange(y, x))
				{
					result.Add(GridPoint2.Get(y, x));
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Lists of zero or one item are left alone, and two items are compared directly, keeping their
	/// order. Longer lists are sorted, and only the first of each run of equal points is kept; for
	/// example [B,A,B,C] becomes [A,B,C]. The result is handed back through the ref parameter.
	/// </summary>
	public static void RemoveDuplicates(ref List<GridPoint2> lst)
	{
		if (lst.Count == 0 || lst.Count == 1)
		{
			return;
		}
		if (lst.Count == 2)
		{
			if (lst[0].Equals(lst[1]))
			{
				lst.RemoveAt(1);
			}
			return;
		}

		var resultNotDuplicated = new List<GridPoint2>(lst.Capacity);
		Collection.ExtandCapacity(resultNotDuplicated, lst.Count);

		Collection.Sort(lst);

		resultNotDuplicated.Add(lst[0]);
		for (int i = 1; i < lst.Count; i++)
		{
			if (!lst[i].Equals(lst[i - 1]))
			{
				resultNotDuplicated.Add(lst[i]);
			}
		}

		Collection.ExchangeList(ref lst, ref resultNotDuplicated);
	}

	#region 디버깅용 지형 생성

	/// <summary>
	/// Places a debug cube at a world position on z 0, shrunk by 0.1 so neighbouring cubes show
	/// gaps, and tracks it for RockDebugClear.
	/// </summary>
	private void RockDebugWorld(Vector2 cellPos, float widthCell)
	{
		var offset = widthCell*0.5f;
		var rockObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
		var tr = rockObject.transform;
		tr.SetParent(View);
		tr.position = new Vector3(cellPos.x + offset, cellPos.y + offset, 0);
		tr.localScale = new Vector3(widthCell - 0.1f, widthCell - 0.1f, widthCell - 0.1f);
		_rockDebug.Add(rockObject);
	}

	/// <summary>
	/// Same as RockDebugWorld but positioned in the view's local space at z -25.
	/// </summary>
	private void RockDebug(Vector2 cellPos, float widthCell)
	{
		var offset = widthCell*0.5f;
		var rockObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
		var tr = rockObject.transform;
		tr.SetParent(View);
		tr.localPosition = new Vector3(cellPos.x + offset, cellPos.y + offset, -25f);
		tr.localScale = new Vector3(widthCell - 0.1f, widthCell - 0.1f, widthCell - 0.1f);
		_rockDebug.Add(rockObject);
	}

	private void RockDebugClear()
	{
		for (int i = 0; i < _rockDebug.Count; i++)
		{
			Object.Destroy(_rockDebug[i]);
		}
		_rockDebug.Clear();
	}

	#endregion

	/// <summary>
	/// Updates both the view and the data so they stay in step. Example: a 40×20 config at scale
	/// 0.5 gives a size of 20×10.
	/// </summary>
	private void SetImageScaleInner(float scale)
	{
		var configSize = GetImageSizeByConfig();
		var w = scale*configSize.column;
		var h = scale*configSize.row;
		SetImageSize(w, h);
		var data = (LandscapeRockData) LandscapeData;
		data.ImageScale = scale;
	}

	private void SetImageRotateInner(int rotate)
	{
		// Sets an absolute rotation in degrees around z; it is not added to the current rotation.
		View.rotation = Quaternion.Euler(0, 0, rotate);
		var data = (LandscapeRockData) LandscapeData;
		data.ImageRotate = rotate;
	}

	private Point2Int GetImageSizeByConfig()
	{
		return _config.RockSize;
	}

	private Point2Int GetImageSizeByView()
	{
		// The sizeDelta components are truncated to int.
		return new Point2Int((int) View.sizeDelta.y, (int) View.sizeDelta.x);
	}

	private void SetImageSize(float width, float height)
	{
		View.sizeDelta = new Vector2(width, height);
	}

	private byte GetPixelsPerUnitByConfig()
	{
		return _config.PixelsPerUnit;
	}

	private Point2Int[] GetPointsByConfig()
	{
		return _config.Cells;
	}
}
