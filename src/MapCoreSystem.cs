/*
 * Holds the map grid as a row-major array of MapCell, where the cell above index i is i minus the
 * column count and the cell to its left is i minus one. The constructor records a border on both
 * sides of every pair of adjacent cells owned by different land controllers, and mirrors each
 * cell's land id into an int array for lookups. SetLandId moves cells between countries while
 * keeping borders, the countries' cell lists and that id array in step, and country splitting
 * builds on it. A separate public buffer of land ids, reset to a fixed value, takes temporary ids.
 */
using System.Collections.Generic;

/// <summary>
/// Its a carcass of map
/// It consists of MapCell - logic of map
/// Thing with id of country with ability to divide, add to country, and stuf like that
/// </summary>
public class MapCoreSystem
{
    #region Properties

    public Point2Int Size { get; private set; }

    #endregion Properties

    #region Methods

    public MapCoreSystem(MapCell[] mapCellArray, Point2Int mapSize)
    {
        _mapCellMap = mapCellArray;
        Size = mapSize;
        // The buffer has one entry per cell and starts filled with BUFF_MAP_CLEAR_VALUE.
        _bufferMap = new int[_mapCellMap.Length];
        this.ClearBufferMap();

        int cellIndex = 0;
        
        // Top side borders
        for (int column = 0; column < Size.column; ++column)
        {
            // Starts at row 1 and walks down the column, comparing each cell with the one above;
            // with 10 columns, column 3 checks 13 against 3, then 23 against 13.
            cellIndex = Size.column + column;

            for (int row = 1; row < Size.row; ++row)
            {
                int topIndex = cellIndex - Size.column;
                // Land controllers are compared by reference, and a differing pair gets a border
                // entry on each side naming the other's land id.
                if (_mapCellMap[cellIndex].LandCtr != _mapCellMap[topIndex].LandCtr)
                {
                    _mapCellMap[cellIndex].LandCtr.AddBorder(GridPoint2.Get(cellIndex), _mapCellMap[topIndex].LandId);
                    _mapCellMap[topIndex].LandCtr.AddBorder(GridPoint2.Get(topIndex), _mapCellMap[cellIndex].LandId);
                }

                cellIndex += Size.column;
            }
        }

        // Left side borders
        for (int row = 0; row < Size.row; ++row)
        {
            // Starts at column 1 of each row, so every horizontal pair is compared exactly once,
            // as the vertical pairs were above.
            cellIndex = row * Size.column + 1;
            for (int column = 1; column < Size.column; ++column)
            {
                int leftIndex = cellIndex - 1;
                if (_mapCellMap[cellIndex].LandCtr != _mapCellMap[leftIndex].LandCtr)
                {
                    _mapCellMap[cellIndex].LandCtr.AddBorder(GridPoint2.Get(cellIndex), _mapCellMap[leftIndex].LandId);
                    _mapCellMap[leftIndex].LandCtr.AddBorder(GridPoint2.Get(leftIndex), _mapCellMap[cellIndex].LandId);
                }

                ++cellIndex;
            }
        }

        // Built after the borders; SetLandId updates it alongside each cell's controller, and
        // GetLandId reads only this array.
        _landIdMap = new int[_mapCellMap.Length];
        for (int i = 0; i < _landIdMap.Length; i++)
        {
            _landIdMap[i] = _mapCellMap[i].LandId;
        }
    }

    public MapCell GetMapCell(GridPoint2 pos)
    {
        return this.GetMapCell(pos.index);
    }

    public MapCell GetMapCell(int index)
    {
        return _mapCellMap[index];
    }

    public int GetLandId(GridPoint2 pos)
    {
        return this.GetLandId(pos.index);
    }

    public int GetLandId(int row, int column)
    {
        return this.GetLandId(GridPoint2.Get(row, column));
    }

    public int GetLandId(int index)
    {
        return _landIdMap[index];
    }

    public void DestroySystem()
    {
        // Afterwards every lookup runs against null arrays, so the system cannot be used again.
        Tool.DataIntegrity.CheckNotNull(_mapCellMap);

        _mapCellMap = null;
        _bufferMap = null;
        _landIdMap = null;

        Size = Point2Int.Zero;
    }

    public void SetLandId(int newLandId, List<GridPoint2> list)
    {
        this.SetLandId(newLandId, list.ToArray());
    }

