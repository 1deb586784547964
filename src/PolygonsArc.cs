using System;
using System.Linq;
using UnityObject = UnityEngine.Object;
using UnityEngine;

/// <summary>
/// Segmentation polygon in Quads Class
/// </summary>
public class SegmentAverageArc1
{
	/// <summary>
	/// Northwest quadratic arc with 7 points
	/// </summary>
	public static Vector2 [] Northwest;
	
	/// <summary>
	/// Northwest arc only North part
	/// </summary>
	public static Vector2 [] NorthwestNorthPart;

	/// <summary>
	/// Northwest arc only West part
	/// </summary>
	public static Vector2 [] NorthwestWestPart;

	/// <summary>
	/// Flipped Northwest arc
	/// </summary>
	public static Vector2 [] NorthwestFlip;

	/// <summary>
	/// Flipped Northwest arc only North part
	/// </summary>
	public static Vector2 [] NorthwestNorthPartFlip;

	/// <summary>
	/// Flipped Northwest arc only West part
	/// </summary>
	public static Vector2 [] NorthwestWestPartFlip;

	/// <summary>
	/// Northeast quadratic arc with 7 points
	/// </summary>
	public static Vector2 [] Northeast;

	/// <summary>
	/// Northeast arc only North part
	/// </summary>
	public static Vector2 [] NortheastNorthPart;

	/// <summary>
	/// Northeast arc only East part
	/// </summary>
	public static Vector2 [] NortheastEastPart;

	/// <summary>
	/// Northwest arc flipped horizontally
	/// </summary>
	public static Vector2 [] NortheastFlip;

	/// <summary>
	/// Flipped Northeast arc only North part
	/// </summary>
	public static Vector2 [] NortheastNorthPartFlip;

	/// <summary>
	/// Flipped Northeast arc only East part
	/// </summary>
	public static Vector2 [] NortheastEastPartFlip;

	/// <summary>
	/// Southwest quadratic arc with 7 points
	/// </summary>
	public static Vector2 [] Southwest;

	/// <summary>
	/// Southwest arc only South part
	/// </summary>
	public static Vector2 [] SouthwestSouthPart;

	/// <summary>
	/// Southwest arc only West part
	/// </summary>
	public static Vector2 [] SouthwestWestPart;

	/// <summary>
	/// Northwest arc flipped vertically
	/// </summary>
	public static Vector2 [] SouthwestFlip;

	/// <summary>
	/// Flipped Southwest arc only South part
	/// </summary>
	public static Vector2 [] SouthwestSouthPartFlip;

	/// <summary>
	/// Flipped Southwest arc only West part
	/// </summary>
	public static Vector2 [] SouthwestWestPartFlip;

	/// <summary>
	/// Southeast quadratic arc with 7 points
	/// </summary>
	public static Vector2 [] Southeast;

	/// <summary>
	/// Southeast arc only South part
	/// </summary>
	public static Vector2 [] SoutheastSouthPart;

	/// <summary>
	/// Southeast  arc only East part
	/// </summary>
	public static Vector2 [] SoutheastEastPart;

	/// <summary>
	/// Northwest arc flipped horizontally and vertically
	/// </summary>
	public static Vector2 [] SoutheastFlip;

	/// <summary>
	/// Flipped Southeast arc only South part
	/// </summary>
	public static Vector2 [] SoutheastSouthPartFlip;

    /// <summary>
    /// Flipped Southeast arc only East part
    /// </summary>
    public static Vector2 [] SoutheastEastPartFlip;

	/// <summary>
	/// Get arc points array 
	/// </summary>
	private static Vector2[] GetPointsArray()
	{
		// Seven points in the unit cell, running from (0.12, 0.5) near the west edge to (0.5, 1),
		// the middle of the north edge. Each call returns a new array, so Northwest gets its own
		// instance.
		return  new Vector2 [ ] 
               { 
                   new Vector2 (0.12f, 0.5f),	// 1
				   new Vector2 (0.16f, 0.58f),	// 2
			       new Vector2 (0.19f, 0.63f),  // 3
			       new Vector2 (0.26f, 0.74f),  // 4
			       new Vector2 (0.31f, 0.8f),   // 5
			       new Vector2 (0.37f, 0.87f),  // 6
				   new Vector2 (0.5f, 1f)       // 7
				};
	} // GetPointsArray()

