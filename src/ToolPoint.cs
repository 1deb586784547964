using System;
using UnityEngine;

/// <summary>
/// Point arrays in the unit cell (x east, y north, outlines run clockwise). Turns rotate clockwise
/// about (0.5, 0.5) and keep the order; flips mirror and reverse the order, so a mirrored piece
/// still runs clockwise.
/// </summary>
public class ToolPoint {
    private ToolPoint() { }
    public static ToolPoint CreateInstance() {
        return new ToolPoint();
    }

    /// <summary>
    /// a[0..n/2]; shares the middle point with GetHalfPointsFromMiddleArray.
    /// </summary>
    public Vector2[] GetHalfPointsFromStartArray(Vector2[] points) {
        var result = new Vector2[points.Length / 2 + 1];
        Array.Copy(points, 0, result, 0, result.Length);
        return result;
    }

    /// <summary>
    /// a[n/2..n-1].
    /// </summary>
    public Vector2[] GetHalfPointsFromMiddleArray(Vector2[] points) {
        var start = points.Length / 2;
        var result = new Vector2[points.Length - start];
        Array.Copy(points, start, result, 0, result.Length);
        return result;
    }

    /// <summary>
    /// Northwest to northeast: (x, y) -> (y, 1 - x).
    /// </summary>
    public Vector2[] GetTurn90RightArray(Vector2[] points) {
        return Map(points, false, p => new Vector2(p.y, 1f - p.x));
    }

    public Vector2[] GetTurn180RightArray(Vector2[] points) {
        return Map(points, false, p => new Vector2(1f - p.x, 1f - p.y));
    }

    /// <summary>
    /// Northwest to southwest: (x, y) -> (1 - y, x).
    /// </summary>
    public Vector2[] GetTurn270RightArray(Vector2[] points) {
        return Map(points, false, p => new Vector2(1f - p.y, p.x));
    }

    /// <summary>
    /// Mirror across the diagonal through the northwest and southeast corners: a northwest piece
    /// stays northwest with its ends swapped between the north and west edges.
    /// </summary>
    public Vector2[] GetFlipArray(Vector2[] points) {
        return Map(points, true, p => new Vector2(1f - p.y, 1f - p.x));
    }

    /// <summary>
    /// Mirror left-right: northwest to northeast.
    /// </summary>
    public Vector2[] GetFlipHorizontalArray(Vector2[] points) {
        return Map(points, true, p => new Vector2(1f - p.x, p.y));
    }

    /// <summary>
    /// Mirror top-bottom: northwest to southwest.
    /// </summary>
    public Vector2[] GetFlipVerticalArray(Vector2[] points) {
        return Map(points, true, p => new Vector2(p.x, 1f - p.y));
    }

    /// <summary>
    /// The diagonal flip turned half round, the mirror across the southwest-northeast diagonal:
    /// northwest to southeast.
    /// </summary>
    public Vector2[] GetFlipHorizontalAndVerticalArray(Vector2[] points) {
        return Map(points, true, p => new Vector2(p.y, p.x));
    }

    private static Vector2[] Map(Vector2[] points, bool reverse, Func<Vector2, Vector2> map) {
        var result = new Vector2[points.Length];
        for (int i = 0; i < points.Length; i++) {
            result[reverse ? points.Length - 1 - i : i] = map(points[i]);
        }
        return result;
    }
}