    public void SetLandId(int newLandId, GridPoint2[] list)
    {
        // The list must not be empty; the old owner is read from its first cell and assumed for
        // all of them.
        Tool.DataIntegrity.CheckGreaterThanZero(list.Length);

        int oldLandId = this.GetLandId(list[0]);
        LandscapeCountryCtrl oldCountry = Game.World.GetCountry(oldLandId, true);
        LandscapeCountryCtrl newCountry = Game.World.GetCountry(newLandId, true);

        // loop to find and handle all bugs
        if (Constants.DEBUG == true)
        {
            for (int i = 0; i < list.Length; i++)
            {
                int landId = _mapCellMap[list[i].index].LandId;

                // <BUG>
                if (landId == newLandId) { LogUtils.Wtf("Already set"); }

                // <BUG>
                else if (landId != oldLandId) { LogUtils.Wtf("Multi old country not implemented"); }
            }

            for (int i = 0; i < list.Length - 1; i++)
            {
                for (int q = i + 1; q < list.Length; q++)
                {
                    if (list[i] == list[q]) { LogUtils.LogWarning("double pos " + list[i]); }
                }
            }
        }

        // Runs before reassignment so the comparison with oldCountry still sees the old owners:
        // neighbours in the same list are skipped, and every other border touching a moved cell is
        // removed from both sides.
        for (int i = 0; i < list.Length; i++)
        {
            GridPoint2 pos = list[i];
            List<GridPoint2> neighbourPointList = GridPoint2.Get4NeighbourPointList(pos);
            for (int q = 0; q < neighbourPointList.Count; q++)
            {
                GridPoint2 point = neighbourPointList[q];
                LandscapeLandCtrl neighbour = this.GetMapCell(point).LandCtr;
                if (neighbour != oldCountry)
                {
                    neighbour.RemoveBorder(point, oldLandId);
                    oldCountry.RemoveBorder(pos, neighbour.LandId);
                }
            }
        }

        // Each cell leaves the old country's land list, takes the new controller, and its mirrored
        // id is updated.
        for (int i = 0; i < list.Length; i++)
        {
            GridPoint2 pos = list[i];

            oldCountry.RemoveLandCell(pos);
            _mapCellMap[pos.index].ChangeLandCtrl(newCountry);
            _landIdMap[pos.index] = newLandId;
            newCountry.AddLandCell(pos);
        }

        // Runs after reassignment, so neighbours moved in the same call now equal newCountry and
        // get no border, while every other neighbour, including cells still held by the old
        // country, gains a border with the new owner on both sides.
        for (int i = 0; i < list.Length; i++)
        {
            GridPoint2 pos = list[i];
            List<GridPoint2> neighbourPointList = GridPoint2.Get4NeighbourPointList(pos);
            for (int q = 0; q < neighbourPointList.Count; q++)
            {
                GridPoint2 point = neighbourPointList[q];
                LandscapeLandCtrl neighbour = this.GetMapCell(point).LandCtr;
                if (neighbour != newCountry)
                {
                    neighbour.AddBorder(point, newLandId);
                    newCountry.AddBorder(pos, neighbour.LandId);
                }
            }
        }
    }

    /// <summary>
    /// Hands every cell of a country to a random land neighbour, a pass at a time, until the
    /// country is empty; when no other country has land, the cells left stay with it.
    /// </summary>
    public void SplitCountryAndGetCountryLandIdToRefresh(int landId, out HashSet<int> landIdHashsetToRefresh)
    {
        // Groups the cells given to each receiving country during a pass; keys stay after their
        // lists are cleared, so at the end they are the set of countries that received cells.
        Dictionary<int, List<GridPoint2>> pointListByLandId = new Dictionary<int, List<GridPoint2>>();

        LandscapeCountryCtrl country = Game.World.GetCountry(landId, true);
        List<GridPoint2> list = country.GetLandList();

        // Inner cells have only same-country neighbours, so each pass gives away the current edge
        // and moves the next layer out.
        while (list.Count > 0)
        {
            // Cell count before the pass, used to detect a pass that gave nothing away.
            int left = list.Count;
            for (int i = 0; i < list.Count; i++)
            {
                GridPoint2 pivot = list[i];
                int closestNeighbourCountry = this.FindClosestNeighbour(pivot, landId);
                // A cell whose neighbours are all water or its own country waits for a later pass.
                if (closestNeighbourCountry == landId) { continue; }
                this.GiveCellToCountry(pivot, closestNeighbourCountry, pointListByLandId);
            }

            foreach(KeyValuePair<int, List<GridPoint2>> pair in pointListByLandId)
            {
                if (pair.Value.Count == 0) { continue; }

                // Moves each group in one SetLandId call, then drops its cells from the working
                // list.
                this.SetLandId(pair.Key, pair.Value);
                for (int i = 0; i < pair.Value.Count; ++i) { list.Remove(pair.Value[i]); }
                pair.Value.Clear();
            }

            // A pass that gave nothing away leaves cells that touch no other land, such as an
            // island's: they go together to a random other country that still has land.
            if (list.Count == left)
            {
                var heirs = new List<LandscapeCountryCtrl>(Game.World.CountryCtrls);
                heirs.RemoveAll(heir => heir == country || heir.Resources.Get_Cs_Land() == 0);
                if (heirs.Count == 0) { break; }
                int heirLandId = heirs[UnityEngine.Random.Range(0, heirs.Count)].LandId;
                // These groups are applied by the next pass's flush, because the cells still find
                // no other neighbour on their own.
                for (int i = 0; i < list.Count; i++) { this.GiveCellToCountry(list[i], heirLandId, pointListByLandId); }
            }
        }

        // Every country that received at least one cell.
        landIdHashsetToRefresh = new HashSet<int>(pointListByLandId.Keys);
    }