	/// <summary>
	/// Runs once, before the first access to any static member. Northwest must be assigned first
	/// because every other array here is derived from it.
	/// </summary>
	static SegmentAverageArc1()
	{
		// Create Northwest arc from eigth point of circle 
		Northwest = GetPointsArray ();
		// The north half is taken from the middle of the arc. The corner Vector2.up (0,1) is put
		// in front, so this half starts at the northwest cell corner.
		NorthwestNorthPart = Tool.Point.GetHalfPointsFromMiddleArray (Northwest);
		// Insert takes the array by ref, so NorthwestNorthPart may be replaced by a longer array.
		// Any earlier reference to it would keep the old points.
		Tool.Collection.Insert (ref NorthwestNorthPart, 0, Vector2.up);
		// The west half is taken from the start of the arc. Here the same corner is appended at
		// the end, so both halves close on (0,1) from opposite sides.
		NorthwestWestPart = Tool.Point.GetHalfPointsFromStartArray (Northwest);
		Tool.Collection.Add (ref NorthwestWestPart, Vector2.up);
		// Each flipped set is built from Northwest itself, not from a rotated copy. The order of
		// the arc statements therefore only needs Northwest to exist.
		NorthwestFlip =  Tool.Point.GetFlipArray (Northwest);
		NorthwestNorthPartFlip = Tool.Point.GetHalfPointsFromMiddleArray (NorthwestFlip);
		Tool.Collection.Insert (ref NorthwestNorthPartFlip, 0, Vector2.up);
		NorthwestWestPartFlip = Tool.Point.GetHalfPointsFromStartArray (NorthwestFlip);
		Tool.Collection.Add (ref NorthwestWestPartFlip, Vector2.up);

		// Create Northeast arc by rotating Northwest to 90 degree turn to right
		Northeast =  Tool.Point.GetTurn90RightArray (Northwest);
		// After the turn to the northeast, the halves swap ends. The north half now comes from the
		// start and the east half from the middle.
		NortheastNorthPart = Tool.Point.GetHalfPointsFromStartArray (Northeast);
		// Vector2.one (1,1) is the northeast cell corner. It is appended here and inserted at the
		// front of the east half.
		Tool.Collection.Add (ref NortheastNorthPart, Vector2.one);
		NortheastEastPart = Tool.Point.GetHalfPointsFromMiddleArray (Northeast);
		Tool.Collection.Insert (ref NortheastEastPart, 0, Vector2.one);
		// The flipped northeast arc comes from a horizontal flip of Northwest, not from
		// NorthwestFlip.
		NortheastFlip =  Tool.Point.GetFlipHorizontalArray (Northwest);
		NortheastNorthPartFlip = Tool.Point.GetHalfPointsFromStartArray (NortheastFlip);
		Tool.Collection.Add (ref NortheastNorthPartFlip, Vector2.one);
		NortheastEastPartFlip = Tool.Point.GetHalfPointsFromMiddleArray (NortheastFlip);
		Tool.Collection.Insert (ref NortheastEastPartFlip, 0, Vector2.one);

		// Create Southeast arc by rotating Northwest on 180 degree turn to right
		Southeast = Tool.Point.GetTurn180RightArray (Northwest);
		// At the southeast, the south half is taken from the middle, with the corner Vector2.right
		// (1,0) in front.
		SoutheastSouthPart = Tool.Point.GetHalfPointsFromMiddleArray (Southeast);
		Tool.Collection.Insert (ref SoutheastSouthPart, 0, Vector2.right);
		// The east half is taken from the start, with (1,0) appended, matching the northwest
		// pattern.
		SoutheastEastPart = Tool.Point.GetHalfPointsFromStartArray (Southeast);
		Tool.Collection.Add (ref SoutheastEastPart, Vector2.right);
		// A horizontal plus vertical flip of Northwest gives the flipped southeast arc.
		SoutheastFlip =  Tool.Point.GetFlipHorizontalAndVerticalArray (Northwest);
		SoutheastSouthPartFlip = Tool.Point.GetHalfPointsFromMiddleArray (SoutheastFlip);
		Tool.Collection.Insert (ref SoutheastSouthPartFlip, 0, Vector2.right);
		SoutheastEastPartFlip = Tool.Point.GetHalfPointsFromStartArray (SoutheastFlip);
		Tool.Collection.Add (ref SoutheastEastPartFlip, Vector2.right);

		// Create Southwest arc by rotating Northwest on 270 degree turn to right
		Southwest = Tool.Point.GetTurn270RightArray (Northwest);
		// At the southwest, the south half comes from the start, with the corner Vector2.zero
		// (0,0) appended.
		SouthwestSouthPart = Tool.Point.GetHalfPointsFromStartArray (Southwest);
		Tool.Collection.Add (ref SouthwestSouthPart, Vector2.zero);
		// The west half comes from the middle, with (0,0) in front.
		SouthwestWestPart = Tool.Point.GetHalfPointsFromMiddleArray (Southwest);
		Tool.Collection.Insert (ref SouthwestWestPart, 0, Vector2.zero);
		// A vertical flip of Northwest gives the flipped southwest arc. Its halves are split the
		// same way as the unflipped southwest arc.
		SouthwestFlip =  Tool.Point.GetFlipVerticalArray (Northwest);
		SouthwestSouthPartFlip = Tool.Point.GetHalfPointsFromStartArray (SouthwestFlip);
		Tool.Collection.Add (ref SouthwestSouthPartFlip, Vector2.zero);
		SouthwestWestPartFlip = Tool.Point.GetHalfPointsFromMiddleArray (SouthwestFlip);
		Tool.Collection.Insert (ref SouthwestWestPartFlip, 0, Vector2.zero);
	} // SegmentAverageArc1
} // SegmentAverageArc1

/// <summary>
/// Segmentation polygon in Quads Class
/// </summary>
public class SegmentAverageArc2
{
	/// <summary>
	/// Northwest arc with 7 points
	/// </summary>
	public static Vector2 [] Northwest;

	/// <summary>
	/// Northwest arc without West part
	/// </summary>
	public static Vector2 [] NorthwestNorthPart;

	/// <summary>
	/// Flipped Northwest arc
	/// </summary>
	public static Vector2 [] NorthwestFlip;

