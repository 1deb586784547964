using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws each land (countries and water) as one mesh on its view, built cell by cell from the
/// smoothing keys of the whole map. The keys follow Game.MapCore's land ids and are updated only
/// around the cells that changed owner.
/// </summary>
public class MapDrawerMainMap
{
    #region Methods

    private MapDrawerMainMap()
    {
    }

    public static MapDrawerMainMap CreateInstance()
    {
        return new MapDrawerMainMap();
    }

    public void DestroySystem()
    {
        _keys = null;
    }

    /// <summary>
    /// Computes every key and draws every land; the world must be initialised.
    /// </summary>
    public void CreateMap()
    {
        Point2Int size = Game.MapCore.Size;
        _keys = new short[size.row * size.column];
        for (int row = 0; row < size.row; ++row)
        {
            for (int column = 0; column < size.column; ++column)
            {
                _keys[row * size.column + column] = Tool.Smoothing.GetSmoothKey(Game.MapCore._landIdMap, size, row, column);
            }
        }

        for (int i = 0; i < Game.World.CountryCtrls.Length; i++)
        {
            this.RefreshMesh(Game.World.CountryCtrls[i]);
        }
        if (Game.World.LandscapeWaterCtrl != null)
        {
            this.RefreshMesh(Game.World.LandscapeWaterCtrl);
        }
    }

    /// <summary>
    /// After the block's cells went to the attacker: their keys are updated, and every land close
    /// enough to them to have its outline changed is redrawn. A cell's outline depends on its own
    /// key and its neighbours' keys, and a cell's key on its neighbours' land ids, so lands up to
    /// two cells away are redrawn (the block already reaches one cell past the captured ones).
    /// </summary>
    public void RefreshPartOfMap(AnimateBlock block)
    {
        for (int i = 0; i < block.DefenderCellArray.Length; i++)
        {
            GridPoint2 cell = block.DefenderCellArray[i];
            this.UpdateKeys(cell);
        }

        Point2Int size = Game.MapCore.Size;
        int rowMin = Mathf.Max(block.BlockRowMin - 1, 0);
        int rowMax = Mathf.Min(block.BlockRowMax + 1, size.row - 1);
        int columnMin = Mathf.Max(block.BlockColumnMin - 1, 0);
        int columnMax = Mathf.Min(block.BlockColumnMax + 1, size.column - 1);

        HashSet<int> landIdHashset = Game.Static.HashSetPool.Pop<int>();
        for (int row = rowMin; row <= rowMax; ++row)
        {
            for (int column = columnMin; column <= columnMax; ++column)
            {
                landIdHashset.Add(Game.MapCore.GetLandId(row, column));
            }
        }
        foreach (int landId in landIdHashset)
        {
            this.RefreshMesh(Game.World.GetLandCtrl(landId));
        }
        Game.Static.HashSetPool.Push(ref landIdHashset);
    }

    /// <summary>
    /// After cells were handed to the country (the split of an empty country): the keys around its
    /// cells are updated and its mesh is redrawn, with its neighbours' meshes when asked.
    /// </summary>
    public void RefreshCountriesAndKeys(int landId, bool refreshNeighbours)
    {
        LandscapeLandCtrl land = Game.World.GetLandCtrl(landId);
        List<GridPoint2> cells = land.GetLandList();
        for (int i = 0; i < cells.Count; i++)
        {
            this.UpdateKeys(cells[i]);
        }

        this.RefreshMesh(land);
        if (refreshNeighbours)
        {
            int[] neighbourLandIds = land.GetNeighbourLandIdArray();
            for (int i = 0; i < neighbourLandIds.Length; i++)
            {
                this.RefreshMesh(Game.World.GetLandCtrl(neighbourLandIds[i]));
            }
        }
    }

    private void UpdateKeys(GridPoint2 cell)
    {
        Tool.Smoothing.UpdateKeys(_keys, Game.MapCore._landIdMap, Game.MapCore.Size, cell.row, cell.column);
    }

    private void RefreshMesh(LandscapeLandCtrl land)
    {
        List<List<Vector2>> polygonList = Tool.Polygon.GetCountryPolygon(land.GetLandList(), _keys, Game.MapCore.Size);
        Tool.Mesh.UpdateMesh(land.View.CachedMeshFilter.mesh, land.LandName, polygonList);

        // The polygons come from the shared pool and go back once the mesh holds them.
        for (int i = 0; i < polygonList.Count; i++)
        {
            List<Vector2> list = polygonList[i];
            Game.Static.ListPool.Push(ref list);
            polygonList[i] = null;
        }
        Game.Static.ListPool.Push(ref polygonList);
    }

    #endregion Methods

    #region Fields

    /// <summary>
    /// One smoothing key per map cell, indexed like the cells (row * columns + column).
    /// </summary>
    private short[] _keys;

    #endregion Fields
}
