/*
 * Controls one land region: Init creates its view from a Resources prefab and DestroyCtrl tears it
 * down. It also keeps two sets of border cells. Cells on the map edge are held in a hash set that
 * AddLandCell and RemoveLandCell update. Cells shared with each neighbouring land are held in
 * per-neighbour lists that AddBorder and RemoveBorder update. A neighbour id exists only while its
 * list holds at least one point, which is what IsNeighbour and GetNeighbourLandIdArray read.
 * GetBorderList merges both sources and deduplicates them through
 * LandscapeRockEditorCtrl.RemoveDuplicates.
 */
using System.Collections.Generic;
using static Tool;
using UnityEngine;

/// <summary>
/// LandscapeCountryCtrl와 LandscapeWaterCtrl의 공통코드가 좀 있지만 일단 분리
/// </summary>
public abstract class LandscapeLandCtrl : LandscapeCtrl
{
	protected LandscapeLandCtrl(LandscapeData data) : base(data)
	{
	}

	public int LandId
	{
		// Casts the data on every read, so an instance built with data that is not a
		// LandscapeLandData throws InvalidCastException here.
		get { return ((LandscapeLandData) LandscapeData).Id; }
	}

	public LandscapeLandView View { get; private set; }

	public Transform ViewTransform
	{
		// Dereferences View, so it throws NullReferenceException once DestroyView has cleared it.
		get { return View.CachedTransform; }
	}

	public override string ToString()
	{
		return base.ToString() + " landId=" + LandId;
	}

	public override void Init()
	{
		base.Init();
		// The view is created after base initialisation. Its Init reads LandName and Color back
		// through this controller.
		CreateView();
	}

	public override void DestroyCtrl()
	{
		base.DestroyCtrl();
		DestroyView();
	}

	public virtual void DestroyView()
	{
		if (View != null)
		{
			// Returns the pooled name labels first; any child still attached afterwards is logged
			// as unexpected.
			View.DestroyCtrl();
			if (ViewTransform.childCount > 0)
			{
				LogUtils.Wtf(ViewTransform.name + " " + ViewTransform.childCount);
			}
			// Object.Destroy only takes effect at the end of the frame, so detaching removes the
			// view from the world hierarchy at once.
			ViewTransform.SetParent(null);
			Object.Destroy(View.gameObject);
			View = null;
		}
		else
		{
			// Reached when DestroyView runs without a view, for example when it is called a second
			// time.
			LogUtils.LogWarning("when it's happen?");
		}
	}

	public abstract string LandName { get; }

	#region MapBorder를 다루는 여러 API

	/// <summary>
	/// Keyed by neighbour land id. AddBorder does not check for duplicates, so a list can hold the
	/// same point more than once.
	/// </summary>
	private readonly Dictionary<int, List<GridPoint2>> _borderListByNeighbourLandId =
		new Dictionary<int, List<GridPoint2>>();

	private readonly HashSet<GridPoint2> _mapBorderHashset = new HashSet<GridPoint2>();
	
	public int[] GetNeighbourLandIdArray()
	{
		var array = new int[_borderListByNeighbourLandId.Count];
		// Ids come out in dictionary enumeration order, not sorted.
		_borderListByNeighbourLandId.Keys.CopyTo(array, 0);
		return array;
	}

	public bool IsNeighbour(int neigbourLandId)
	{
		return _borderListByNeighbourLandId.ContainsKey(neigbourLandId);
	}	
	
	public void AddBorder(GridPoint2 masterBorderPoint, int neighbourLandId)
	{
		List<GridPoint2> list;
		if (!_borderListByNeighbourLandId.TryGetValue(neighbourLandId, out list))
		{
			list = new List<GridPoint2>();
			_borderListByNeighbourLandId.Add(neighbourLandId, list);
		}
		
		list.Add(masterBorderPoint);
	}

	public void RemoveBorder(GridPoint2 masterBorderPoint, int neighbourLandId)
	{
		List<GridPoint2> list;
		if (_borderListByNeighbourLandId.TryGetValue(neighbourLandId, out list))
		{
			// List.Remove drops only the first match, so a point added twice stays listed once.
			if (!list.Remove(masterBorderPoint))
			{
				LogUtils.Wtf(ToString() + " not neighbouring with landId=" + neighbourLandId + " at " +
				             masterBorderPoint);
			}
			// Dropping the empty list removes the key, which makes IsNeighbour return false for
			// that land.
			if(list.Count == 0)
			{
				_borderListByNeighbourLandId.Remove(neighbourLandId);
			}
		}
		else
		{
			LogUtils.Wtf(ToString() + " not neighbouring with landId=" + neighbourLandId);
		}
	}

	public List<GridPoint2> GetBorderList()
	{
		// A cell that is both on the map edge and shared with a neighbour is counted twice at this
		// point, so the result is deduplicated below.
		List<GridPoint2> borderList = new List<GridPoint2>(_mapBorderHashset);
		foreach (var borders in _borderListByNeighbourLandId)
		{
			borderList.AddRange(borders.Value);
		}
		// The result comes back sorted, not in insertion order.
		LandscapeRockEditorCtrl.RemoveDuplicates(ref borderList);
		return borderList;
	}

	public List<GridPoint2> GetBorderList(int neigbourLandId)
	{
		// The dictionary indexer throws KeyNotFoundException for a land that is not a neighbour.
		var list = new List<GridPoint2>(_borderListByNeighbourLandId[neigbourLandId]);
		LandscapeRockEditorCtrl.RemoveDuplicates(ref list);
		return list;
	}

	public GridPoint2 GetRandomBorderCellPosition()
	{
		var list = GetBorderList();
		// The integer Random.Range excludes its maximum. An empty list gives Range(0,0) = 0, and
		// list[0] then throws.
		return list[Random.Range(0, list.Count)];
	}

	public GridPoint2 GetRandomBorderCellPosition(int neigbourLandId)
	{
		// Picks from the raw list, so a point added twice is twice as likely to be chosen.
		var list = _borderListByNeighbourLandId[neigbourLandId];
		return list[Random.Range(0, list.Count)];
	}

	#endregion

	public override void AddLandCell(GridPoint2 point)
	{
		base.AddLandCell(point);
		// The short-circuit means only map-edge points touch the set; a duplicate add is logged
		// rather than thrown.
		if (point.IsBorder() && !_mapBorderHashset.Add(point))
		{
			LogUtils.Wtf(point + " contains already");
		}
	}
	public override void RemoveLandCell(GridPoint2 point)
	{
		base.RemoveLandCell(point);
		if (point.IsBorder() && !_mapBorderHashset.Remove(point))
		{
			LogUtils.Wtf(point + " was not included");
		}
	}

	private void CreateView()
	{
		DataIntegrity.CheckNull(View);
		var prefab = UnityEngine.Resources.Load<GameObject>(ViewPrefabPathInRes);
		var obj = (GameObject) Object.Instantiate(prefab);
		View = obj.GetComponent<LandscapeLandView>();
		DataIntegrity.CheckNotNull(View);
		View.name = LandName;
		View.CachedTransform.SetParent(Game.World.ViewTransform);
		View.Init(this);
	}

	protected abstract string ViewPrefabPathInRes { get; }
}