	/// <summary>
	/// Flipped Northwest arc without North part
	/// </summary>
	public static Vector2 [] NorthwestWestPartFlip;

	/// <summary>
	/// Northeast quadratic arc with 7 points
	/// </summary>
	public static Vector2 [] Northeast;

	/// <summary>
	/// Northeast arc without North part
	/// </summary>
	public static Vector2 [] NortheastEastPart;

	/// <summary>
	/// Northwest arc flipped horizontally
	/// </summary>
	public static Vector2 [] NortheastFlip;

	/// <summary>
	/// Flipped Northeast arc without East part
	/// </summary>
	public static Vector2 [] NortheastNorthPartFlip;

	/// <summary>
	/// Southwest quadratic arc with 7 points
	/// </summary>
	public static Vector2 [] Southwest;

	/// <summary>
	/// Southwest without South part
	/// </summary>
	public static Vector2 [] SouthwestWestPart;

	/// <summary>
	/// Northwest arc flipped vertically
	/// </summary>
	public static Vector2 [] SouthwestFlip;

	/// <summary>
	/// Flipped Southwest arc without West part
	/// </summary>
	public static Vector2 [] SouthwestSouthPartFlip;

	/// <summary>
	/// Southeast quadratic arc with 7 points
	/// </summary>
	public static Vector2 [] Southeast;

	/// <summary>
	/// Southeast without East part
	/// </summary>
	public static Vector2 [] SoutheastSouthPart;

	/// <summary>
	/// Northwest arc flipped horizontally and vertically
	/// </summary>
	public static Vector2 [] SoutheastFlip;

	/// <summary>
	/// Flipped Southeast arc without South part
	/// </summary>
	public static Vector2 [] SoutheastEastPartFlip;

	/// <summary>
	/// Get arc points array 
	/// Values from DA imitation
	/// </summary>
	private static Vector2[] GetPointsArray()
	{
		// Seven points starting exactly at the corner (0,1) and ending at (0.5, 0.88), inside the
		// north half of the cell. Unlike the arc of the first class, this one begins on a corner.
		return  new Vector2 [ ] 
		{
			new Vector2 (0f, 1f),	// 1
		    new Vector2 (0.09f, 1f),	// 2
		    new Vector2 (0.17f, 0.99f),	// 3
		    new Vector2 (0.22f, 0.98f),	// 4
		    new Vector2 (0.3f, 0.96f), // 5
			new Vector2 (0.44f, 0.91f),	// 6
			new Vector2 (0.5f, 0.88f)	    // 7
		};
	} // GetPointsArray()

	/// <summary>
	/// Only one half is kept per arc and per flip. The north half comes from the unflipped arc and
	/// the west half from the flipped one, each closed on the cell corner.
	/// </summary>
	static SegmentAverageArc2()
	{
		// Create North arc from eigth point of circle 
		Northwest = GetPointsArray ();
		// The corner (0,1) is inserted in front. The arc's own first point is also (0,1), so the
		// full arc already begins on that corner.
		NorthwestNorthPart = Tool.Point.GetHalfPointsFromMiddleArray (Northwest);
		Tool.Collection.Insert (ref NorthwestNorthPart, 0, Vector2.up);
		NorthwestFlip =  Tool.Point.GetFlipArray (Northwest);
		// The west half of the flipped arc takes the start of the array, and the corner is
		// appended at the end.
		NorthwestWestPartFlip = Tool.Point.GetHalfPointsFromStartArray (NorthwestFlip);
		Tool.Collection.Add (ref NorthwestWestPartFlip, Vector2.up);

		// Create Northeast arc by rotating Northwest to 90 degree turn to right
		Northeast =  Tool.Point.GetTurn90RightArray (Northwest);
		// For the northeast corner, only the east half of the rotated arc is kept, starting at the
		// corner (1,1).
		NortheastEastPart = Tool.Point.GetHalfPointsFromMiddleArray (Northeast);
		Tool.Collection.Insert (ref NortheastEastPart, 0, Vector2.one);
		NortheastFlip =  Tool.Point.GetFlipHorizontalArray (Northwest);
		// For the northeast flip, only the north half is kept, ending at the corner (1,1).
		NortheastNorthPartFlip = Tool.Point.GetHalfPointsFromStartArray (NortheastFlip);
		Tool.Collection.Add (ref NortheastNorthPartFlip, Vector2.one);

		// Create Southeast arc by rotating Northwest on 180 degree turn to right
		Southeast = Tool.Point.GetTurn180RightArray (Northwest);
		// For the southeast, the south half of the rotated arc is kept, starting at the corner
		// (1,0).
		SoutheastSouthPart = Tool.Point.GetHalfPointsFromMiddleArray (Southeast);
		Tool.Collection.Insert (ref SoutheastSouthPart, 0, Vector2.right);
		SoutheastFlip =  Tool.Point.GetFlipHorizontalAndVerticalArray (Northwest);
		// For the southeast flip, the east half is kept, ending at the corner (1,0).
		SoutheastEastPartFlip = Tool.Point.GetHalfPointsFromStartArray (SoutheastFlip);
		Tool.Collection.Add (ref SoutheastEastPartFlip, Vector2.right);

		// Create Southwest arc by rotating Northwest on 270 degree turn to right
		Southwest = Tool.Point.GetTurn270RightArray (Northwest);
		// For the southwest, the west half of the rotated arc is kept, starting at the corner
		// (0,0).
		SouthwestWestPart = Tool.Point.GetHalfPointsFromMiddleArray (Southwest);
		Tool.Collection.Insert (ref SouthwestWestPart, 0, Vector2.zero);
		SouthwestFlip =  Tool.Point.GetFlipVerticalArray (Northwest);
		// For the southwest flip, the south half is kept, ending at the corner (0,0).
		SouthwestSouthPartFlip = Tool.Point.GetHalfPointsFromStartArray (SouthwestFlip);
		Tool.Collection.Add (ref SouthwestSouthPartFlip, Vector2.zero);
	} // SegmentAverageArc2
} // SegmentAverageArc2

