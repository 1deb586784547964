/*
 * Builds and checks a proposed fort placement. The constructor loads the fort config by id,
 * fetches the pivots of existing forts, creates a CreationView when a player exists, and places
 * the fort at its first pivot. Each SetPivot call, from the constructor or from a drag in the
 * view, moves the view and recomputes IsAcceptPivot from the distance to other forts and from who
 * owns the pivot cell. EnableMove and DisableMove switch dragging on and off, and DestroyCtrl
 * releases the view.
 */
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class CreationFort
{
	public readonly ConfigFort Config;
	
	#region Public properties

	public int Csid { get; private set; }

	public GridPoint2 Pivot { get; private set; }
	
	public int Radius
	{
		get { return Config.Radius; }
	}
	
	public bool IsMove { get; private set; }
	
	public bool IsAcceptPivot { get; private set; }
	
	#endregion Public properties
	
	#region Private properties

	private LandscapeCountryData _countryData;

	private CreationView _view;
	
	/// <summary>
	/// Cells whose squared distance from the pivot is at most Radius squared; rebuilt on every
	/// SetPivot that has a view.
	/// </summary>
	private readonly HashSet<GridPoint2> _cellHashSet = new HashSet<GridPoint2>();
	
	// [guard] we create the list once when creating a fort because
	// every time creates a GC.
	private List<GridPoint2> _capturedPivotList;
	
	#endregion Private properties
	
	

	public CreationFort(int countrySystemId, GridPoint2 pivot, string configId)
	{
		Csid = countrySystemId;
		Config = Game.Static.ConfigDb.GetConfig<ConfigFort>(configId);
		// Must run before SetPivot below, because IsCrossRadius reads the list filled here.
		CreateCacheCapturedCells();
		
		// create view
		if (Game.World.Player != null)
		{
			var transform = Game.MapDrawer.Icon.CreateCreationFortIcon(Vector2.zero);
			Game.CanvasWorldSpace.AddCreationIcon(transform);
			_view = transform.GetComponent<CreationView>();
			_view.Init(this);
		}
		
		// Without a view, SetPivot only stores the pivot, so IsAcceptPivot stays false.
		SetPivot(pivot);
		IsMove = false;
	}
	
	public void DestroyCtrl()
	{
		DestroyView();
	}
	
	public void SetPivot(GridPoint2 pivot)
	{
		Pivot = pivot;
		
		if (_view == null)
		{
			return;
		}
		
		_view.CachedTransform.position = new Vector3(pivot.column + 0.5f, pivot.row + 0.5f, -60f);
		
		RefreshCacheCellsInRange();

		// check if we can accept this pivot
		// check if we cross with other forts
		// check if we are placing in our cell
		int landId = Game.MapCore.GetMapCell(Pivot).LandId;
		// A pivot is accepted only if it is clear of every existing fort and its cell's LandId
		// equals Csid; either failure turns the placeholder red.
		if (IsCrossRadius(Pivot) || landId != Csid)
		{
			IsAcceptPivot = false;
			_view.SetPlaceholderToRed();
		}
		else
		{
			IsAcceptPivot = true;
			_view.SetPlaceholderToGreen();
		}
	}
	
	// [guard] Called when we push the GUI "move" button.
	public void EnableMove()
	{
		IsMove = true;
		_view.EnableGuiMove();
	}
	
	// [guard] Called when we push the GUI "move" button.
	public void DisableMove()
	{
		IsMove = false;
		_view.DisableGuiMove();
	}

	private void DestroyView()
	{
		if (_view == null)
		{
			return;
		}
		
		_view.DestroyView();
		
		Game.MapDrawer.Icon.DestroyIcon(_view.gameObject);
		_view = null;
	}
	
	private void RefreshCacheCellsInRange()
	{
		_cellHashSet.Clear();
		
		// The bounding square is clamped to the map: pivot row 1 with Radius 3 gives rows 0 to 4
		// instead of -2 to 4.
		int minRow = Mathf.Max(0, Pivot.row - Radius);
		int maxRow = Mathf.Min(Game.MapCore.Size.row - 1, Pivot.row + Radius);
		
		int minColumn = Mathf.Max(0, Pivot.column - Radius);
		int maxColumn = Mathf.Min(Game.MapCore.Size.column - 1, Pivot.column + Radius);
		
		// calculate cells on the circle
		var check = Radius * Radius;
		Vector2 center = Tool.Convert.GetVector2(Pivot);
		for (int row = minRow; row <= maxRow; ++row)
		{
			for (int columm = minColumn; columm <= maxColumn; ++columm)
			{
				GridPoint2 c = GridPoint2.Get(row, columm);
				if (Vector2.SqrMagnitude(Tool.Convert.GetVector2(c) - center) <= check)
					_cellHashSet.Add(c);
			}
		}
	}
	
	private void CreateCacheCapturedCells()
	{
		_capturedPivotList = LandscapeFortCtrl.GetPivotsFromAllForts();
	}

	private bool IsCrossRadius(GridPoint2 pivot)
	{
		Vector2 centerPivot = new Vector2(pivot.column + 0.5f, pivot.row + 0.5f);
		float diamentCaptured = LandscapeFortCtrl.GetDiameter();
		for (int index = 0; index < _capturedPivotList.Count; ++index)
		{
			Vector2 capturedCenter = new Vector2(_capturedPivotList[index].column + 0.5f, _capturedPivotList[index].row + 0.5f);
			var diamentNew = Vector2.Distance(centerPivot, capturedCenter);
			// The comparison is strict, so a distance exactly equal to the diameter does not count
			// as crossing; centres (5.5, 3.5) and (8.5, 7.5) are 5 apart, which crosses when the
			// diameter is 10.
			if (diamentCaptured > diamentNew)
				return true;
		}
		return false;
	}
}
