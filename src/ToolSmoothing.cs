using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Smoothing keys for KeysPolygon: four hex digits, one per corner of the cell, in the order
/// northwest, northeast, southeast, southwest (0x3444 rounds only the northwest corner). North is
/// row + 1. A corner's digit comes from the land ids of the three other cells at that corner:
/// 0 all the same land; 1 a turn of the border (only the diagonal differs, or one side differs and
/// the diagonal does not); 2 a straight border going on past the corner (one side and the diagonal
/// differ); 3 a convex corner (both sides and the diagonal differ), rounded; 4 a convex corner
/// that is not rounded (the diagonal is the same land, or a neighbour rounds there instead).
/// Next to a 3, a 2 or 4 makes the arc run on to that corner, so 1 stops it at the middle of the
/// side. Cells off the map count as the nearest cell on it.
/// </summary>
public class ToolSmoothing {
    /// <summary>
    /// A rounded corner cuts a piece out of the cell and hands it to one or both neighbours across
    /// its sides (KeysPolygon's PolygonPart); a neighbour takes such a piece unless it hands one
    /// back across the same side. So two cells must never hand pieces to each other: at every
    /// corner the right to hand over goes one way only, to the cell with the more convex corner
    /// there, and between equals to the larger land id.
    /// </summary>
    public short GetSmoothKey(int[] landIdMap, Point2Int size, int row, int column) {
        int land = GetLand(landIdMap, size, row, column);
        var digits = new int[4];
        var mayGive = new int[4];
        for (int corner = 0; corner < 4; corner++) {
            int v = GetLand(landIdMap, size, row + CORNER_ROW[corner], column);
            int h = GetLand(landIdMap, size, row, column + CORNER_COLUMN[corner]);
            int d = GetLand(landIdMap, size, row + CORNER_ROW[corner], column + CORNER_COLUMN[corner]);
            digits[corner] = GetDigit(land != v, land != h, land != d);
            int rank = GetRank(land, v, h, d);
            mayGive[corner] = (MayGive(land, rank, v, GetRank(v, land, d, h)) ? GIVE_V : 0)
                            | (MayGive(land, rank, h, GetRank(h, land, d, v)) ? GIVE_H : 0);
        }

        while (true) {
            short key = GetKey(digits);
            int gives = GetGives(key);
            int corner = 0;
            while (corner < 4 && ((gives >> (2 * corner)) & ~mayGive[corner] & (GIVE_V | GIVE_H)) == 0) {
                corner++;
            }
            if (corner == 4) {
                return key;
            }
            // Drop the corner that hands over too much: a rounded corner becomes a plain convex
            // one, anything else a plain corner (0 and 1 never hand over; key 0 is all plain).
            if (digits[corner] <= 1) {
                return 0;
            }
            digits[corner] = digits[corner] == 3 ? 4 : 1;
        }
    }

    /// <summary>
    /// After the land of (row, column) changed: a key depends on the cell's eight neighbours, so
    /// the cell and its neighbours get new keys.
    /// </summary>
    public void UpdateKeys(short[] keys, int[] landIdMap, Point2Int size, int row, int column) {
        for (int r = Mathf.Max(row - 1, 0); r <= Mathf.Min(row + 1, size.row - 1); r++) {
            for (int c = Mathf.Max(column - 1, 0); c <= Mathf.Min(column + 1, size.column - 1); c++) {
                keys[r * size.column + c] = GetSmoothKey(landIdMap, size, r, c);
            }
        }
    }

    // Corners in key order: northwest, northeast, southeast, southwest.
    private static readonly int[] CORNER_ROW = {1, 1, -1, -1};
    private static readonly int[] CORNER_COLUMN = {-1, 1, 1, -1};
    // Per corner: a piece handed to the neighbour in the row direction / in the column direction.
    private const int GIVE_V = 1;
    private const int GIVE_H = 2;

    private static int GetDigit(bool vDiffers, bool hDiffers, bool dDiffers) {
        if (vDiffers && hDiffers) {
            return dDiffers ? 3 : 4;
        }
        return (vDiffers ? 1 : 0) + (hDiffers ? 1 : 0) + (dDiffers ? 1 : 0);
    }