/// <summary>
/// Segmentation polygon in Quads Class
/// </summary>
public class SegmentLongArc1
{
	/// <summary>
	/// Northwest quadratic arc with 5 points
	/// </summary>
	public static Vector2 [] Northwest;
	
	/// <summary>
	/// Northwest arc only North part
	/// </summary>
	public static Vector2 [] NorthwestNorthPart;

	/// <summary>
	/// Northwest arc only West part
	/// </summary>
	public static Vector2 [] NorthwestWestPart;

	/// <summary>
	/// Northeast quadratic arc with 5 points
	/// </summary>
	public static Vector2 [] Northeast;

	/// <summary>
	/// Northeast arc only North part
	/// </summary>
	public static Vector2 [] NortheastNorthPart;

	/// <summary>
	/// Northeast arc only East part
	/// </summary>
	public static Vector2 [] NortheastEastPart;

	/// <summary>
	/// Southwest quadratic arc with 5 points
	/// </summary>
	public static Vector2 [] Southwest;

	/// <summary>
	/// Southwest arc only South part
	/// </summary>
	public static Vector2 [] SouthwestSouthPart;

	/// <summary>
	/// Southwest arc only West part
	/// </summary>
	public static Vector2 [] SouthwestWestPart;

	/// <summary>
	/// Southeast quadratic arc with 5 points
	/// </summary>
	public static Vector2 [] Southeast;

	/// <summary>
	/// Southeast arc only South part
	/// </summary>
	public static Vector2 [] SoutheastSouthPart;

	/// <summary>
	/// Southeast  arc only East part
	/// </summary>
	public static Vector2 [] SoutheastEastPart;

	/// <summary>
	/// Get arc points array 
	/// </summary>
	private static Vector2[] GetPointsArray()
	{
		// Five points from (0.14, 0.5) to (0.5, 0.86). This is a shorter list than in the other
		// classes, so each half holds fewer arc points before its corner is added.
		return  new Vector2 [ ] 
		{
			new Vector2 (0.14f, 0.5f),	// 1
		    new Vector2 (0.22f, 0.63f),	// 2
		    new Vector2 (0.29f, 0.71f),  // 3
			new Vector2 (0.37f, 0.78f),	// 4
			new Vector2 (0.5f, 0.86f)	    // 5
				};
	} // GetPointsArray()

	/// <summary>
	/// This class has no flipped sets. Only the two halves of each rotated arc are built, each
	/// closed on its cell corner.
	/// </summary>
	static SegmentLongArc1()
	{
		// Create Northwest arc from fourth point of circle 
		Northwest = GetPointsArray ();
		// The north half comes from the middle, with (0,1) in front. The west half below gets
		// (0,1) at its end.
		NorthwestNorthPart = Tool.Point.GetHalfPointsFromMiddleArray (Northwest);
		Tool.Collection.Insert (ref NorthwestNorthPart, 0, Vector2.up);
		NorthwestWestPart = Tool.Point.GetHalfPointsFromStartArray (Northwest);
		Tool.Collection.Add (ref NorthwestWestPart, Vector2.up);

		// Create Northeast arc by rotating Northwest to 90 degree turn to right
		Northeast =  Tool.Point.GetTurn90RightArray (Northwest);
		// As in the seven-point class, the northeast halves swap ends: the north half comes from
		// the start and the corner (1,1) is appended.
		NortheastNorthPart = Tool.Point.GetHalfPointsFromStartArray (Northeast);
		Tool.Collection.Add (ref NortheastNorthPart, Vector2.one);
		NortheastEastPart = Tool.Point.GetHalfPointsFromMiddleArray (Northeast);
		Tool.Collection.Insert (ref NortheastEastPart, 0, Vector2.one);

		// Create Southeast arc by rotating Northwest on 180 degree turn to right
		Southeast = Tool.Point.GetTurn180RightArray (Northwest);
		// The southeast halves are closed on (1,0), and the southwest halves below on (0,0).
		SoutheastSouthPart = Tool.Point.GetHalfPointsFromMiddleArray (Southeast);
		Tool.Collection.Insert (ref SoutheastSouthPart, 0, Vector2.right);
		SoutheastEastPart = Tool.Point.GetHalfPointsFromStartArray (Southeast);
		Tool.Collection.Add (ref SoutheastEastPart, Vector2.right);

		// Create Southwest arc by rotating Northwest on 270 degree turn to right
		Southwest = Tool.Point.GetTurn270RightArray (Northwest);
		SouthwestSouthPart = Tool.Point.GetHalfPointsFromStartArray (Southwest);
		Tool.Collection.Add (ref SouthwestSouthPart, Vector2.zero);
		SouthwestWestPart = Tool.Point.GetHalfPointsFromMiddleArray (Southwest);
		Tool.Collection.Insert (ref SouthwestWestPart, 0, Vector2.zero);
	} // SegmentLongArc1
} // SegmentLongArc1

