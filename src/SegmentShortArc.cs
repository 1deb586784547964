/*
 * Precomputes, in the static constructor, point lists for a curve inside a unit cell in four
 * corner orientations, each with two part lists. Northwest comes from GetPointsArray, and the
 * other three orientations are Tool.Point turns of it. Each part is a Tool.Point half of its whole
 * list, with the orientation's corner (up, one, right or zero) added at the start or end. There
 * are no mirrored variants.
 */
using UnityEngine;

public static class SegmentShortArc
{
    public static Vector2[] Northwest;
    public static Vector2[] NorthwestNorthPart;
    public static Vector2[] NorthwestWestPart;

    public static Vector2[] Northeast;
    public static Vector2[] NortheastNorthPart;
    public static Vector2[] NortheastEastPart;

    public static Vector2[] Southwest;
    public static Vector2[] SouthwestSouthPart;
    public static Vector2[] SouthwestWestPart;

    public static Vector2[] Southeast;
    public static Vector2[] SoutheastSouthPart;
    public static Vector2[] SoutheastEastPart;

    /// <summary>
    /// Northwest must be built first, since all other arrays derive from it. Insert and Add take
    /// the part fields by ref, so the helper may replace the array.
    /// </summary>
    static SegmentShortArc()
    {
        Northwest = GetPointsArray();
        NorthwestNorthPart = Tool.Point.GetHalfPointsFromMiddleArray(Northwest);
        Tool.Collection.Insert(ref NorthwestNorthPart, 0, Vector2.up);
        NorthwestWestPart = Tool.Point.GetHalfPointsFromStartArray(Northwest);
        Tool.Collection.Add(ref NorthwestWestPart, Vector2.up);

        Northeast = Tool.Point.GetTurn90RightArray(Northwest);
        NortheastNorthPart = Tool.Point.GetHalfPointsFromStartArray(Northeast);
        Tool.Collection.Add(ref NortheastNorthPart, Vector2.one);
        NortheastEastPart = Tool.Point.GetHalfPointsFromMiddleArray(Northeast);
        Tool.Collection.Insert(ref NortheastEastPart, 0, Vector2.one);

        Southeast = Tool.Point.GetTurn180RightArray(Northwest);
        SoutheastSouthPart = Tool.Point.GetHalfPointsFromMiddleArray(Southeast);
        Tool.Collection.Insert(ref SoutheastSouthPart, 0, Vector2.right);
        SoutheastEastPart = Tool.Point.GetHalfPointsFromStartArray(Southeast);
        Tool.Collection.Add(ref SoutheastEastPart, Vector2.right);

        Southwest = Tool.Point.GetTurn270RightArray(Northwest);
        SouthwestSouthPart = Tool.Point.GetHalfPointsFromStartArray(Southwest);
        Tool.Collection.Add(ref SouthwestSouthPart, Vector2.zero);
        SouthwestWestPart = Tool.Point.GetHalfPointsFromMiddleArray(Southwest);
        Tool.Collection.Insert(ref SouthwestWestPart, 0, Vector2.zero);
    }

    /// <summary>
    /// Thirteen points from (0, 0.56) to (0.44, 1) with uneven spacing: x steps are 0.01 near the
    /// start and up to 0.09 further along.
    /// </summary>
    private static Vector2[] GetPointsArray()
    {
        return new[]
        {
            new Vector2(0f, 0.56f),
            new Vector2(0.01f, 0.61f),
            new Vector2(0.02f, 0.65f),
            new Vector2(0.03f, 0.68f),
            new Vector2(0.07f, 0.76f),
            new Vector2(0.13f, 0.85f),
            new Vector2(0.14f, 0.86f),
            new Vector2(0.15f, 0.87f),
            new Vector2(0.24f, 0.93f),
            new Vector2(0.32f, 0.97f),
            new Vector2(0.35f, 0.98f),
            new Vector2(0.39f, 0.99f),
            new Vector2(0.44f, 1f),
        };
    }
}