    public GridPoint2 GetNearInvaderCellPosition(GridPoint2 defPivot, int attLandId)
    {
        // Uses the land that owns defPivot as defender and sets no distance limit.
        return this.GetNearInvaderCellPosition(defPivot, this.GetLandId(defPivot), attLandId, int.MaxValue);
    }

    public GridPoint2 GetNearInvaderCellPosition(GridPoint2 pivot, int defLandId, int attLandId, int maxDistance)
    {
        // Candidates are the defender's border cells that face the attacker.
        List<GridPoint2> pointList = Game.World.GetCountry(defLandId, true).GetBorderList(attLandId);
        GridPoint2 result = null;
        int offset = maxDistance;
        int max = 0;

        for (int i = 0; i < pointList.Count; i++)
        {
            int rowDistance = System.Math.Abs(pointList[i].row - pivot.row);
            int columnDistance = System.Math.Abs(pointList[i].column - pivot.column);
            int xy = rowDistance + columnDistance;
            int xy_max = System.Math.Max(rowDistance, columnDistance);
            // Picks the smallest Manhattan distance below maxDistance, with ties going to the
            // smaller larger-axis distance: from pivot (0,0), cell (1,1) with sum 2 and max 1
            // beats (2,0) with sum 2 and max 2. On a full tie the first cell found is kept; with
            // no candidate under maxDistance the result is null.
            if (offset > xy || (offset == xy && max > xy_max))
            {
                offset = xy;
                max = xy_max;
                result = pointList[i];
            }
        }

        return result;
    }

    public int GetLandIdFromBufferMap(GridPoint2 pos)
    {
        // Returns the id last written with SetLandIdInBufferMap, or BUFF_MAP_CLEAR_VALUE after a
        // clear.
        return _bufferMap[pos.index];
    }

    public int GetLandIdFromBufferMap(int row, int column)
    {
        return this.GetLandIdFromBufferMap(GridPoint2.Get(row, column));
    }

    public void SetLandIdInBufferMap(int landId, GridPoint2 pos)
    {
        _bufferMap[pos.index] = landId;
    }

    public void SetLandIdInBufferMap(int landId, int row, int column)
    {
        this.SetLandIdInBufferMap(landId, GridPoint2.Get(row, column));
    }

    public void ClearBufferMap()
    {
        for (int i = 0; i < _bufferMap.Length; ++i)
        {
            _bufferMap[i] = BUFF_MAP_CLEAR_VALUE;
        }
    }

    /// <summary>
    /// Adds the cell to the target country's group, creating the group on first use.
    /// </summary>
    private void GiveCellToCountry(GridPoint2 pivot, int landId, IDictionary<int, List<GridPoint2>> pointListByLandId)
    {
        List<GridPoint2> group;
        if (pointListByLandId.TryGetValue(landId, out group) == false)
        {
            group = new List<GridPoint2>();
            pointListByLandId.Add(landId, group);
        }
        group.Add(pivot);
    }

    /// <summary>
    /// Chooses at random among the four neighbours that are neither water nor masterLandId, so a
    /// land touching on two sides is twice as likely: neighbours A, B, A and the own land give A
    /// two times in three. Returns masterLandId when none qualify.
    /// </summary>
    private int FindClosestNeighbour(GridPoint2 pivot, int masterLandId)
    {
        var surround = new List<GridPoint2>(4);
        var directionList = new List<int>(4);
        GridPoint2.Fill4NeighbourPoint(pivot, surround);
        for (int i = 0; i < surround.Count; i++)
        {
            int landId = this.GetLandId(surround[i]);
            if (Game.World.IsWaterLandId(landId) == true) { continue; }
            if (landId == masterLandId) { continue; }
            directionList.Add(landId);
        }

        if (directionList.Count == 0) { return masterLandId; }

        int lead = UnityEngine.Random.Range(0, directionList.Count);
        return directionList[lead];
    }

    #endregion Methods

    #region Fields

    /// <summary>
    /// Scratch ids per cell, written by the animation map and reset with ClearBufferMap.
    /// </summary>
    public int[] _bufferMap;
    private MapCell[] _mapCellMap;
    /// <summary>
    /// Mirror of every cell's land id, which the animation's smoothing reads directly.
    /// </summary>
    public int[] _landIdMap;

    /// <summary>
    /// MapDrawerAnimMap writes its own constant of the same value into this buffer.
    /// </summary>
    public const int BUFF_MAP_CLEAR_VALUE = 55;

    #endregion Fields
}