/// <summary>
/// Segmentation polygon in Quads Class
/// </summary>
public class SegmentLongArc2
{
	/// <summary>
	/// Northwest arc with 7 points
	/// </summary>
	public static Vector2 [] Northwest;

	/// <summary>
	/// Northwest arc without West part
	/// </summary>
	public static Vector2 [] NorthwestNorthPart;

	/// <summary>
	/// Flipped Northwest arc
	/// </summary>
	public static Vector2 [] NorthwestFlip;

	/// <summary>
	/// Flipped Northwest arc without North part
	/// </summary>
	public static Vector2 [] NorthwestWestPartFlip;

	/// <summary>
	/// Northeast quadratic arc with 7 points
	/// </summary>
	public static Vector2 [] Northeast;

	/// <summary>
	/// Northeast arc without North part
	/// </summary>
	public static Vector2 [] NortheastEastPart;

	/// <summary>
	/// Northwest arc flipped horizontally
	/// </summary>
	public static Vector2 [] NortheastFlip;

	/// <summary>
	/// Flipped Northeast arc without East part
	/// </summary>
	public static Vector2 [] NortheastNorthPartFlip;

	/// <summary>
	/// Southwest quadratic arc with 7 points
	/// </summary>
	public static Vector2 [] Southwest;

	/// <summary>
	/// Southwest without South part
	/// </summary>
	public static Vector2 [] SouthwestWestPart;

	/// <summary>
	/// Northwest arc flipped vertically
	/// </summary>
	public static Vector2 [] SouthwestFlip;

	/// <summary>
	/// Flipped Southwest arc without West part
	/// </summary>
	public static Vector2 [] SouthwestSouthPartFlip;

	/// <summary>
	/// Southeast quadratic arc with 7 points
	/// </summary>
	public static Vector2 [] Southeast;

	/// <summary>
	/// Southeast without East part
	/// </summary>
	public static Vector2 [] SoutheastSouthPart;

	/// <summary>
	/// Northwest arc flipped horizontally and vertically
	/// </summary>
	public static Vector2 [] SoutheastFlip;

	/// <summary>
	/// Flipped Southeast arc without South part
	/// </summary>
	public static Vector2 [] SoutheastEastPartFlip;

	/// <summary>
	/// Get arc points array 
	/// Values from DA imitation
	/// </summary>
	private static Vector2[] GetPointsArray()
	{
		// Seven points from the corner (0,1) to (0.5, 0.86). The end point matches the last point
		// of the five-point arc above.
		return  new Vector2 [ ] 
		{
			new Vector2 (0f, 1f),	// 1
		    new Vector2 (0.1f, 1f),	// 2
		    new Vector2 (0.16f, 0.99f),	// 3
		    new Vector2 (0.21f, 0.98f),	// 4
		    new Vector2 (0.29f, 0.96f), // 5
			new Vector2 (0.4f, 0.92f),	// 6
			new Vector2 (0.5f, 0.86f)	    // 7
		};
	} // GetPointsArray()

	/// <summary>
	/// This follows the same one-half-per-arc pattern as the second seven-point class, with the
	/// same corner for each direction.
	/// </summary>
	static SegmentLongArc2()
	{
		// Create North arc from eigth point of circle 
		Northwest = GetPointsArray ();
		// The corner (0,1) is put in front of the north half taken from the middle.
		NorthwestNorthPart = Tool.Point.GetHalfPointsFromMiddleArray (Northwest);
		Tool.Collection.Insert (ref NorthwestNorthPart, 0, Vector2.up);
		NorthwestFlip =  Tool.Point.GetFlipArray (Northwest);
		NorthwestWestPartFlip = Tool.Point.GetHalfPointsFromStartArray (NorthwestFlip);
		Tool.Collection.Add (ref NorthwestWestPartFlip, Vector2.up);

		// Create Northeast arc by rotating Northwest to 90 degree turn to right
		Northeast =  Tool.Point.GetTurn90RightArray (Northwest);
		// The east half of the northeast arc starts at the corner (1,1).
		NortheastEastPart = Tool.Point.GetHalfPointsFromMiddleArray (Northeast);
		Tool.Collection.Insert (ref NortheastEastPart, 0, Vector2.one);
		NortheastFlip =  Tool.Point.GetFlipHorizontalArray (Northwest);
		NortheastNorthPartFlip = Tool.Point.GetHalfPointsFromStartArray (NortheastFlip);
		Tool.Collection.Add (ref NortheastNorthPartFlip, Vector2.one);

		// Create Southeast arc by rotating Northwest on 180 degree turn to right
		Southeast = Tool.Point.GetTurn180RightArray (Northwest);
		// The south half of the southeast arc starts at the corner (1,0).
		SoutheastSouthPart = Tool.Point.GetHalfPointsFromMiddleArray (Southeast);
		Tool.Collection.Insert (ref SoutheastSouthPart, 0, Vector2.right);
		SoutheastFlip =  Tool.Point.GetFlipHorizontalAndVerticalArray (Northwest);
		SoutheastEastPartFlip = Tool.Point.GetHalfPointsFromStartArray (SoutheastFlip);
		Tool.Collection.Add (ref SoutheastEastPartFlip, Vector2.right);

		// Create Southwest arc by rotating Northwest on 270 degree turn to right
		Southwest = Tool.Point.GetTurn270RightArray (Northwest);
		// The west half of the southwest arc starts at the corner (0,0).
		SouthwestWestPart = Tool.Point.GetHalfPointsFromMiddleArray (Southwest);
		Tool.Collection.Insert (ref SouthwestWestPart, 0, Vector2.zero);
		SouthwestFlip =  Tool.Point.GetFlipVerticalArray (Northwest);
		SouthwestSouthPartFlip = Tool.Point.GetHalfPointsFromStartArray (SouthwestFlip);
		Tool.Collection.Add (ref SouthwestSouthPartFlip, Vector2.zero);
	} // SegmentLongArc2
} // SegmentLongArc2

