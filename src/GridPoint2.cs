/*
 * A cell coordinate on one process-wide rectangular grid, plus helpers for reaching cells and
 * their neighbours. InitGrid creates exactly one instance per cell and stores them in row-major
 * order. Get hands back those shared instances, so one cell is always the same object. This is why
 * HashSet lookups work: the class compares by reference, and HasSameValues is the only value
 * comparison. The static offsets are added to a pivot's row and column to step between cells.
 * InitGrid must not run twice unless Clear runs in between.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GridPoint2 : IHasSameValues
{
	/* --- static -------------------------------------------------------- */

	public static readonly GridPoint2	ZERO			= new GridPoint2(0, 0, -1);
	/// <summary>
	/// The offsets have index -1 and are never stored in the grid. NEXT_ROW and PREV_ROW change the
	/// row by one; NEXT_COLUMN and PREV_COLUMN change the column by one.
	/// </summary>
	public static readonly GridPoint2	ONE				= new GridPoint2(1, 1, -1);
	public static readonly GridPoint2	NEXT_ROW		= new GridPoint2(1, 0, -1);
	public static readonly GridPoint2	PREV_ROW		= new GridPoint2(-1, 0, -1);
	public static readonly GridPoint2	NEXT_COLUMN		= new GridPoint2(0, 1, -1);
	public static readonly GridPoint2	PREV_COLUMN		= new GridPoint2(0, -1, -1);

	/// <summary>
	/// One entry per cell, in row-major order. Cell (r, c) sits at r * columns + c, so on a 3x4
	/// grid cell (2, 1) is at 9.
	/// </summary>
	private static GridPoint2[]	_grid;
	private static GridPoint2 _gridSize;
	private static int _gridLength;
	private static int _gridLastRowIndex;
	private static int _gridLastColumnIndex;

	/* --- instance ------------------------------------------------------- */

	public readonly int row;
	public readonly int column;
	/// <summary>
	/// The cell's position in _grid, or -1 for offsets and the grid size.
	/// </summary>
	public readonly int index;

	/* --- set up --------------------------------------------------------- */

	private GridPoint2()
    {

    }

	/// <summary>
	/// Private, so the only instances are the static offsets and the cells that InitGrid creates.
	/// </summary>
	private GridPoint2(int row, int column, int index = -1)
	{
		this.row = row;
		this.column = column;
		this.index = index;
	}

	/* --- method --------------------------------------------------------- */

	public Vector2 ToVector2()
	{
		// Column maps to x and row to y.
		return new Vector2(column, row);
	}

	public bool HasSameValues (IHasSameValues a)
	{
		// Compares row and column only and ignores index. A non-GridPoint2 argument makes the cast
		// throw.
		GridPoint2 b = (GridPoint2)a;
		return row == b.row && column == b.column;
	}

	public override string ToString()
	{
		return "(" + row + ", " + column + ")";
	}

	public bool IsBorder()
	{
		// Uses the last indices of the current grid. After Clear they are -1, so only row 0 or
		// column 0 counts as border.
		return row == 0 || row == LastRowIndex || column == 0 || column == LastColumnIndex;
	}

	/* --- static methods ------------------------------------------------- */

	public static bool IsGridInited
	{
		get { return _grid != null; }
	}
	public static int GridLength
	{
		get { return _gridLength; }
	}
	public static GridPoint2 GridSize
	{
		get { return _gridSize; }
	}
	public static int LastRowIndex
	{
		get { return _gridLastRowIndex; }
	}
	public static int LastColumnIndex
	{
		get { return _gridLastColumnIndex; }
	} 

	/* --- public static methods ------------------------------------------ */

	public static void	InitGrid(int rows, int columns)
	{
		// Must not run while a grid exists; call Clear first.
		Tool.DataIntegrity.CheckFalse(IsGridInited);

		_gridSize				= new GridPoint2(rows, columns);
		// For InitGrid(3, 4): length 12, last row index 2, last column index 3.
		_gridLength				= _gridSize.row * _gridSize.column;
		_grid					= new GridPoint2[_gridLength];
		_gridLastRowIndex		= _gridSize.row - 1;
		_gridLastColumnIndex	= _gridSize.column - 1;

		int index = 0;
		for (int row = 0; row < rows; row++)
		{
			for (int column = 0; column < columns; column++)
			{
				_grid[index] = new GridPoint2(row, column, index);
				index++;
			}
		}
	}

	public static void Clear()
	{
		Tool.DataIntegrity.CheckTrue(IsGridInited);

		// Size goes back to ZERO and the last indices to -1, so InRange(row, column) is false for
		// every cell until the next InitGrid.
		_gridSize				= ZERO;
		_gridLength				= 0;
		_grid					= null;
		_gridLastRowIndex		= -1;
		_gridLastColumnIndex	= -1;
	}

	public static bool InRange(int index)
	{
		return 0 <= index && index < _gridLength;
	}

	public static bool InRange(int row, int column)
	{
		// Checks each coordinate on its own. On a 3x4 grid (0, 5) fails here, although its flat
		// index 5 would pass InRange(index).
		return 0 <= row && row <= _gridLastRowIndex && 0 <= column && column <= _gridLastColumnIndex;
	}

	public static List<GridPoint2> CraeteCellList()
	{
		// Returns a new list of the shared cell instances, so the caller can change the list
		// without touching the grid.
		return new List<GridPoint2>(_grid);
	}

	public static HashSet<GridPoint2> CreateCellHashset()
	{
		return new HashSet<GridPoint2>(_grid);
	}

	public static GridPoint2 Get(int index)
	{
		// The range check only logs, and only in debug builds; the lookup still runs. An index
		// outside the array throws.
		if (Constants.DEBUG && !InRange(index))
		{
			LogUtils.Wtf(GridSize + " " + index);
		}
		
		return _grid[index];
	}

	public static GridPoint2 Get(int row, int column)
	{
		if (Constants.DEBUG && !InRange(row, column))
		{
			LogUtils.Wtf(GridSize + " " + row + " " + column);
		}
		
		// Nothing stops a column past the edge when the flat index still falls inside the array:
		// on a 3x4 grid Get(0, 4) returns cell (1, 0).
		return _grid[row * _gridSize.column + column];
	}

	public static GridPoint2 GetRandom()
	{
		// The upper bound of the int overload of Random.Range is exclusive, so the index covers 0
		// to length-1.
		return Get(UnityEngine.Random.Range(0, _gridLength));
	}

	public static GridPoint2 Get(GridPoint2 pivot, GridPoint2 offset)
	{
		// Adds the coordinates directly. The caller must keep the result on the grid, as the
		// neighbour methods do with their edge checks.
		return Get(pivot.row + offset.row, pivot.column + offset.column);
	}

	public static GridPoint2 Get(GridPoint2 pivot, GridPoint2 offset1, GridPoint2 offset2)
	{
		return Get(pivot.row + offset1.row + offset2.row, pivot.column + offset1.column + offset2.column);
	}

	public static void Fill8NeighbourPoint(GridPoint2 pivot, List<GridPoint2> result)
	{
		// Appends without clearing result, in the order previous row left, middle, right, then
		// same row left, right, then next row left, middle, right. Cells off the grid are skipped,
		// so a corner gives 3, an edge 5 and an interior cell 8.
		if(pivot.row > 0 && pivot.column > 0) { 		result.Add(Get(pivot, PREV_ROW, PREV_COLUMN)); }
		if(pivot.row > 0) { 				            result.Add(Get(pivot, PREV_ROW)); }
		if(pivot.row > 0 && pivot.column < _gridLastColumnIndex) { 	result.Add(Get(pivot, PREV_ROW, NEXT_COLUMN)); }
        if (pivot.column > 0) { 				        result.Add(Get(pivot, PREV_COLUMN)); }
		if(pivot.column < _gridLastColumnIndex) { 	    result.Add(Get(pivot, NEXT_COLUMN)); }
        if (pivot.row < _gridLastRowIndex && pivot.column > 0) { 		result.Add(Get(pivot, NEXT_ROW, PREV_COLUMN)); }
		if(pivot.row < _gridLastRowIndex) { 				result.Add(Get(pivot, NEXT_ROW)); }
		if(pivot.row < _gridLastRowIndex && pivot.column < _gridLastColumnIndex) { 	result.Add(Get(pivot, NEXT_ROW, NEXT_COLUMN)); }
	}

	public static void Fill4NeighbourPoint(GridPoint2 pivot, List<GridPoint2> result)
	{
		// Order: previous row, next row, previous column, next column. Neighbours off the grid are
		// skipped.
		if(pivot.row > 0) { 		    result.Add(Get(pivot, PREV_ROW)); }
		if(pivot.row < _gridLastRowIndex) { 	result.Add(Get(pivot, NEXT_ROW)); }
		if(pivot.column > 0) { 			result.Add(Get(pivot, PREV_COLUMN)); }
		if(pivot.column < _gridLastColumnIndex) result.Add(Get(pivot, NEXT_COLUMN)); 
	}

	public static List<GridPoint2> Get4NeighbourPointList(GridPoint2 pivot)
	{
		List<GridPoint2> result = new List<GridPoint2>(4);

		Fill4NeighbourPoint(pivot, result);

		return result;
	}

	public static void Fill4NeighbourPoint(GridPoint2 pivot, HashSet<GridPoint2> sourceHashset, List<GridPoint2> result)
	{
		// Keeps only neighbours present in sourceHashset. Contains relies on reference equality,
		// so the set must hold the shared instances from Get or CreateCellHashset.
		if(pivot.row > 0) { 		    AddIfExist(Get(pivot, PREV_ROW), sourceHashset, result); }
		if(pivot.row < _gridLastRowIndex) { 	AddIfExist(Get(pivot, NEXT_ROW), sourceHashset, result); }
		if(pivot.column > 0) { 			AddIfExist(Get(pivot, PREV_COLUMN), sourceHashset, result); }
		if(pivot.column < _gridLastColumnIndex) AddIfExist(Get(pivot, NEXT_COLUMN), sourceHashset, result);
	}

	private static void AddIfExist(GridPoint2 pivot, HashSet<GridPoint2> sourceHashset, List<GridPoint2> result)
	{
		if (sourceHashset.Contains(pivot))
		{
			result.Add(pivot);
		}
	}
}
