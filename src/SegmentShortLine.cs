/*
 * Precomputes, in the static constructor, the point lists of a straight diagonal segment in a unit
 * cell for four corner orientations. Each list is split into two parts by Tool.Point, with the
 * orientation's corner added at the start or end. The other orientations are Tool.Point turns of
 * Northwest, so that array must be built first.
 */
using UnityEngine;

public class SegmentShortLine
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

    static SegmentShortLine()
    {
        Northwest = GetPointsArray();
        NorthwestNorthPart = Tool.Point.GetHalfPointsFromMiddleArray(Northwest);
        // Corner up, (0, 1), is placed before the north part and after the west part.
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
    /// Three evenly spaced points on the line y = x + 0.5, from (0, 0.5) to (0.5, 1). The middle
    /// point (0.25, 0.75) is the exact midpoint.
    /// </summary>
    private static Vector2[] GetPointsArray()
    {
        return new[]
        {
            new Vector2(0f, 0.5f),
            new Vector2(0.25f, 0.75f),
            new Vector2(0.5f, 1f),
        };
    }
}