/// <summary>
/// Segmentation polygon in Quads Class
/// </summary>
public class SegmentSemiAverageArc1
{
	/// <summary>
	/// Northwest quadratic arc with 9 points
	/// </summary>
	public static Vector2 [] Northwest;
	
	/// <summary>
	/// Northwest arc only North part
	/// </summary>
	public static Vector2 [] NorthwestNorthPart;

	/// <summary>
	/// Northwest arc only West part
	/// </summary>
	public static Vector2 [] NorthwestWestPart;

	/// <summary>
	/// Flipped Northwest arc
	/// </summary>
	public static Vector2 [] NorthwestFlip;

	/// <summary>
	/// Flipped Northwest arc only North part
	/// </summary>
	public static Vector2 [] NorthwestNorthPartFlip;

	/// <summary>
	/// Flipped Northwest arc only West part
	/// </summary>
	public static Vector2 [] NorthwestWestPartFlip;

	/// <summary>
	/// Northeast quadratic arc with 9 points
	/// </summary>
	public static Vector2 [] Northeast;

	/// <summary>
	/// Northeast arc only North part
	/// </summary>
	public static Vector2 [] NortheastNorthPart;

	/// <summary>
	/// Northeast arc only East part
	/// </summary>
	public static Vector2 [] NortheastEastPart;

	/// <summary>
	/// Northwest arc flipped horizontally
	/// </summary>
	public static Vector2 [] NortheastFlip;

	/// <summary>
	/// Flipped Northeast arc only North part
	/// </summary>
	public static Vector2 [] NortheastNorthPartFlip;

	/// <summary>
	/// Flipped Northeast arc only East part
	/// </summary>
	public static Vector2 [] NortheastEastPartFlip;

	/// <summary>
	/// Southwest quadratic arc with 9 points
	/// </summary>
	public static Vector2 [] Southwest;

	/// <summary>
	/// Southwest arc only South part
	/// </summary>
	public static Vector2 [] SouthwestSouthPart;

	/// <summary>
	/// Southwest arc only West part
	/// </summary>
	public static Vector2 [] SouthwestWestPart;

	/// <summary>
	/// Northwest arc flipped vertically
	/// </summary>
	public static Vector2 [] SouthwestFlip;

	/// <summary>
	/// Flipped Southwest arc only South part
	/// </summary>
	public static Vector2 [] SouthwestSouthPartFlip;

	/// <summary>
	/// Flipped Southwest arc only West part
	/// </summary>
	public static Vector2 [] SouthwestWestPartFlip;

	/// <summary>
	/// Southeast quadratic arc with 9 points
	/// </summary>
	public static Vector2 [] Southeast;

	/// <summary>
	/// Southeast arc only South part
	/// </summary>
	public static Vector2 [] SoutheastSouthPart;

	/// <summary>
	/// Southeast  arc only East part
	/// </summary>
	public static Vector2 [] SoutheastEastPart;

	/// <summary>
	/// Northwest arc flipped horizontally and vertically
	/// </summary>
	public static Vector2 [] SoutheastFlip;

	/// <summary>
	/// Flipped Southeast arc only South part
	/// </summary>
	public static Vector2 [] SoutheastSouthPartFlip;

	/// <summary>
	/// Flipped Southeast arc only East part
	/// </summary>
	public static Vector2 [] SoutheastEastPartFlip;

	/// <summary>
	/// Get arc points array 
	/// </summary>
	private static Vector2[] GetPointsArray()
	{
		// Nine points from (0.09, 0.5) to (0.5, 0.75). The last two points share y = 0.75, so the
		// arc ends level at the middle of the cell.
		return  new Vector2 [ ] 
		{
			new Vector2 (0.09f, 0.5f),	// 1
		    new Vector2 (0.12f, 0.56f),	// 2
		    new Vector2 (0.14f, 0.59f),	// 3
			new Vector2 (0.23f, 0.68f),	// 4
			new Vector2 (0.29f, 0.71f),	// 5
			new Vector2 (0.33f, 0.73f),	// 6
			new Vector2 (0.36f, 0.74f),	// 7
			new Vector2 (0.42f, 0.75f),	// 8
			new Vector2 (0.5f, 0.75f)	    // 9
				};
	} // GetPointsArray()

