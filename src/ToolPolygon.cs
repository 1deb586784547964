using System.Collections.Generic;
using UnityEngine;

public class ToolPolygon {
    /// <summary>
    /// Made on first use: building it reads Tool.Polygon, which is not set while Tool is being
    /// initialised.
    /// </summary>
    private KeysPolygon _keysPolygon;
    private readonly KeysSmoothing _keysSmoothing = new KeysSmoothing();

    private ToolPolygon() { }
    public static ToolPolygon CreateInstance() {
        return new ToolPolygon();
    }

    /// <summary>
    /// Moves every point by (x, y), in place.
    /// </summary>
    public void ShiftPointOn(List<Vector2> points, float x, float y) {
        var offset = new Vector2(x, y);
        for (int i = 0; i < points.Count; i++) {
            points[i] += offset;
        }
    }

    /// <summary>
    /// One outline per cell, in map coordinates (x = column, y = row, north = row + 1), drawn by
    /// KeysPolygon from the cell's smoothing key and its four neighbours' keys (0 off the map).
    /// keys is indexed row * size.column + column. The outer list and the outlines come from
    /// Game.Static.ListPool; the caller pushes them back.
    /// </summary>
    public List<List<Vector2>> GetCountryPolygon(List<GridPoint2> cells, short[] keys, Point2Int size) {
        if (_keysPolygon == null) {
            _keysPolygon = KeysPolygon.CreateInstance();
        }
        var result = Game.Static.ListPool.Pop<List<Vector2>>(cells.Count);
        for (int i = 0; i < cells.Count; i++) {
            int row = cells[i].row;
            int column = cells[i].column;
            _keysSmoothing.Center = GetKey(keys, size, row, column);
            _keysSmoothing.North = GetKey(keys, size, row + 1, column);
            _keysSmoothing.South = GetKey(keys, size, row - 1, column);
            _keysSmoothing.West = GetKey(keys, size, row, column - 1);
            _keysSmoothing.East = GetKey(keys, size, row, column + 1);
            List<Vector2> polygon = _keysPolygon.GetPolygon(_keysSmoothing);
            ShiftPointOn(polygon, column, row);
            result.Add(polygon);
        }
        return result;
    }

    private static short GetKey(short[] keys, Point2Int size, int row, int column) {
        if (row < 0 || row >= size.row || column < 0 || column >= size.column) {
            return 0;
        }
        return keys[row * size.column + column];
    }
}
