/*
 * Keeps the set of grid cells a landscape piece covers, seeded from its map line data and then
 * changed one cell at a time. A subclass is built from its data and must call Init before
 * LandSize, ToString or any land query, because Init creates the cell set. DestroyCtrl clears both
 * the data and the set. Adding a cell that is already present, or removing one that is absent,
 * only logs through LogUtils.Wtf and leaves the set unchanged.
 */
using System.Collections.Generic;

public abstract class LandscapeCtrl {
    private LandscapeData _landscapeData;
    private HashSet<GridPoint2> _landHashset;

    protected LandscapeData LandscapeData {
        get {
            return _landscapeData;
        }
    }

    public int LandSize {
        get {
            return _landHashset.Count;
        }
    }

    protected LandscapeCtrl(LandscapeData data) {
        _landscapeData = data;
    }

    public GridPoint2[] GetCellPositionArray() {
        Tool.DataIntegrity.CheckNotNull(LandscapeData.MapLineDataArray, () => GetType().Name);
        Tool.DataIntegrity.CheckGreaterThanZero(LandscapeData.MapLineDataArray.Length, () => GetType().Name);
        return Tool.Country.GetGridPoint2List(LandscapeData.MapLineDataArray).ToArray();
    }

    public virtual void Init() {
        List<GridPoint2> cellList = Tool.Country.GetGridPoint2List(LandscapeData.MapLineDataArray);
        _landHashset = new HashSet<GridPoint2>();
        for (int i = 0; i < cellList.Count; i++) {
            AddLandCell(cellList[i]);
        }
    }

    public virtual void AddLandCell(GridPoint2 point) {
        if (!_landHashset.Add(point)) {
            LogUtils.Wtf(ToString() + " point " + point + " in already");
        }
    }

    public virtual void RemoveLandCell(GridPoint2 point) {
        if (!_landHashset.Remove(point)) {
            LogUtils.Wtf(ToString() + " land doesn't contain point " + point);
        }
    }

    public List<GridPoint2> GetLandList() {
        return new List<GridPoint2>(_landHashset);
    }

    /// <summary>
    /// Returns the live set, so a caller's changes alter this land directly; GetLandHashset and
    /// GetLandList hand out copies instead.
    /// </summary>
    public HashSet<GridPoint2> GetDirectLandHashSet() {
        return _landHashset;
    }

    public HashSet<GridPoint2> GetLandHashset() {
        return new HashSet<GridPoint2>(_landHashset);
    }

    public virtual void DestroyCtrl() {
        _landscapeData = null;
        _landHashset = null;
    }

    public override string ToString() {
        return GetType() + " landSize=" + LandSize;
    }
}