	/// <summary>
	/// This uses the full pattern: both halves of every rotated and flipped arc, each closed on its
	/// cell corner.
	/// </summary>
	static SegmentSemiAverageArc1()
	{
		// Create Northwest arc from eigth point of circle 
		Northwest = GetPointsArray ();
		// The north half comes from the middle, with (0,1) in front. The west half gets (0,1) at
		// its end.
		NorthwestNorthPart = Tool.Point.GetHalfPointsFromMiddleArray (Northwest);
		Tool.Collection.Insert (ref NorthwestNorthPart, 0, Vector2.up);
		NorthwestWestPart = Tool.Point.GetHalfPointsFromStartArray (Northwest);
		Tool.Collection.Add (ref NorthwestWestPart, Vector2.up);
		NorthwestFlip =  Tool.Point.GetFlipArray (Northwest);
		NorthwestNorthPartFlip = Tool.Point.GetHalfPointsFromMiddleArray (NorthwestFlip);
		Tool.Collection.Insert (ref NorthwestNorthPartFlip, 0, Vector2.up);
		NorthwestWestPartFlip = Tool.Point.GetHalfPointsFromStartArray (NorthwestFlip);
		Tool.Collection.Add (ref NorthwestWestPartFlip, Vector2.up);

		// Create Northeast arc by rotating Northwest to 90 degree turn to right
		Northeast =  Tool.Point.GetTurn90RightArray (Northwest);
		// For the northeast, the north half comes from the start, with (1,1) appended, and the
		// east half from the middle.
		NortheastNorthPart = Tool.Point.GetHalfPointsFromStartArray (Northeast);
		Tool.Collection.Add (ref NortheastNorthPart, Vector2.one);
		NortheastEastPart = Tool.Point.GetHalfPointsFromMiddleArray (Northeast);
		Tool.Collection.Insert (ref NortheastEastPart, 0, Vector2.one);
		NortheastFlip =  Tool.Point.GetFlipHorizontalArray (Northwest);
		NortheastNorthPartFlip = Tool.Point.GetHalfPointsFromStartArray (NortheastFlip);
		Tool.Collection.Add (ref NortheastNorthPartFlip, Vector2.one);
		NortheastEastPartFlip = Tool.Point.GetHalfPointsFromMiddleArray (NortheastFlip);
		Tool.Collection.Insert (ref NortheastEastPartFlip, 0, Vector2.one);

		// Create Southeast arc by rotating Northwest on 180 degree turn to right
		Southeast = Tool.Point.GetTurn180RightArray (Northwest);
		// The southeast halves are closed on (1,0).
		SoutheastSouthPart = Tool.Point.GetHalfPointsFromMiddleArray (Southeast);
		Tool.Collection.Insert (ref SoutheastSouthPart, 0, Vector2.right);
		SoutheastEastPart = Tool.Point.GetHalfPointsFromStartArray (Southeast);
		Tool.Collection.Add (ref SoutheastEastPart, Vector2.right);
		SoutheastFlip =  Tool.Point.GetFlipHorizontalAndVerticalArray (Northwest);
		SoutheastSouthPartFlip = Tool.Point.GetHalfPointsFromMiddleArray (SoutheastFlip);
		Tool.Collection.Insert (ref SoutheastSouthPartFlip, 0, Vector2.right);
		SoutheastEastPartFlip = Tool.Point.GetHalfPointsFromStartArray (SoutheastFlip);
		Tool.Collection.Add (ref SoutheastEastPartFlip, Vector2.right);

		// Create Southwest arc by rotating Northwest on 270 degree turn to right
		Southwest = Tool.Point.GetTurn270RightArray (Northwest);
		// The southwest halves are closed on (0,0).
		SouthwestSouthPart = Tool.Point.GetHalfPointsFromStartArray (Southwest);
		Tool.Collection.Add (ref SouthwestSouthPart, Vector2.zero);
		SouthwestWestPart = Tool.Point.GetHalfPointsFromMiddleArray (Southwest);
		Tool.Collection.Insert (ref SouthwestWestPart, 0, Vector2.zero);
		SouthwestFlip =  Tool.Point.GetFlipVerticalArray (Northwest);
		SouthwestSouthPartFlip = Tool.Point.GetHalfPointsFromStartArray (SouthwestFlip);
		Tool.Collection.Add (ref SouthwestSouthPartFlip, Vector2.zero);
		SouthwestWestPartFlip = Tool.Point.GetHalfPointsFromMiddleArray (SouthwestFlip);
		Tool.Collection.Insert (ref SouthwestWestPartFlip, 0, Vector2.zero);
	} // SegmentSemiAverageArc1
} // SegmentSemiAverageArc1

/// <summary>
/// Segmentation polygon in Quads Class
/// </summary>
public class SegmentSemiAverageArc2
{
	/// <summary>
	/// Northwest arc with 8 points
	/// </summary>
	public static Vector2 [] Northwest;

	/// <summary>
	/// Northwest arc without West part
	/// </summary>
	public static Vector2 [] NorthwestNorthPart;

	/// <summary>
	/// Flipped Northwest arc
	/// </summary>
	public static Vector2 [] NorthwestFlip;

	/// <summary>
	/// Flipped Northwest arc without North part
	/// </summary>
	public static Vector2 [] NorthwestWestPartFlip;

	/// <summary>
	/// Northeast quadratic arc with 8 points
	/// </summary>
	public static Vector2 [] Northeast;

