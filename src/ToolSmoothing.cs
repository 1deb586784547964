/// <summary>
/// Smoothing keys for KeysPolygon (draft).
/// </summary>
public class ToolSmoothing {
    public short GetSmoothKey(int[] landIdMap, Point2Int size, int row, int column) {
        int land = landIdMap[row * size.column + column];
        int nw = GetCornerDigit(landIdMap, size, land, row, column, 1, -1);
        int ne = GetCornerDigit(landIdMap, size, land, row, column, 1, 1);
        int se = GetCornerDigit(landIdMap, size, land, row, column, -1, 1);
        int sw = GetCornerDigit(landIdMap, size, land, row, column, -1, -1);
        return (short)((nw << 12) | (ne << 8) | (se << 4) | sw);
    }

    public void UpdateKeys(short[] keys, int[] landIdMap, Point2Int size, int row, int column) {
        for (int r = row - 1; r <= row + 1; r++) {
            for (int c = column - 1; c <= column + 1; c++) {
                if (r >= 0 && r < size.row && c >= 0 && c < size.column) {
                    keys[r * size.column + c] = GetSmoothKey(landIdMap, size, r, c);
                }
            }
        }
    }

    private int GetCornerDigit(int[] map, Point2Int size, int land, int row, int column, int dRow, int dColumn) {
        bool v = GetLand(map, size, row + dRow, column) != land;
        bool h = GetLand(map, size, row, column + dColumn) != land;
        bool d = GetLand(map, size, row + dRow, column + dColumn) != land;
        if (v && h) {
            return d ? 3 : 4;
        }
        return (v ? 1 : 0) + (h ? 1 : 0) + (d ? 1 : 0);
    }

    private static int GetLand(int[] map, Point2Int size, int row, int column) {
        row = row < 0 ? 0 : (row >= size.row ? size.row - 1 : row);
        column = column < 0 ? 0 : (column >= size.column ? size.column - 1 : column);
        return map[row * size.column + column];
    }
}