    /// <summary>
    /// How convex a cell of land is at a corner where its sides touch lands a and b and its
    /// diagonal is land diagonal: 3 rounded convex, 2 convex touching its own land diagonally,
    /// 1 on a straight border, 0 inside.
    /// </summary>
    private static int GetRank(int land, int a, int b, int diagonal) {
        if (a != land && b != land) {
            return diagonal != land ? 3 : 2;
        }
        return a != land || b != land ? 1 : 0;
    }

    private static bool MayGive(int land, int rank, int other, int otherRank) {
        return land != other && (rank > otherRank || (rank == otherRank && land > other));
    }

    private static short GetKey(int[] digits) {
        return (short)((digits[0] << 12) | (digits[1] << 8) | (digits[2] << 4) | digits[3]);
    }

    private static int GetLand(int[] map, Point2Int size, int row, int column) {
        row = Mathf.Clamp(row, 0, size.row - 1);
        column = Mathf.Clamp(column, 0, size.column - 1);
        return map[row * size.column + column];
    }

    private KeysPolygon _keysPolygon;
    private readonly KeysSmoothing _probe = new KeysSmoothing();
    private readonly Dictionary<short, int> _givesByKey = new Dictionary<short, int>();

    /// <summary>
    /// Which pieces a key's outline hands over (GIVE_V / GIVE_H, two bits per corner in key
    /// order), read from KeysPolygon itself: a plain cell beside a cell of this key takes the
    /// key's pieces for their shared side, which then reach past that side.
    /// </summary>
    private int GetGives(short key) {
        int gives;
        if (_givesByKey.TryGetValue(key, out gives)) {
            return gives;
        }
        if (_keysPolygon == null) {
            // Made here, not in the constructor: KeysPolygon's needs Tool, which is still being
            // set up when this is constructed.
            _keysPolygon = KeysPolygon.CreateInstance();
        }
        gives = 0;
        List<Vector2> polygon;

        // Keyed cell to the south: its northwest and northeast pieces for its north neighbour.
        polygon = Probe(0, key, 0, 0);
        gives |= Has(polygon, p => p.y < -EPS && p.x < 0.5f) ? GIVE_V << 0 : 0;
        gives |= Has(polygon, p => p.y < -EPS && p.x > 0.5f) ? GIVE_V << 2 : 0;
        Game.Static.ListPool.Push(ref polygon);
        // To the north: its southwest and southeast pieces for its south neighbour.
        polygon = Probe(key, 0, 0, 0);
        gives |= Has(polygon, p => p.y > 1 + EPS && p.x < 0.5f) ? GIVE_V << 6 : 0;
        gives |= Has(polygon, p => p.y > 1 + EPS && p.x > 0.5f) ? GIVE_V << 4 : 0;
        Game.Static.ListPool.Push(ref polygon);
        // To the east: its northwest and southwest pieces for its west neighbour.
        polygon = Probe(0, 0, key, 0);
        gives |= Has(polygon, p => p.x > 1 + EPS && p.y > 0.5f) ? GIVE_H << 0 : 0;
        gives |= Has(polygon, p => p.x > 1 + EPS && p.y < 0.5f) ? GIVE_H << 6 : 0;
        Game.Static.ListPool.Push(ref polygon);
        // To the west: its northeast and southeast pieces for its east neighbour.
        polygon = Probe(0, 0, 0, key);
        gives |= Has(polygon, p => p.x < -EPS && p.y > 0.5f) ? GIVE_H << 2 : 0;
        gives |= Has(polygon, p => p.x < -EPS && p.y < 0.5f) ? GIVE_H << 4 : 0;
        Game.Static.ListPool.Push(ref polygon);

        _givesByKey.Add(key, gives);
        return gives;
    }

    private const float EPS = 0.0001f;

    private List<Vector2> Probe(short north, short south, short east, short west) {
        _probe.Center = 0;
        _probe.North = north;
        _probe.South = south;
        _probe.East = east;
        _probe.West = west;
        return _keysPolygon.GetPolygon(_probe);
    }

    private static bool Has(List<Vector2> points, System.Predicate<Vector2> match) {
        return points.Exists(match);
    }
}