	/// <summary>
	/// Northeast arc without North part
	/// </summary>
	public static Vector2 [] NortheastEastPart;

	/// <summary>
	/// Northwest arc flipped horizontally
	/// </summary>
	public static Vector2 [] NortheastFlip;

	/// <summary>
	/// Flipped Northeast arc without East part
	/// </summary>
	public static Vector2 [] NortheastNorthPartFlip;

	/// <summary>
	/// Southwest quadratic arc with 8 points
	/// </summary>
	public static Vector2 [] Southwest;

	/// <summary>
	/// Southwest without South part
	/// </summary>
	public static Vector2 [] SouthwestWestPart;

	/// <summary>
	/// Northwest arc flipped vertically
	/// </summary>
	public static Vector2 [] SouthwestFlip;

	/// <summary>
	/// Flipped Southwest arc without West part
	/// </summary>
	public static Vector2 [] SouthwestSouthPartFlip;

	/// <summary>
	/// Southeast quadratic arc with 8 points
	/// </summary>
	public static Vector2 [] Southeast;

	/// <summary>
	/// Southeast without East part
	/// </summary>
	public static Vector2 [] SoutheastSouthPart;

	/// <summary>
	/// Northwest arc flipped horizontally and vertically
	/// </summary>
	public static Vector2 [] SoutheastFlip;

	/// <summary>
	/// Flipped Southeast arc without South part
	/// </summary>
	public static Vector2 [] SoutheastEastPartFlip;

	/// <summary>
	/// Get arc points array 
	/// Values from DA imitation
	/// </summary>
	private static Vector2[] GetPointsArray()
	{
			// Eight points from the corner (0,1) to (0.5, 0.91). Because the count is even, the
			// middle of this array falls between two points, unlike in the odd-sized arcs.
			return  new Vector2 [ ] 
            {
				new Vector2 (0f, 1f),	// 1
			    new Vector2 (0.13f, 1f),	// 2
				new Vector2 (0.23f, 0.99f),	// 3
				new Vector2 (0.29f, 0.98f),	// 4
				new Vector2 (0.34f, 0.97f), // 5
				new Vector2 (0.38f, 0.96f),	// 6
				new Vector2 (0.44f, 0.94f),	// 7
				new Vector2 (0.5f, 0.91f)	    	// 8
			};
	} // GetPointsArray()

	/// <summary>
	/// This follows the same one-half-per-arc pattern as the other classes that start on a corner.
	/// </summary>
	static SegmentSemiAverageArc2()
	{
		// Create North arc from eigth point of circle 
		Northwest = GetPointsArray ();
		// The corner (0,1) is put in front. It repeats the arc's own first point.
		NorthwestNorthPart = Tool.Point.GetHalfPointsFromMiddleArray (Northwest);
		Tool.Collection.Insert (ref NorthwestNorthPart, 0, Vector2.up);
		NorthwestFlip =  Tool.Point.GetFlipArray (Northwest);
		NorthwestWestPartFlip = Tool.Point.GetHalfPointsFromStartArray (NorthwestFlip);
		Tool.Collection.Add (ref NorthwestWestPartFlip, Vector2.up);

		// Create Northeast arc by rotating Northwest to 90 degree turn to right
		Northeast =  Tool.Point.GetTurn90RightArray (Northwest);
		// The east half of the northeast arc starts at the corner (1,1).
		NortheastEastPart = Tool.Point.GetHalfPointsFromMiddleArray (Northeast);
		Tool.Collection.Insert (ref NortheastEastPart, 0, Vector2.one);
		NortheastFlip =  Tool.Point.GetFlipHorizontalArray (Northwest);
		NortheastNorthPartFlip = Tool.Point.GetHalfPointsFromStartArray (NortheastFlip);
		Tool.Collection.Add (ref NortheastNorthPartFlip, Vector2.one);

		// Create Southeast arc by rotating Northwest on 180 degree turn to right
		Southeast = Tool.Point.GetTurn180RightArray (Northwest);
		// The south half of the southeast arc starts at the corner (1,0).
		SoutheastSouthPart = Tool.Point.GetHalfPointsFromMiddleArray (Southeast);
		Tool.Collection.Insert (ref SoutheastSouthPart, 0, Vector2.right);
		SoutheastFlip =  Tool.Point.GetFlipHorizontalAndVerticalArray (Northwest);
		SoutheastEastPartFlip = Tool.Point.GetHalfPointsFromStartArray (SoutheastFlip);
		Tool.Collection.Add (ref SoutheastEastPartFlip, Vector2.right);

		// Create Southwest arc by rotating Northwest on 270 degree turn to right
		Southwest = Tool.Point.GetTurn270RightArray (Northwest);
		// The west half of the southwest arc starts at the corner (0,0).
		SouthwestWestPart = Tool.Point.GetHalfPointsFromMiddleArray (Southwest);
		Tool.Collection.Insert (ref SouthwestWestPart, 0, Vector2.zero);
		SouthwestFlip =  Tool.Point.GetFlipVerticalArray (Northwest);
		SouthwestSouthPartFlip = Tool.Point.GetHalfPointsFromStartArray (SouthwestFlip);
		Tool.Collection.Add (ref SouthwestSouthPartFlip, Vector2.zero);
	} // SegmentSemiAverageArc2
} // SegmentSemiAverageArc2
