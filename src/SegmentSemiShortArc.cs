/*
 * Builds, once in the static constructor, point lists for a curve inside a unit cell in four
 * corner orientations, plus mirrored variants. Every array comes from the single base list
 * returned by GetPointsArray. The other three orientations are Tool.Point turns of it, and the
 * Flip variants are Tool.Point flips of it. Each whole list is then split through Tool.Point into
 * two part lists, and each part gets that orientation's cell corner added at its start or end.
 */
using UnityEngine;

public class SegmentSemiShortArc
{
    public static Vector2[] Northwest;
    public static Vector2[] NorthwestNorthPart;
    public static Vector2[] NorthwestWestPart;
    public static Vector2[] NorthwestFlip;
    public static Vector2[] NorthwestNorthPartFlip;
    public static Vector2[] NorthwestWestPartFlip;

    public static Vector2[] Northeast;
    public static Vector2[] NortheastNorthPart;
    public static Vector2[] NortheastEastPart;
    public static Vector2[] NortheastFlip;
    public static Vector2[] NortheastNorthPartFlip;
    public static Vector2[] NortheastEastPartFlip;

    public static Vector2[] Southwest;
    public static Vector2[] SouthwestSouthPart;
    public static Vector2[] SouthwestWestPart;
    public static Vector2[] SouthwestFlip;
    public static Vector2[] SouthwestSouthPartFlip;
    public static Vector2[] SouthwestWestPartFlip;

    public static Vector2[] Southeast;
    public static Vector2[] SoutheastSouthPart;
    public static Vector2[] SoutheastEastPart;
    public static Vector2[] SoutheastFlip;
    public static Vector2[] SoutheastSouthPartFlip;
    public static Vector2[] SoutheastEastPartFlip;

    /// <summary>
    /// Order matters here. Northwest must be assigned first because every other array derives from
    /// it. Each part array must exist before its Insert or Add call, which takes the field by ref
    /// so the helper can put a new array in it.
    /// </summary>
    static SegmentSemiShortArc()
    {
        Northwest = GetPointsArray();
        NorthwestNorthPart = Tool.Point.GetHalfPointsFromMiddleArray(Northwest);
        // The corner for the north-west orientation is Vector2.up, (0, 1). It goes in front of the
        // north part and, two lines down, after the west part.
        Tool.Collection.Insert(ref NorthwestNorthPart, 0, Vector2.up);
        NorthwestWestPart = Tool.Point.GetHalfPointsFromStartArray(Northwest);
        Tool.Collection.Add(ref NorthwestWestPart, Vector2.up);
        NorthwestFlip = Tool.Point.GetFlipArray(Northwest);
        NorthwestNorthPartFlip = Tool.Point.GetHalfPointsFromMiddleArray(NorthwestFlip);
        Tool.Collection.Insert(ref NorthwestNorthPartFlip, 0, Vector2.up);
        NorthwestWestPartFlip = Tool.Point.GetHalfPointsFromStartArray(NorthwestFlip);
        Tool.Collection.Add(ref NorthwestWestPartFlip, Vector2.up);

        // Northeast uses Vector2.one (1, 1), Southeast uses Vector2.right (1, 0) and Southwest
        // uses Vector2.zero. In every orientation, the half taken from the start gets the corner
        // appended and the half taken from the middle gets it inserted at index 0. Northeast and
        // Southwest swap which named part receives which half, compared with Northwest and
        // Southeast.
        Northeast = Tool.Point.GetTurn90RightArray(Northwest);
        NortheastNorthPart = Tool.Point.GetHalfPointsFromStartArray(Northeast);
        Tool.Collection.Add(ref NortheastNorthPart, Vector2.one);
        NortheastEastPart = Tool.Point.GetHalfPointsFromMiddleArray(Northeast);
        Tool.Collection.Insert(ref NortheastEastPart, 0, Vector2.one);
        // Each mirrored variant is built from Northwest itself, not from the turned array of the
        // same orientation. NortheastFlip is a horizontal flip, SoutheastFlip a
        // horizontal-and-vertical flip and SouthwestFlip a vertical flip.
        NortheastFlip = Tool.Point.GetFlipHorizontalArray(Northwest);
        NortheastNorthPartFlip = Tool.Point.GetHalfPointsFromStartArray(NortheastFlip);
        Tool.Collection.Add(ref NortheastNorthPartFlip, Vector2.one);
        NortheastEastPartFlip = Tool.Point.GetHalfPointsFromMiddleArray(NortheastFlip);
        Tool.Collection.Insert(ref NortheastEastPartFlip, 0, Vector2.one);

        Southeast = Tool.Point.GetTurn180RightArray(Northwest);
        SoutheastSouthPart = Tool.Point.GetHalfPointsFromMiddleArray(Southeast);
        Tool.Collection.Insert(ref SoutheastSouthPart, 0, Vector2.right);
        SoutheastEastPart = Tool.Point.GetHalfPointsFromStartArray(Southeast);
        Tool.Collection.Add(ref SoutheastEastPart, Vector2.right);
        SoutheastFlip = Tool.Point.GetFlipHorizontalAndVerticalArray(Northwest);
        SoutheastSouthPartFlip = Tool.Point.GetHalfPointsFromMiddleArray(SoutheastFlip);
        Tool.Collection.Insert(ref SoutheastSouthPartFlip, 0, Vector2.right);
        SoutheastEastPartFlip = Tool.Point.GetHalfPointsFromStartArray(SoutheastFlip);
        Tool.Collection.Add(ref SoutheastEastPartFlip, Vector2.right);

        Southwest = Tool.Point.GetTurn270RightArray(Northwest);
        SouthwestSouthPart = Tool.Point.GetHalfPointsFromStartArray(Southwest);
        Tool.Collection.Add(ref SouthwestSouthPart, Vector2.zero);
        SouthwestWestPart = Tool.Point.GetHalfPointsFromMiddleArray(Southwest);
        Tool.Collection.Insert(ref SouthwestWestPart, 0, Vector2.zero);
        SouthwestFlip = Tool.Point.GetFlipVerticalArray(Northwest);
        SouthwestSouthPartFlip = Tool.Point.GetHalfPointsFromStartArray(SouthwestFlip);
        Tool.Collection.Add(ref SouthwestSouthPartFlip, Vector2.zero);
        SouthwestWestPartFlip = Tool.Point.GetHalfPointsFromMiddleArray(SouthwestFlip);
        Tool.Collection.Insert(ref SouthwestWestPartFlip, 0, Vector2.zero);
    }

    /// <summary>
    /// Base curve for the north-west orientation: seven points from (0, 0.5) to (0.5, 0.75), with
    /// both x and y rising at every step. Editing these values changes all 24 arrays.
    /// </summary>
    private static Vector2[] GetPointsArray()
    {
        return new[]
        {
            new Vector2(0f, 0.5f),
            new Vector2(0.12f, 0.62f),
            new Vector2(0.24f, 0.68f),
            new Vector2(0.3f, 0.7f),
            new Vector2(0.36f, 0.72f),
            new Vector2(0.46f, 0.74f),
            new Vector2(0.5f, 0.75f),
        };
    }
}
