/*
 * Builds the outline of a smoothed cell as a ring of Vector2 points. The shape is chosen by a
 * short key for the cell and the keys of its four neighbors, all carried in a KeysSmoothing. Every
 * registered key maps to a builder delegate; the public GetPolygon runs the center cell's builder,
 * which walks eight ring slots in the order north, east, south, west. Each slot is filled either
 * by one of the cell's own fixed corner segments or by a piece fetched from the neighbor on that
 * side, obtained by calling that neighbor's builder with a non-Center path type. That piece is a
 * copy of a PolygonPart list computed once in the constructor by reversing a corner segment and
 * shifting it one unit toward the neighbor's side. Working lists are taken from and returned to
 * the shared ListPool, and any key without an entry falls back to key 0.
 */
using System.Collections.Generic;
using static Game.Static;
using UnityEngine;

public class KeysPolygon
{
    // The bare ListPool calls below mean the Game.Static instance, not the type.
    private static ListPool ListPool { get { return Game.Static.ListPool; } }

    /// <summary>
    /// Builder signature. Center asks for the full ring of the cell whose key chose the builder.
    /// Any other path type asks for the single piece that cell contributes when it is the neighbor
    /// named by that path type.
    /// </summary>
    private delegate List<Vector2> Polygon(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType);

    /// <summary>
    /// Fallback key, used for the center key and for each neighbor key that has no builder. It is
    /// also registered as a key itself, so IsSmoothingKey(0) returns true.
    /// </summary>
    private const short _defaultKey = 0;

    /// <summary>
    /// Maps each key to a builder, and several keys share one builder. For example, 0x1113 uses
    /// GetPolygonByKey1013, whose non-Center branch reads part 0x1013 by its own literal, so
    /// aliased keys get the same center ring and the same neighbor pieces.
    /// </summary>
    private readonly Dictionary<short, Polygon> _polygonByKey = new Dictionary<short, Polygon>();

    /// <summary>
    /// Precomputed neighbor pieces, filled once in the constructor and only read afterwards;
    /// GetPolygonPath copies out of these lists, so the stored lists are never handed to callers.
    /// Every builder's non-Center branch indexes this table with its own literal key, so a builder
    /// whose key has no entry here throws KeyNotFoundException the first time a neighbor needs it.
    /// </summary>
    private readonly Dictionary<short, PolygonPart> _polygonPartByKey = new Dictionary<short, PolygonPart>();

    /// <summary>
    /// Fills both tables. Dictionary.Add throws ArgumentException on a repeated key, so registering
    /// a key twice fails at construction. Builders are only stored here, not run. The part methods
    /// do run here but never read _polygonByKey, so the order of the two blocks does not matter.
    /// </summary>
    private KeysPolygon()
    {
        // The fallback builder goes in first under key 0; every lookup miss in GetPolygon indexes
        // this entry directly.
        _polygonByKey.Add(_defaultKey, GetPolygonByKey0000);
        _polygonByKey.Add(0x0131, GetPolygonByKey0131);
        _polygonByKey.Add(0x0132, GetPolygonByKey0132);
        _polygonByKey.Add(0x0231, GetPolygonByKey0231);
        _polygonByKey.Add(0x0232, GetPolygonByKey0232);
        _polygonByKey.Add(0x1013, GetPolygonByKey1013);
        _polygonByKey.Add(0x1023, GetPolygonByKey1023);
        // From here on, many keys reuse a builder registered under another key; the builder's
        // name, not the key on the left, decides which part entry is read.
        _polygonByKey.Add(0x1113, GetPolygonByKey1013);
        _polygonByKey.Add(0x1123, GetPolygonByKey1023);
        _polygonByKey.Add(0x1131, GetPolygonByKey0131);
        _polygonByKey.Add(0x1132, GetPolygonByKey0132);
        _polygonByKey.Add(0x1133, GetPolygonByKey1133);
        _polygonByKey.Add(0x1223, GetPolygonByKey1233);
        _polygonByKey.Add(0x1231, GetPolygonByKey0231);
        _polygonByKey.Add(0x1232, GetPolygonByKey0232);
        _polygonByKey.Add(0x1233, GetPolygonByKey1233);
        _polygonByKey.Add(0x1310, GetPolygonByKey1310);
        _polygonByKey.Add(0x1311, GetPolygonByKey1310);
        _polygonByKey.Add(0x1320, GetPolygonByKey1320);
        _polygonByKey.Add(0x1321, GetPolygonByKey1320);
        _polygonByKey.Add(0x1322, GetPolygonByKey1332);
        _polygonByKey.Add(0x1331, GetPolygonByKey1331);
        _polygonByKey.Add(0x1332, GetPolygonByKey1332);
        _polygonByKey.Add(0x2013, GetPolygonByKey2013);
        _polygonByKey.Add(0x2023, GetPolygonByKey2023);
        _polygonByKey.Add(0x2113, GetPolygonByKey2013);
        _polygonByKey.Add(0x2123, GetPolygonByKey2023);
        _polygonByKey.Add(0x2132, GetPolygonByKey2133);
        _polygonByKey.Add(0x2133, GetPolygonByKey2133);
        _polygonByKey.Add(0x2213, GetPolygonByKey3213);
        _polygonByKey.Add(0x2231, GetPolygonByKey2331);
        _polygonByKey.Add(0x2233, GetPolygonByKey2233);
        _polygonByKey.Add(0x2310, GetPolygonByKey2310);
        _polygonByKey.Add(0x2311, GetPolygonByKey2310);
        _polygonByKey.Add(0x2312, GetPolygonByKey3312);
        _polygonByKey.Add(0x2320, GetPolygonByKey2320);
        _polygonByKey.Add(0x2321, GetPolygonByKey2320);
        _polygonByKey.Add(0x2331, GetPolygonByKey2331);
        _polygonByKey.Add(0x2332, GetPolygonByKey2332);
        _polygonByKey.Add(0x2333, GetPolygonByKey3333);
        _polygonByKey.Add(0x3101, GetPolygonByKey3101);
        _polygonByKey.Add(0x3102, GetPolygonByKey3102);
        _polygonByKey.Add(0x3111, GetPolygonByKey3101);
        _polygonByKey.Add(0x3112, GetPolygonByKey3102);
        _polygonByKey.Add(0x3113, GetPolygonByKey3113);
        _polygonByKey.Add(0x3122, GetPolygonByKey3123);
        _polygonByKey.Add(0x3123, GetPolygonByKey3123);
        _polygonByKey.Add(0x3201, GetPolygonByKey3201);
        _polygonByKey.Add(0x3202, GetPolygonByKey3202);
        _polygonByKey.Add(0x3211, GetPolygonByKey3201);
        _polygonByKey.Add(0x3212, GetPolygonByKey3202);
        _polygonByKey.Add(0x3213, GetPolygonByKey3213);
        _polygonByKey.Add(0x3221, GetPolygonByKey3321);
        _polygonByKey.Add(0x3223, GetPolygonByKey3223);
        _polygonByKey.Add(0x3233, GetPolygonByKey3333);
        _polygonByKey.Add(0x3311, GetPolygonByKey3311);
        _polygonByKey.Add(0x3312, GetPolygonByKey3312);
        _polygonByKey.Add(0x3321, GetPolygonByKey3321);
        _polygonByKey.Add(0x3322, GetPolygonByKey3322);
        _polygonByKey.Add(0x3323, GetPolygonByKey3333);
        _polygonByKey.Add(0x3332, GetPolygonByKey3333);
        _polygonByKey.Add(0x3333, GetPolygonByKey3333);
        _polygonByKey.Add(0x0134, GetPolygonByKey0132);
        _polygonByKey.Add(0x0234, GetPolygonByKey0232);
        _polygonByKey.Add(0x0431, GetPolygonByKey0231);
        _polygonByKey.Add(0x0432, GetPolygonByKey0232);
        _polygonByKey.Add(0x0434, GetPolygonByKey0232);
        _polygonByKey.Add(0x1043, GetPolygonByKey1023);
        _polygonByKey.Add(0x1134, GetPolygonByKey0132);
        _polygonByKey.Add(0x1143, GetPolygonByKey1023);
        _polygonByKey.Add(0x1234, GetPolygonByKey0232);
        _polygonByKey.Add(0x1243, GetPolygonByKey1023);
        _polygonByKey.Add(0x1334, GetPolygonByKey1332);
        _polygonByKey.Add(0x1340, GetPolygonByKey1320);
        _polygonByKey.Add(0x1341, GetPolygonByKey1320);
        _polygonByKey.Add(0x1342, GetPolygonByKey1320);
        _polygonByKey.Add(0x1344, GetPolygonByKey1320);
        _polygonByKey.Add(0x1431, GetPolygonByKey0231);
        _polygonByKey.Add(0x1432, GetPolygonByKey0232);
        _polygonByKey.Add(0x1433, GetPolygonByKey1233);
        _polygonByKey.Add(0x1434, GetPolygonByKey0232);
        _polygonByKey.Add(0x1443, GetPolygonByKey1023);
        _polygonByKey.Add(0x2043, GetPolygonByKey2023);
        _polygonByKey.Add(0x2134, GetPolygonByKey0132);
        _polygonByKey.Add(0x2143, GetPolygonByKey2023);
        _polygonByKey.Add(0x2234, GetPolygonByKey0232);
        _polygonByKey.Add(0x2243, GetPolygonByKey2023);
        _polygonByKey.Add(0x2334, GetPolygonByKey2332);
        _polygonByKey.Add(0x2340, GetPolygonByKey2320);
        _polygonByKey.Add(0x2341, GetPolygonByKey2320);
        _polygonByKey.Add(0x2342, GetPolygonByKey2320);
        _polygonByKey.Add(0x2344, GetPolygonByKey2320);
        _polygonByKey.Add(0x2431, GetPolygonByKey0231);
        _polygonByKey.Add(0x2432, GetPolygonByKey0232);
        _polygonByKey.Add(0x2433, GetPolygonByKey2233);
        _polygonByKey.Add(0x2434, GetPolygonByKey0232);
        _polygonByKey.Add(0x2443, GetPolygonByKey2023);
        _polygonByKey.Add(0x3104, GetPolygonByKey3102);
        _polygonByKey.Add(0x3114, GetPolygonByKey3102);
        _polygonByKey.Add(0x3124, GetPolygonByKey3102);
        _polygonByKey.Add(0x3143, GetPolygonByKey3123);
        _polygonByKey.Add(0x3144, GetPolygonByKey3102);
        _polygonByKey.Add(0x3204, GetPolygonByKey3202);
        _polygonByKey.Add(0x3214, GetPolygonByKey3202);
        _polygonByKey.Add(0x3224, GetPolygonByKey3202);
        _polygonByKey.Add(0x3243, GetPolygonByKey3223);
        _polygonByKey.Add(0x3244, GetPolygonByKey3202);
        _polygonByKey.Add(0x3314, GetPolygonByKey3312);
        _polygonByKey.Add(0x3324, GetPolygonByKey3322);
        _polygonByKey.Add(0x3334, GetPolygonByKey3334);
        _polygonByKey.Add(0x3341, GetPolygonByKey3321);
        _polygonByKey.Add(0x3342, GetPolygonByKey3322);
        _polygonByKey.Add(0x3343, GetPolygonByKey3343);
        _polygonByKey.Add(0x3344, GetPolygonByKey3322);
        _polygonByKey.Add(0x3401, GetPolygonByKey3201);
        _polygonByKey.Add(0x3402, GetPolygonByKey3202);
        _polygonByKey.Add(0x3404, GetPolygonByKey3202);
        _polygonByKey.Add(0x3411, GetPolygonByKey3201);
        _polygonByKey.Add(0x3412, GetPolygonByKey3202);
        _polygonByKey.Add(0x3413, GetPolygonByKey3213);
        _polygonByKey.Add(0x3414, GetPolygonByKey3202);
        _polygonByKey.Add(0x3421, GetPolygonByKey3201);
        _polygonByKey.Add(0x3422, GetPolygonByKey3202);
        _polygonByKey.Add(0x3423, GetPolygonByKey3223);
        _polygonByKey.Add(0x3424, GetPolygonByKey3202);
        _polygonByKey.Add(0x3433, GetPolygonByKey3433);
        _polygonByKey.Add(0x3434, GetPolygonByKey3434);
        _polygonByKey.Add(0x3441, GetPolygonByKey3201);
        _polygonByKey.Add(0x3442, GetPolygonByKey3202);
        _polygonByKey.Add(0x3443, GetPolygonByKey3223);
        _polygonByKey.Add(0x3444, GetPolygonByKey3444);
        _polygonByKey.Add(0x4013, GetPolygonByKey2013);
        _polygonByKey.Add(0x4023, GetPolygonByKey2023);
        _polygonByKey.Add(0x4043, GetPolygonByKey2023);
        _polygonByKey.Add(0x4113, GetPolygonByKey2013);
        _polygonByKey.Add(0x4123, GetPolygonByKey2023);
        _polygonByKey.Add(0x4133, GetPolygonByKey2133);
        _polygonByKey.Add(0x4134, GetPolygonByKey0132);
        _polygonByKey.Add(0x4143, GetPolygonByKey2023);
        _polygonByKey.Add(0x4213, GetPolygonByKey2013);
        _polygonByKey.Add(0x4223, GetPolygonByKey2023);
        _polygonByKey.Add(0x4233, GetPolygonByKey2233);
        _polygonByKey.Add(0x4234, GetPolygonByKey0232);
        _polygonByKey.Add(0x4243, GetPolygonByKey2023);
        _polygonByKey.Add(0x4310, GetPolygonByKey2310);
        _polygonByKey.Add(0x4311, GetPolygonByKey2310);
        _polygonByKey.Add(0x4312, GetPolygonByKey2310);
        _polygonByKey.Add(0x4314, GetPolygonByKey2310);
        _polygonByKey.Add(0x4320, GetPolygonByKey2320);
        _polygonByKey.Add(0x4321, GetPolygonByKey2320);
        _polygonByKey.Add(0x4322, GetPolygonByKey2320);
        _polygonByKey.Add(0x4324, GetPolygonByKey2320);
        _polygonByKey.Add(0x4331, GetPolygonByKey2331);
        _polygonByKey.Add(0x4332, GetPolygonByKey2332);
        _polygonByKey.Add(0x4333, GetPolygonByKey4333);
        _polygonByKey.Add(0x4334, GetPolygonByKey2332);
        _polygonByKey.Add(0x4340, GetPolygonByKey2320);
        _polygonByKey.Add(0x4341, GetPolygonByKey2320);
        _polygonByKey.Add(0x4342, GetPolygonByKey2320);
        _polygonByKey.Add(0x4343, GetPolygonByKey4343);
        _polygonByKey.Add(0x4344, GetPolygonByKey4344);
        _polygonByKey.Add(0x4413, GetPolygonByKey2013);
        _polygonByKey.Add(0x4423, GetPolygonByKey2023);
        _polygonByKey.Add(0x4431, GetPolygonByKey0231);
        _polygonByKey.Add(0x4432, GetPolygonByKey0232);
        _polygonByKey.Add(0x4433, GetPolygonByKey2233);
        _polygonByKey.Add(0x4434, GetPolygonByKey4434);
        _polygonByKey.Add(0x4443, GetPolygonByKey4443);
        // Only keys named by some builder's non-Center branch need an entry here. Aliases such as
        // 0x1113 reach 0x1013 through their builder and have no entry of their own.
        _polygonPartByKey.Add(_defaultKey, GetPolygonPartByKey0000());
        _polygonPartByKey.Add(0x0131, GetPolygonPartByKey0131());
        _polygonPartByKey.Add(0x0132, GetPolygonPartByKey0132());
        _polygonPartByKey.Add(0x0231, GetPolygonPartByKey0231());
        _polygonPartByKey.Add(0x0232, GetPolygonPartByKey0232());
        _polygonPartByKey.Add(0x1013, GetPolygonPartByKey1013());
        _polygonPartByKey.Add(0x1023, GetPolygonPartByKey1023());
        _polygonPartByKey.Add(0x1133, GetPolygonPartByKey1133());
        _polygonPartByKey.Add(0x1233, GetPolygonPartByKey1233());
        _polygonPartByKey.Add(0x1310, GetPolygonPartByKey1310());
        _polygonPartByKey.Add(0x1320, GetPolygonPartByKey1320());
        _polygonPartByKey.Add(0x1331, GetPolygonPartByKey1331());
        _polygonPartByKey.Add(0x1332, GetPolygonPartByKey1332());
        _polygonPartByKey.Add(0x2013, GetPolygonPartByKey2013());
        _polygonPartByKey.Add(0x2023, GetPolygonPartByKey2023());
        _polygonPartByKey.Add(0x2133, GetPolygonPartByKey2133());
        _polygonPartByKey.Add(0x2233, GetPolygonPartByKey2233());
        _polygonPartByKey.Add(0x2310, GetPolygonPartByKey2310());
        _polygonPartByKey.Add(0x2320, GetPolygonPartByKey2320());
        _polygonPartByKey.Add(0x2331, GetPolygonPartByKey2331());
        _polygonPartByKey.Add(0x2332, GetPolygonPartByKey2332());
        _polygonPartByKey.Add(0x3101, GetPolygonPartByKey3101());
        _polygonPartByKey.Add(0x3102, GetPolygonPartByKey3102());
        _polygonPartByKey.Add(0x3113, GetPolygonPartByKey3113());
        _polygonPartByKey.Add(0x3123, GetPolygonPartByKey3123());
        _polygonPartByKey.Add(0x3201, GetPolygonPartByKey3201());
        _polygonPartByKey.Add(0x3202, GetPolygonPartByKey3202());
        _polygonPartByKey.Add(0x3213, GetPolygonPartByKey3213());
        _polygonPartByKey.Add(0x3223, GetPolygonPartByKey3223());
        _polygonPartByKey.Add(0x3311, GetPolygonPartByKey3311());
        _polygonPartByKey.Add(0x3312, GetPolygonPartByKey3312());
        _polygonPartByKey.Add(0x3321, GetPolygonPartByKey3321());
        _polygonPartByKey.Add(0x3322, GetPolygonPartByKey3322());
        _polygonPartByKey.Add(0x3333, GetPolygonPartByKey3333());
        _polygonPartByKey.Add(0x3334, GetPolygonPartByKey3334());
        _polygonPartByKey.Add(0x3343, GetPolygonPartByKey3343());
        _polygonPartByKey.Add(0x3433, GetPolygonPartByKey3433());
        _polygonPartByKey.Add(0x3434, GetPolygonPartByKey3434());
        _polygonPartByKey.Add(0x3444, GetPolygonPartByKey3444());
        _polygonPartByKey.Add(0x4333, GetPolygonPartByKey4333());
        _polygonPartByKey.Add(0x4343, GetPolygonPartByKey4343());
        _polygonPartByKey.Add(0x4344, GetPolygonPartByKey4344());
        _polygonPartByKey.Add(0x4434, GetPolygonPartByKey4434());
        _polygonPartByKey.Add(0x4443, GetPolygonPartByKey4443());
    }

    /// <summary>
    /// The constructor is private, so instances come from here; each call builds both tables anew.
    /// </summary>
    public static KeysPolygon CreateInstance()
    {
        return new KeysPolygon();
    }

    public void DestroySystem()
    {
    }

    /// <summary>
    /// Returns the full outline for keys.Center. The list comes from whichever builder ran, which
    /// popped it from ListPool, and it is not pushed back here, so the caller holds it after the
    /// call. Trace: a center key of 0x1113 maps to GetPolygonByKey1013. Its Center branch gathers
    /// six neighbor pieces plus one SegmentShortLine.Southwest segment.
    /// </summary>
    public List<Vector2> GetPolygon(KeysSmoothing keys)
    {
        List<Vector2> lst = GetPolygon(keys, DirectionSmoothingPathType.Center);
        // Runs Tool.Collection.RemoveDuplicatesWithoutSort on the assembled ring. lst is passed by
        // ref, so the call may replace it, and whatever it leaves in lst is what is returned.
        Tool.Collection.RemoveDuplicatesWithoutSort(ref lst);
        return lst;
    }

    /// <summary>
    /// True for any key with a builder, including the fallback key 0 and every alias key; false
    /// means GetPolygon would treat the key like 0.
    /// </summary>
    public bool IsSmoothingKey(short key)
    {
        return _polygonByKey.ContainsKey(key);
    }

    /// <summary>
    /// Chooses whose builder to run. Center reads keys.Center, the two North types read keys.North,
    /// the East types read keys.East, the South types read keys.South and the West types read
    /// keys.West; a key with no entry falls back to builder 0. The builder receives the original
    /// path type, so a neighbor's builder sees a non-Center type and answers with its stored piece.
    /// Center builders only pass directional types back here, so calls nest at most one level.
    /// Example: for NorthSouthWest with keys.North = 0x0232, GetPolygonByKey0232 takes its else
    /// branch and returns a pooled copy of part 0x0232's NorthSouthwestPart.
    /// </summary>
    private List<Vector2> GetPolygon(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        Polygon func = null;

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            if (!_polygonByKey.TryGetValue(keys.Center, out func)) {
                func = _polygonByKey[_defaultKey];
            }
        } else if (DirectionSmoothingPathType.NorthSouthWest == smoothingPathType
                   || DirectionSmoothingPathType.NorthSouthEast == smoothingPathType) {
            if (!_polygonByKey.TryGetValue(keys.North, out func)) {
                func = _polygonByKey[_defaultKey];
            }
        } else if (DirectionSmoothingPathType.EastNorthWest == smoothingPathType
                   || DirectionSmoothingPathType.EastSouthWest == smoothingPathType) {
            if (!_polygonByKey.TryGetValue(keys.East, out func)) {
                func = _polygonByKey[_defaultKey];
            }
        } else if (DirectionSmoothingPathType.SouthNorthEast == smoothingPathType
                   || DirectionSmoothingPathType.SouthNorthWest == smoothingPathType) {
            if (!_polygonByKey.TryGetValue(keys.South, out func)) {
                func = _polygonByKey[_defaultKey];
            }
        } else if (DirectionSmoothingPathType.WestSouthEast == smoothingPathType
                   || DirectionSmoothingPathType.WestNorthEast == smoothingPathType) {
            if (!_polygonByKey.TryGetValue(keys.West, out func)) {
                func = _polygonByKey[_defaultKey];
            }
        } else {
            // Reached only by a path type outside the nine handled above; it is logged through
            // LogUtils.Wtf.
            LogUtils.Wtf();
        }

        return func(keys, smoothingPathType);
    }

    /// <summary>
    /// Makes a new, unpooled list holding the segment's points in reverse order. It then passes
    /// that list and the offset (x, y) to Tool.Polygon.ShiftPointOn, so the source segment itself
    /// is not touched. The result is stored in a PolygonPart and lives as long as this instance.
    /// </summary>
    private List<Vector2> GetPolygon(IEnumerable<Vector2> segment, int x, int y)
    {
        List<Vector2> lst = new List<Vector2>(segment);
        lst.Reverse();
        Tool.Polygon.ShiftPointOn(lst, x, y);
        return lst;
    }

    /// <summary>
    /// Offset (0, 1). Used for the North slots of a part, which are read when this cell is the
    /// north neighbor of the cell being outlined.
    /// </summary>
    private List<Vector2> GetPolygonOnNorth(IEnumerable<Vector2> segment)
    {
        return GetPolygon(segment, 0, 1);
    }

    /// <summary>
    /// Offset (0, -1). Used for the South slots, read when this cell is the south neighbor.
    /// </summary>
    private List<Vector2> GetPolygonOnSouth(IEnumerable<Vector2> segment)
    {
        return GetPolygon(segment, 0, -1);
    }

    /// <summary>
    /// Offset (-1, 0). Used for the West slots, read when this cell is the west neighbor.
    /// </summary>
    private List<Vector2> GetPolygonOnWest(IEnumerable<Vector2> segment)
    {
        return GetPolygon(segment, -1, 0);
    }

    /// <summary>
    /// Offset (1, 0). Used for the East slots, read when this cell is the east neighbor.
    /// </summary>
    private List<Vector2> GetPolygonOnEast(IEnumerable<Vector2> segment)
    {
        return GetPolygon(segment, 1, 0);
    }

    /// <summary>
    /// Copies one slot of polygonPart, the one named by the path type, into a freshly popped pooled
    /// list. Because the stored list is not returned, callers may change or push the result freely.
    /// Center or an unknown type adds nothing, logs through LogUtils.Wtf, and returns the empty
    /// pooled list.
    /// </summary>
    private List<Vector2> GetPolygonPath(DirectionSmoothingPathType smoothingPathType, PolygonPart polygonPart)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.NorthSouthWest == smoothingPathType) {
            lst.AddRange(polygonPart.NorthSouthwestPart);
        } else if (DirectionSmoothingPathType.NorthSouthEast == smoothingPathType) {
            lst.AddRange(polygonPart.NorthSoutheastPart);
        } else if (DirectionSmoothingPathType.EastNorthWest == smoothingPathType) {
            lst.AddRange(polygonPart.EastNorthwestPart);
        } else if (DirectionSmoothingPathType.EastSouthWest == smoothingPathType) {
            lst.AddRange(polygonPart.EastSouthwestPart);
        } else if (DirectionSmoothingPathType.SouthNorthEast == smoothingPathType) {
            lst.AddRange(polygonPart.SouthNortheastPart);
        } else if (DirectionSmoothingPathType.SouthNorthWest == smoothingPathType) {
            lst.AddRange(polygonPart.SouthNorthwestPart);
        } else if (DirectionSmoothingPathType.WestSouthEast == smoothingPathType) {
            lst.AddRange(polygonPart.WestSoutheastPart);
        } else if (DirectionSmoothingPathType.WestNorthEast == smoothingPathType) {
            lst.AddRange(polygonPart.WestNortheastPart);
        } else {
            LogUtils.Wtf();
        }

        return lst;
    }

    /// <summary>
    /// Appends the piece contributed by the neighbor on the named side, then returns the temporary
    /// list to ListPool. The points are already copied into lst, and pushing the temporary keeps
    /// every Pop in GetPolygon's nested call matched by a Push.
    /// </summary>
    private void AddRange(List<Vector2> lst, KeysSmoothing keys, DirectionSmoothingPathType direction)
    {
        List<Vector2> segment = GetPolygon(keys, direction);
        lst.AddRange(segment);
        ListPool.Push(ref segment);
    }

    /// <summary>
    /// Same copy-then-push pattern, applied to a cell's own stored piece. Every builder's
    /// non-Center branch goes through here, which is how a cell answers when it is asked as a
    /// neighbor.
    /// </summary>
    private void AddRange(List<Vector2> lst, DirectionSmoothingPathType smoothingPathType, PolygonPart polygonPart)
    {
        List<Vector2> segment = GetPolygonPath(smoothingPathType, polygonPart);
        lst.AddRange(segment);
        ListPool.Push(ref segment);
    }

    /// <summary>
    /// Builder for key 0 and for every key with no entry. Its Center ring is just the eight
    /// neighbor pieces in ring order, with no corner of its own.
    /// </summary>
    private List<Vector2> GetPolygonByKey0000(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        // Each builder's Center branch appends slots in the fixed order NorthSouthWest,
        // NorthSouthEast, EastNorthWest, EastSouthWest, SouthNorthEast, SouthNorthWest,
        // WestSouthEast, WestNorthEast. Reordering these calls changes the point order of the
        // ring.
        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            // As a neighbor it returns a copy of part 0, so an unknown neighbor contributes
            // whatever a new PolygonPart holds in that slot.
            AddRange(lst, smoothingPathType, _polygonPartByKey[_defaultKey]);
        }

        return lst;
    }

    /// <summary>
    /// Sets no slot; every lookup that falls back to key 0 reads the values PolygonPart gives a new
    /// instance.
    /// </summary>
    private PolygonPart GetPolygonPartByKey0000()
    {
        return new PolygonPart();
    }

    /// <summary>
    /// Center ring: the two slots beside the southeast corner, EastSouthWest and SouthNorthEast,
    /// are replaced by the single SegmentShortLine.Southeast. That leaves six neighbor pieces plus
    /// one fixed segment in ring order. Key 0x1131 also uses this builder.
    /// </summary>
    private List<Vector2> GetPolygonByKey0131(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            // Stands in for both EastSouthWest and SouthNorthEast, so it must stay between
            // EastNorthWest and SouthNorthWest for the ring order to hold.
            lst.AddRange(SegmentShortLine.Southeast);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x0131]);
        }

        return lst;
    }

    /// <summary>
    /// Fills only the two slots where a neighbor meets this cell's southeast corner. NorthSoutheast
    /// comes from SoutheastSouthPart shifted north, and WestSoutheast from SoutheastEastPart
    /// shifted west.
    /// </summary>
    private PolygonPart GetPolygonPartByKey0131()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentShortLine.SoutheastSouthPart);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentShortLine.SoutheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// Keeps NorthSouthWest, NorthSouthEast, EastNorthWest, WestSouthEast and WestNorthEast from
    /// neighbors. EastSouthWest, SouthNorthEast and SouthNorthWest are replaced by
    /// SegmentAverageArc1.SoutheastFlip followed by SegmentAverageArc2.SouthwestFlip. Keys 0x1132,
    /// 0x0134, 0x1134, 0x2134 and 0x4134 share it.
    /// </summary>
    private List<Vector2> GetPolygonByKey0132(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            lst.AddRange(SegmentAverageArc1.SoutheastFlip);
            lst.AddRange(SegmentAverageArc2.SouthwestFlip);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x0132]);
        }

        return lst;
    }

    /// <summary>
    /// Fills NorthSouthwest and NorthSoutheast, shifted north, and WestSoutheast, shifted west, all
    /// from the Flip halves of the same two arcs used in the center ring.
    /// </summary>
    private PolygonPart GetPolygonPartByKey0132()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentAverageArc2.SouthwestSouthPartFlip);
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentAverageArc1.SoutheastSouthPartFlip);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentAverageArc1.SoutheastEastPartFlip);
        return polygonPart;
    }

    /// <summary>
    /// EastNorthWest, EastSouthWest and SouthNorthEast are replaced by SegmentAverageArc2.Northeast
    /// then SegmentAverageArc1.Southeast; the other five slots come from neighbors. Shared by
    /// 0x1231, 0x0431, 0x1431, 0x2431 and 0x4431.
    /// </summary>
    private List<Vector2> GetPolygonByKey0231(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            lst.AddRange(SegmentAverageArc2.Northeast);
            lst.AddRange(SegmentAverageArc1.Southeast);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x0231]);
        }

        return lst;
    }

    /// <summary>
    /// NorthSoutheast is shifted north; WestSoutheast and WestNortheast are shifted west.
    /// </summary>
    private PolygonPart GetPolygonPartByKey0231()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentAverageArc1.SoutheastSouthPart);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentAverageArc1.SoutheastEastPart);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentAverageArc2.NortheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// Only NorthSouthWest, NorthSouthEast, WestSouthEast and WestNorthEast come from neighbors.
    /// The east and south slots become SegmentLongArc2.Northeast, SegmentLongArc1.Southeast and
    /// SegmentLongArc2.SouthwestFlip. Many keys point here, for example 0x1232, 0x0434, 0x2234 and
    /// 0x4432.
    /// </summary>
    private List<Vector2> GetPolygonByKey0232(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            lst.AddRange(SegmentLongArc2.Northeast);
            lst.AddRange(SegmentLongArc1.Southeast);
            lst.AddRange(SegmentLongArc2.SouthwestFlip);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x0232]);
        }

        return lst;
    }

    /// <summary>
    /// Fills the two North and the two West slots, so this cell contributes long-arc pieces when it
    /// lies north or west of the outlined cell. Its East and South slots stay as a new PolygonPart
    /// has them.
    /// </summary>
    private PolygonPart GetPolygonPartByKey0232()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentLongArc2.SouthwestSouthPartFlip);
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentLongArc1.SoutheastSouthPart);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentLongArc1.SoutheastEastPart);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentLongArc2.NortheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// SouthNorthWest and WestSouthEast, beside the southwest corner, give way to
    /// SegmentShortLine.Southwest; the other six slots come from neighbors. Key 0x1113 shares it.
    /// </summary>
    private List<Vector2> GetPolygonByKey1013(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            lst.AddRange(SegmentShortLine.Southwest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x1013]);
        }

        return lst;
    }

    /// <summary>
    /// NorthSouthwest is shifted north and EastSouthwest is shifted east; both come from
    /// SegmentShortLine's southwest pieces.
    /// </summary>
    private PolygonPart GetPolygonPartByKey1013()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentShortLine.SouthwestSouthPart);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentShortLine.SouthwestWestPart);
        return polygonPart;
    }

    /// <summary>
    /// SegmentAverageArc2.Southeast and SegmentAverageArc1.Southwest replace SouthNorthEast,
    /// SouthNorthWest and WestSouthEast. Shared by 0x1123, 0x1043, 0x1143, 0x1243 and 0x1443.
    /// </summary>
    private List<Vector2> GetPolygonByKey1023(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            lst.AddRange(SegmentAverageArc2.Southeast);
            lst.AddRange(SegmentAverageArc1.Southwest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x1023]);
        }

        return lst;
    }

    /// <summary>
    /// NorthSouthwest and NorthSoutheast are shifted north; EastSouthwest is shifted east.
    /// </summary>
    private PolygonPart GetPolygonPartByKey1023()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentAverageArc1.SouthwestSouthPart);
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentAverageArc2.SoutheastSouthPart);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentAverageArc1.SouthwestWestPart);
        return polygonPart;
    }

    /// <summary>
    /// Neighbors supply NorthSouthWest, NorthSouthEast, EastNorthWest and WestNorthEast. In place
    /// of EastSouthWest, SouthNorthEast, SouthNorthWest and WestSouthEast, the ring uses
    /// SegmentSemiShortArc.Southeast then SegmentSemiShortArc.SouthwestFlip.
    /// </summary>
    private List<Vector2> GetPolygonByKey1133(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            lst.AddRange(SegmentSemiShortArc.Southeast);
            lst.AddRange(SegmentSemiShortArc.SouthwestFlip);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x1133]);
        }

        return lst;
    }

    /// <summary>
    /// Four slots, all from SegmentSemiShortArc: NorthSouthwest and NorthSoutheast shifted north,
    /// EastSouthwest shifted east, and WestSoutheast shifted west.
    /// </summary>
    private PolygonPart GetPolygonPartByKey1133()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentSemiShortArc.SouthwestSouthPartFlip);
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentSemiShortArc.SoutheastSouthPart);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentSemiShortArc.SouthwestWestPartFlip);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentSemiShortArc.SoutheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// Only NorthSouthWest, NorthSouthEast and WestNorthEast come from neighbors.
    /// SegmentSemiAverageArc2.Northeast, SegmentSemiAverageArc1.Southeast and
    /// SegmentSemiShortArc.SouthwestFlip fill the rest. Also used for 0x1223 and 0x1433.
    /// </summary>
    private List<Vector2> GetPolygonByKey1233(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            lst.AddRange(SegmentSemiAverageArc2.Northeast);
            lst.AddRange(SegmentSemiAverageArc1.Southeast);
            lst.AddRange(SegmentSemiShortArc.SouthwestFlip);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x1233]);
        }

        return lst;
    }

    /// <summary>
    /// Fills five slots, every one except EastNorthwest, SouthNortheast and SouthNorthwest. As in
    /// the center ring, the southwest pieces use SegmentSemiShortArc and the others the
    /// semi-average arcs.
    /// </summary>
    private PolygonPart GetPolygonPartByKey1233()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentSemiShortArc.SouthwestSouthPartFlip);
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentSemiAverageArc1.SoutheastSouthPart);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentSemiShortArc.SouthwestWestPartFlip);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentSemiAverageArc1.SoutheastEastPart);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentSemiAverageArc2.NortheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// SegmentShortLine.Northeast stands in for NorthSouthEast and EastNorthWest, the two slots
    /// beside the northeast corner. Also used for 0x1311.
    /// </summary>
    private List<Vector2> GetPolygonByKey1310(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            lst.AddRange(SegmentShortLine.Northeast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x1310]);
        }

        return lst;
    }

    /// <summary>
    /// SouthNortheast is shifted south by (0, -1), and WestNortheast is shifted west.
    /// </summary>
    private PolygonPart GetPolygonPartByKey1310()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentShortLine.NortheastNorthPart);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentShortLine.NortheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// SegmentAverageArc1.NortheastFlip then SegmentAverageArc2.SoutheastFlip replace
    /// NorthSouthEast, EastNorthWest and EastSouthWest. Shared by 0x1321, 0x1340, 0x1341, 0x1342
    /// and 0x1344.
    /// </summary>
    private List<Vector2> GetPolygonByKey1320(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            lst.AddRange(SegmentAverageArc1.NortheastFlip);
            lst.AddRange(SegmentAverageArc2.SoutheastFlip);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x1320]);
        }

        return lst;
    }

    /// <summary>
    /// SouthNortheast is shifted south; WestSoutheast and WestNortheast are shifted west. All three
    /// come from Flip halves, as in the center ring.
    /// </summary>
    private PolygonPart GetPolygonPartByKey1320()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentAverageArc1.NortheastNorthPartFlip);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentAverageArc2.SoutheastEastPartFlip);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentAverageArc1.NortheastEastPartFlip);
        return polygonPart;
    }

    /// <summary>
    /// NorthSouthEast, EastNorthWest, EastSouthWest and SouthNorthEast give way to
    /// SegmentSemiShortArc.Northeast and SegmentSemiShortArc.SoutheastFlip. NorthSouthWest,
    /// SouthNorthWest, WestSouthEast and WestNorthEast still come from neighbors.
    /// </summary>
    private List<Vector2> GetPolygonByKey1331(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            lst.AddRange(SegmentSemiShortArc.Northeast);
            lst.AddRange(SegmentSemiShortArc.SoutheastFlip);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x1331]);
        }

        return lst;
    }

    /// <summary>
    /// NorthSoutheast is shifted north, SouthNortheast south, and WestSoutheast and WestNortheast
    /// west.
    /// </summary>
    private PolygonPart GetPolygonPartByKey1331()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentSemiShortArc.SoutheastSouthPartFlip);
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentSemiShortArc.NortheastNorthPart);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentSemiShortArc.SoutheastEastPartFlip);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentSemiShortArc.NortheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// Neighbors supply only NorthSouthWest, WestSouthEast and WestNorthEast. The fixed run is
    /// SegmentSemiShortArc.Northeast, SegmentSemiAverageArc1.SoutheastFlip and
    /// SegmentSemiAverageArc2.SouthwestFlip. Keys 0x1322 and 0x1334 share it.
    /// </summary>
    private List<Vector2> GetPolygonByKey1332(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            lst.AddRange(SegmentSemiShortArc.Northeast);
            lst.AddRange(SegmentSemiAverageArc1.SoutheastFlip);
            lst.AddRange(SegmentSemiAverageArc2.SouthwestFlip);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x1332]);
        }

        return lst;
    }

    /// <summary>
    /// Fills five slots. The northeast pieces come from SegmentSemiShortArc and the southeast and
    /// southwest pieces from the semi-average arcs, matching the center ring.
    /// </summary>
    private PolygonPart GetPolygonPartByKey1332()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentSemiAverageArc2.SouthwestSouthPartFlip);
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentSemiAverageArc1.SoutheastSouthPartFlip);
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentSemiShortArc.NortheastNorthPart);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentSemiAverageArc1.SoutheastEastPartFlip);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentSemiShortArc.NortheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// The ring ends with SegmentAverageArc1.SouthwestFlip and SegmentAverageArc2.NorthwestFlip in
    /// place of SouthNorthWest, WestSouthEast and WestNorthEast, so its last points come from fixed
    /// segments. Shared by 0x2113, 0x4013, 0x4113, 0x4213 and 0x4413.
    /// </summary>
    private List<Vector2> GetPolygonByKey2013(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            lst.AddRange(SegmentAverageArc1.SouthwestFlip);
            lst.AddRange(SegmentAverageArc2.NorthwestFlip);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x2013]);
        }

        return lst;
    }

    /// <summary>
    /// NorthSouthwest is shifted north; EastNorthwest and EastSouthwest are shifted east.
    /// </summary>
    private PolygonPart GetPolygonPartByKey2013()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentAverageArc1.SouthwestSouthPartFlip);
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentAverageArc2.NorthwestWestPartFlip);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentAverageArc1.SouthwestWestPartFlip);
        return polygonPart;
    }

    /// <summary>
    /// Neighbors fill the four north and east slots. SegmentLongArc2.Southeast,
    /// SegmentLongArc1.Southwest and SegmentLongArc2.NorthwestFlip fill the south and west ones.
    /// Many keys point here, for example 0x2123, 0x4043 and 0x4423.
    /// </summary>
    private List<Vector2> GetPolygonByKey2023(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            lst.AddRange(SegmentLongArc2.Southeast);
            lst.AddRange(SegmentLongArc1.Southwest);
            lst.AddRange(SegmentLongArc2.NorthwestFlip);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x2023]);
        }

        return lst;
    }

    /// <summary>
    /// NorthSouthwest and NorthSoutheast are shifted north; EastNorthwest and EastSouthwest are
    /// shifted east.
    /// </summary>
    private PolygonPart GetPolygonPartByKey2023()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentLongArc1.SouthwestSouthPart);
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentLongArc2.SoutheastSouthPart);
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentLongArc2.NorthwestWestPartFlip);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentLongArc1.SouthwestWestPart);
        return polygonPart;
    }

    /// <summary>
    /// Keeps NorthSouthWest, NorthSouthEast and EastNorthWest from neighbors.
    /// SegmentSemiShortArc.Southeast, SegmentSemiAverageArc1.SouthwestFlip and
    /// SegmentSemiAverageArc2.NorthwestFlip finish the ring. Shared by 0x2132 and 0x4133.
    /// </summary>
    private List<Vector2> GetPolygonByKey2133(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            lst.AddRange(SegmentSemiShortArc.Southeast);
            lst.AddRange(SegmentSemiAverageArc1.SouthwestFlip);
            lst.AddRange(SegmentSemiAverageArc2.NorthwestFlip);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x2133]);
        }

        return lst;
    }

    /// <summary>
    /// Five slots: both North, both East, and WestSoutheast. The southeast pieces come from
    /// SegmentSemiShortArc and the rest from semi-average arcs.
    /// </summary>
    private PolygonPart GetPolygonPartByKey2133()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentSemiAverageArc1.SouthwestSouthPartFlip);
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentSemiShortArc.SoutheastSouthPart);
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentSemiAverageArc2.NorthwestWestPartFlip);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentSemiAverageArc1.SouthwestWestPartFlip);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentSemiShortArc.SoutheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// Only the two North slots come from a neighbor; four fixed semi-average segments cover the
    /// east, south and west sides. Shared by 0x2433, 0x4233 and 0x4433.
    /// </summary>
    private List<Vector2> GetPolygonByKey2233(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            lst.AddRange(SegmentSemiAverageArc2.Northeast);
            lst.AddRange(SegmentSemiAverageArc1.Southeast);
            lst.AddRange(SegmentSemiAverageArc1.SouthwestFlip);
            lst.AddRange(SegmentSemiAverageArc2.NorthwestFlip);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x2233]);
        }

        return lst;
    }

    /// <summary>
    /// Fills six slots, every one except the two South slots.
    /// </summary>
    private PolygonPart GetPolygonPartByKey2233()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentSemiAverageArc1.SouthwestSouthPartFlip);
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentSemiAverageArc1.SoutheastSouthPart);
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentSemiAverageArc2.NorthwestWestPartFlip);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentSemiAverageArc1.SouthwestWestPartFlip);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentSemiAverageArc1.SoutheastEastPart);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentSemiAverageArc2.NortheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// The ring starts with SegmentAverageArc2.Northwest and SegmentAverageArc1.Northeast in place
    /// of NorthSouthWest, NorthSouthEast and EastNorthWest, then takes the other five slots from
    /// neighbors. Shared by 0x2311, 0x4310, 0x4311, 0x4312 and 0x4314.
    /// </summary>
    private List<Vector2> GetPolygonByKey2310(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentAverageArc2.Northwest);
            lst.AddRange(SegmentAverageArc1.Northeast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x2310]);
        }

        return lst;
    }

    /// <summary>
    /// SouthNortheast and SouthNorthwest are shifted south; WestNortheast is shifted west.
    /// </summary>
    private PolygonPart GetPolygonPartByKey2310()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentAverageArc1.NortheastNorthPart);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentAverageArc2.NorthwestNorthPart);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentAverageArc1.NortheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// SegmentLongArc2.Northwest, SegmentLongArc1.Northeast and SegmentLongArc2.SoutheastFlip cover
    /// the north and east slots. Neighbors supply SouthNorthEast, SouthNorthWest, WestSouthEast and
    /// WestNorthEast. Widely aliased, for example 0x2321, 0x2344, 0x4320 and 0x4342.
    /// </summary>
    private List<Vector2> GetPolygonByKey2320(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentLongArc2.Northwest);
            lst.AddRange(SegmentLongArc1.Northeast);
            lst.AddRange(SegmentLongArc2.SoutheastFlip);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x2320]);
        }

        return lst;
    }

    /// <summary>
    /// Fills both South slots, shifted south, and both West slots, shifted west.
    /// </summary>
    private PolygonPart GetPolygonPartByKey2320()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentLongArc1.NortheastNorthPart);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentLongArc2.NorthwestNorthPart);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentLongArc2.SoutheastEastPartFlip);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentLongArc1.NortheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// Neighbors supply only SouthNorthWest, WestSouthEast and WestNorthEast. Three fixed segments
    /// cover the north, east and southeast slots. Shared by 0x2231 and 0x4331.
    /// </summary>
    private List<Vector2> GetPolygonByKey2331(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentSemiAverageArc2.Northwest);
            lst.AddRange(SegmentSemiAverageArc1.Northeast);
            lst.AddRange(SegmentSemiShortArc.SoutheastFlip);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x2331]);
        }

        return lst;
    }

    /// <summary>
    /// Fills NorthSoutheast, both South slots and both West slots. The southeast pieces come from
    /// SegmentSemiShortArc, matching the center ring.
    /// </summary>
    private PolygonPart GetPolygonPartByKey2331()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentSemiShortArc.SoutheastSouthPartFlip);
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentSemiAverageArc1.NortheastNorthPart);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentSemiAverageArc2.NorthwestNorthPart);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentSemiShortArc.SoutheastEastPartFlip);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentSemiAverageArc1.NortheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// Four fixed segments (SegmentSemiAverageArc2.Northwest, SegmentSemiAverageArc1.Northeast,
    /// SegmentSemiAverageArc1.SoutheastFlip, SegmentSemiAverageArc2.SouthwestFlip) cover the first
    /// six slots. Only WestSouthEast and WestNorthEast come from the west neighbor. Shared by
    /// 0x2334, 0x4332 and 0x4334.
    /// </summary>
    private List<Vector2> GetPolygonByKey2332(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentSemiAverageArc2.Northwest);
            lst.AddRange(SegmentSemiAverageArc1.Northeast);
            lst.AddRange(SegmentSemiAverageArc1.SoutheastFlip);
            lst.AddRange(SegmentSemiAverageArc2.SouthwestFlip);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x2332]);
        }

        return lst;
    }

    /// <summary>
    /// Fills six slots, every one except the two East slots.
    /// </summary>
    private PolygonPart GetPolygonPartByKey2332()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentSemiAverageArc2.SouthwestSouthPartFlip);
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentSemiAverageArc1.SoutheastSouthPartFlip);
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentSemiAverageArc1.NortheastNorthPart);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentSemiAverageArc2.NorthwestNorthPart);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentSemiAverageArc1.SoutheastEastPartFlip);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentSemiAverageArc1.NortheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// The ring opens with SegmentShortLine.Northwest, then runs the six slots from NorthSouthEast
    /// to WestSouthEast. Because the ring closes on itself, this first segment stands in for both
    /// NorthSouthWest and the final WestNorthEast. Also used for 0x3111.
    /// </summary>
    private List<Vector2> GetPolygonByKey3101(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentShortLine.Northwest);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x3101]);
        }

        return lst;
    }

    /// <summary>
    /// EastNorthwest is shifted east by (1, 0), and SouthNorthwest is shifted south.
    /// </summary>
    private PolygonPart GetPolygonPartByKey3101()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentShortLine.NorthwestWestPart);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentShortLine.NorthwestNorthPart);
        return polygonPart;
    }

    /// <summary>
    /// SegmentAverageArc1.Northwest opens the ring and SegmentAverageArc2.Southwest closes it,
    /// replacing NorthSouthWest, WestSouthEast and WestNorthEast; the middle five slots come from
    /// neighbors. Shared by 0x3112, 0x3104, 0x3114, 0x3124 and 0x3144.
    /// </summary>
    private List<Vector2> GetPolygonByKey3102(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentAverageArc1.Northwest);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            lst.AddRange(SegmentAverageArc2.Southwest);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x3102]);
        }

        return lst;
    }

    /// <summary>
    /// Fills both East slots, shifted east, and SouthNorthwest, shifted south.
    /// </summary>
    private PolygonPart GetPolygonPartByKey3102()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentAverageArc1.NorthwestWestPart);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentAverageArc2.SouthwestWestPart);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentAverageArc1.NorthwestNorthPart);
        return polygonPart;
    }

    /// <summary>
    /// SegmentSemiShortArc.NorthwestFlip first and SegmentSemiShortArc.Southwest last replace
    /// NorthSouthWest, SouthNorthWest, WestSouthEast and WestNorthEast. NorthSouthEast through
    /// SouthNorthEast come from neighbors.
    /// </summary>
    private List<Vector2> GetPolygonByKey3113(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentSemiShortArc.NorthwestFlip);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            lst.AddRange(SegmentSemiShortArc.Southwest);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x3113]);
        }

        return lst;
    }

    /// <summary>
    /// Fills NorthSouthwest, both East slots and SouthNorthwest, all from SegmentSemiShortArc.
    /// </summary>
    private PolygonPart GetPolygonPartByKey3113()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentSemiShortArc.SouthwestSouthPart);
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentSemiShortArc.NorthwestWestPartFlip);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentSemiShortArc.SouthwestWestPart);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentSemiShortArc.NorthwestNorthPartFlip);
        return polygonPart;
    }

    /// <summary>
    /// Neighbors supply only NorthSouthEast, EastNorthWest and EastSouthWest. A semi-short
    /// northwest piece opens the ring and two semi-average pieces close it. Shared by 0x3122 and
    /// 0x3143.
    /// </summary>
    private List<Vector2> GetPolygonByKey3123(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentSemiShortArc.NorthwestFlip);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            lst.AddRange(SegmentSemiAverageArc2.Southeast);
            lst.AddRange(SegmentSemiAverageArc1.Southwest);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x3123]);
        }

        return lst;
    }

    /// <summary>
    /// Fills five slots, every one except SouthNortheast and the two West slots.
    /// </summary>
    private PolygonPart GetPolygonPartByKey3123()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentSemiAverageArc1.SouthwestSouthPart);
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentSemiAverageArc2.SoutheastSouthPart);
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentSemiShortArc.NorthwestWestPartFlip);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentSemiAverageArc1.SouthwestWestPart);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentSemiShortArc.NorthwestNorthPartFlip);
        return polygonPart;
    }

    /// <summary>
    /// SegmentAverageArc1.NorthwestFlip and SegmentAverageArc2.NortheastFlip open the ring,
    /// replacing WestNorthEast, NorthSouthWest and NorthSouthEast. Shared by 0x3211, 0x3401,
    /// 0x3411, 0x3421 and 0x3441.
    /// </summary>
    private List<Vector2> GetPolygonByKey3201(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentAverageArc1.NorthwestFlip);
            lst.AddRange(SegmentAverageArc2.NortheastFlip);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x3201]);
        }

        return lst;
    }

    /// <summary>
    /// EastNorthwest is shifted east; both South slots are shifted south.
    /// </summary>
    private PolygonPart GetPolygonPartByKey3201()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentAverageArc1.NorthwestWestPartFlip);
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentAverageArc2.NortheastNorthPartFlip);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentAverageArc1.NorthwestNorthPartFlip);
        return polygonPart;
    }

    /// <summary>
    /// Neighbors give only EastNorthWest through SouthNorthWest. Long-arc pieces cover the north
    /// side and close the ring on the southwest. Many keys point here, for example 0x3212, 0x3244,
    /// 0x3404 and 0x3442.
    /// </summary>
    private List<Vector2> GetPolygonByKey3202(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentLongArc1.Northwest);
            lst.AddRange(SegmentLongArc2.NortheastFlip);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            lst.AddRange(SegmentLongArc2.Southwest);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x3202]);
        }

        return lst;
    }

    /// <summary>
    /// Fills both East slots and both South slots.
    /// </summary>
    private PolygonPart GetPolygonPartByKey3202()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentLongArc1.NorthwestWestPart);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentLongArc2.SouthwestWestPart);
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentLongArc2.NortheastNorthPartFlip);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentLongArc1.NorthwestNorthPart);
        return polygonPart;
    }

    /// <summary>
    /// Neighbors give EastNorthWest, EastSouthWest and SouthNorthEast; semi-average pieces open the
    /// ring and SegmentSemiShortArc.Southwest closes it. Shared by 0x2213 and 0x3413.
    /// </summary>
    private List<Vector2> GetPolygonByKey3213(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentSemiAverageArc1.NorthwestFlip);
            lst.AddRange(SegmentSemiAverageArc2.NortheastFlip);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            lst.AddRange(SegmentSemiShortArc.Southwest);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x3213]);
        }

        return lst;
    }

    /// <summary>
    /// Fills five slots: NorthSouthwest, both East slots and both South slots.
    /// </summary>
    private PolygonPart GetPolygonPartByKey3213()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentSemiShortArc.SouthwestSouthPart);
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentSemiAverageArc1.NorthwestWestPartFlip);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentSemiShortArc.SouthwestWestPart);
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentSemiAverageArc2.NortheastNorthPartFlip);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentSemiAverageArc1.NorthwestNorthPartFlip);
        return polygonPart;
    }

    /// <summary>
    /// Only the east neighbor contributes, through EastNorthWest and EastSouthWest; four
    /// semi-average segments cover the rest. Shared by 0x3243, 0x3423 and 0x3443.
    /// </summary>
    private List<Vector2> GetPolygonByKey3223(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentSemiAverageArc1.NorthwestFlip);
            lst.AddRange(SegmentSemiAverageArc2.NortheastFlip);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            lst.AddRange(SegmentSemiAverageArc2.Southeast);
            lst.AddRange(SegmentSemiAverageArc1.Southwest);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x3223]);
        }

        return lst;
    }

    /// <summary>
    /// Fills six slots, every one except the two West slots.
    /// </summary>
    private PolygonPart GetPolygonPartByKey3223()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentSemiAverageArc1.SouthwestSouthPart);
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentSemiAverageArc2.SoutheastSouthPart);
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentSemiAverageArc1.NorthwestWestPartFlip);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentSemiAverageArc1.SouthwestWestPart);
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentSemiAverageArc2.NortheastNorthPartFlip);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentSemiAverageArc1.NorthwestNorthPartFlip);
        return polygonPart;
    }

    /// <summary>
    /// SegmentSemiShortArc.Northwest and SegmentSemiShortArc.NortheastFlip open the ring. Neighbors
    /// supply EastSouthWest, SouthNorthEast, SouthNorthWest and WestSouthEast.
    /// </summary>
    private List<Vector2> GetPolygonByKey3311(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentSemiShortArc.Northwest);
            lst.AddRange(SegmentSemiShortArc.NortheastFlip);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x3311]);
        }

        return lst;
    }

    /// <summary>
    /// Fills EastNorthwest, both South slots and WestNortheast, all from SegmentSemiShortArc.
    /// </summary>
    private PolygonPart GetPolygonPartByKey3311()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentSemiShortArc.NorthwestWestPart);
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentSemiShortArc.NortheastNorthPartFlip);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentSemiShortArc.NorthwestNorthPart);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentSemiShortArc.NortheastEastPartFlip);
        return polygonPart;
    }

    /// <summary>
    /// Neighbors supply EastSouthWest, SouthNorthEast and SouthNorthWest. The ring opens with two
    /// north-side pieces and closes with SegmentSemiAverageArc2.Southwest. Shared by 0x2312 and
    /// 0x3314.
    /// </summary>
    private List<Vector2> GetPolygonByKey3312(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentSemiAverageArc1.Northwest);
            lst.AddRange(SegmentSemiShortArc.NortheastFlip);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            lst.AddRange(SegmentSemiAverageArc2.Southwest);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x3312]);
        }

        return lst;
    }

    /// <summary>
    /// Fills five slots: both East slots, both South slots and WestNortheast.
    /// </summary>
    private PolygonPart GetPolygonPartByKey3312()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentSemiAverageArc1.NorthwestWestPart);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentSemiAverageArc2.SouthwestWestPart);
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentSemiShortArc.NortheastNorthPartFlip);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentSemiAverageArc1.NorthwestNorthPart);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentSemiShortArc.NortheastEastPartFlip);
        return polygonPart;
    }

    /// <summary>
    /// Neighbors supply SouthNorthEast, SouthNorthWest and WestSouthEast; three fixed pieces cover
    /// the northwest, northeast and southeast. Shared by 0x3221 and 0x3341.
    /// </summary>
    private List<Vector2> GetPolygonByKey3321(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentSemiShortArc.Northwest);
            lst.AddRange(SegmentSemiAverageArc1.NortheastFlip);
            lst.AddRange(SegmentSemiAverageArc2.SoutheastFlip);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x3321]);
        }

        return lst;
    }

    /// <summary>
    /// Fills EastNorthwest, both South slots and both West slots.
    /// </summary>
    private PolygonPart GetPolygonPartByKey3321()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentSemiShortArc.NorthwestWestPart);
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentSemiAverageArc1.NortheastNorthPartFlip);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentSemiShortArc.NorthwestNorthPart);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentSemiAverageArc2.SoutheastEastPartFlip);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentSemiAverageArc1.NortheastEastPartFlip);
        return polygonPart;
    }

    /// <summary>
    /// Only the south neighbor contributes, through SouthNorthEast and SouthNorthWest. Shared by
    /// 0x3324, 0x3342 and 0x3344.
    /// </summary>
    private List<Vector2> GetPolygonByKey3322(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentSemiAverageArc1.Northwest);
            lst.AddRange(SegmentSemiAverageArc1.NortheastFlip);
            lst.AddRange(SegmentSemiAverageArc2.SoutheastFlip);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            lst.AddRange(SegmentSemiAverageArc2.Southwest);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x3322]);
        }

        return lst;
    }

    /// <summary>
    /// Fills six slots, every one except the two North slots.
    /// </summary>
    private PolygonPart GetPolygonPartByKey3322()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentSemiAverageArc1.NorthwestWestPart);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentSemiAverageArc2.SouthwestWestPart);
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentSemiAverageArc1.NortheastNorthPartFlip);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentSemiAverageArc1.NorthwestNorthPart);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentSemiAverageArc2.SoutheastEastPartFlip);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentSemiAverageArc1.NortheastEastPartFlip);
        return polygonPart;
    }

    /// <summary>
    /// No neighbor lookups at all: the ring is the four SegmentShortArc corners in the order
    /// northwest, northeast, southeast, southwest. Neighbor keys therefore do not change this ring.
    /// Also used for 0x2333, 0x3233, 0x3323 and 0x3332.
    /// </summary>
    private List<Vector2> GetPolygonByKey3333(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentShortArc.Northwest);
            lst.AddRange(SegmentShortArc.Northeast);
            lst.AddRange(SegmentShortArc.Southeast);
            lst.AddRange(SegmentShortArc.Southwest);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x3333]);
        }

        return lst;
    }

    /// <summary>
    /// Fills all eight slots from SegmentShortArc, so this cell contributes a piece on whichever
    /// side it neighbors.
    /// </summary>
    private PolygonPart GetPolygonPartByKey3333()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentShortArc.SouthwestSouthPart);
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentShortArc.SoutheastSouthPart);
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentShortArc.NorthwestWestPart);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentShortArc.SouthwestWestPart);
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentShortArc.NortheastNorthPart);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentShortArc.NorthwestNorthPart);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentShortArc.SoutheastEastPart);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentShortArc.NortheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// SegmentShortArc northwest, northeast and southeast corners, then SouthNorthWest and
    /// WestSouthEast from neighbors.
    /// </summary>
    private List<Vector2> GetPolygonByKey3334(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentShortArc.Northwest);
            lst.AddRange(SegmentShortArc.Northeast);
            lst.AddRange(SegmentShortArc.Southeast);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x3334]);
        }

        return lst;
    }

    /// <summary>
    /// Fills six slots, every one except NorthSouthwest and EastSouthwest.
    /// </summary>
    private PolygonPart GetPolygonPartByKey3334()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentShortArc.SoutheastSouthPart);
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentShortArc.NorthwestWestPart);
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentShortArc.NortheastNorthPart);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentShortArc.NorthwestNorthPart);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentShortArc.SoutheastEastPart);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentShortArc.NortheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// Fixed northwest, northeast and southwest corners; only EastSouthWest and SouthNorthEast come
    /// from neighbors.
    /// </summary>
    private List<Vector2> GetPolygonByKey3343(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentShortArc.Northwest);
            lst.AddRange(SegmentShortArc.Northeast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            lst.AddRange(SegmentShortArc.Southwest);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x3343]);
        }

        return lst;
    }

    /// <summary>
    /// Fills six slots, every one except NorthSoutheast and WestSoutheast.
    /// </summary>
    private PolygonPart GetPolygonPartByKey3343()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentShortArc.SouthwestSouthPart);
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentShortArc.NorthwestWestPart);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentShortArc.SouthwestWestPart);
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentShortArc.NortheastNorthPart);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentShortArc.NorthwestNorthPart);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentShortArc.NortheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// Fixed northwest, southeast and southwest corners; only NorthSouthEast and EastNorthWest come
    /// from neighbors.
    /// </summary>
    private List<Vector2> GetPolygonByKey3433(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentShortArc.Northwest);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            lst.AddRange(SegmentShortArc.Southeast);
            lst.AddRange(SegmentShortArc.Southwest);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x3433]);
        }

        return lst;
    }

    /// <summary>
    /// Fills six slots, every one except SouthNortheast and WestNortheast.
    /// </summary>
    private PolygonPart GetPolygonPartByKey3433()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentShortArc.SouthwestSouthPart);
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentShortArc.SoutheastSouthPart);
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentShortArc.NorthwestWestPart);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentShortArc.SouthwestWestPart);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentShortArc.NorthwestNorthPart);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentShortArc.SoutheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// Fixed northwest and southeast corners; neighbors supply NorthSouthEast, EastNorthWest,
    /// SouthNorthWest and WestSouthEast.
    /// </summary>
    private List<Vector2> GetPolygonByKey3434(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentShortArc.Northwest);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            lst.AddRange(SegmentShortArc.Southeast);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x3434]);
        }

        return lst;
    }

    /// <summary>
    /// Fills NorthSoutheast, EastNorthwest, SouthNorthwest and WestSoutheast.
    /// </summary>
    private PolygonPart GetPolygonPartByKey3434()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentShortArc.SoutheastSouthPart);
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentShortArc.NorthwestWestPart);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentShortArc.NorthwestNorthPart);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentShortArc.SoutheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// Only the northwest corner is fixed; it opens the ring and replaces both NorthSouthWest and
    /// the closing WestNorthEast.
    /// </summary>
    private List<Vector2> GetPolygonByKey3444(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            lst.AddRange(SegmentShortArc.Northwest);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x3444]);
        }

        return lst;
    }

    /// <summary>
    /// Fills EastNorthwest and SouthNorthwest.
    /// </summary>
    private PolygonPart GetPolygonPartByKey3444()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.EastNorthwestPart = GetPolygonOnEast(SegmentShortArc.NorthwestWestPart);
        polygonPart.SouthNorthwestPart = GetPolygonOnSouth(SegmentShortArc.NorthwestNorthPart);
        return polygonPart;
    }

    /// <summary>
    /// Fixed northeast, southeast and southwest corners; only NorthSouthWest and WestNorthEast come
    /// from neighbors.
    /// </summary>
    private List<Vector2> GetPolygonByKey4333(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            lst.AddRange(SegmentShortArc.Northeast);
            lst.AddRange(SegmentShortArc.Southeast);
            lst.AddRange(SegmentShortArc.Southwest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x4333]);
        }

        return lst;
    }

    /// <summary>
    /// Fills six slots, every one except EastNorthwest and SouthNorthwest.
    /// </summary>
    private PolygonPart GetPolygonPartByKey4333()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentShortArc.SouthwestSouthPart);
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentShortArc.SoutheastSouthPart);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentShortArc.SouthwestWestPart);
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentShortArc.NortheastNorthPart);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentShortArc.SoutheastEastPart);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentShortArc.NortheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// Fixed northeast and southwest corners; neighbors supply NorthSouthWest, EastSouthWest,
    /// SouthNorthEast and WestNorthEast.
    /// </summary>
    private List<Vector2> GetPolygonByKey4343(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            lst.AddRange(SegmentShortArc.Northeast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            lst.AddRange(SegmentShortArc.Southwest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x4343]);
        }

        return lst;
    }

    /// <summary>
    /// Fills NorthSouthwest, EastSouthwest, SouthNortheast and WestNortheast.
    /// </summary>
    private PolygonPart GetPolygonPartByKey4343()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentShortArc.SouthwestSouthPart);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentShortArc.SouthwestWestPart);
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentShortArc.NortheastNorthPart);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentShortArc.NortheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// Only the northeast corner is fixed, standing in for NorthSouthEast and EastNorthWest.
    /// </summary>
    private List<Vector2> GetPolygonByKey4344(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            lst.AddRange(SegmentShortArc.Northeast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x4344]);
        }

        return lst;
    }

    /// <summary>
    /// Fills SouthNortheast and WestNortheast.
    /// </summary>
    private PolygonPart GetPolygonPartByKey4344()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.SouthNortheastPart = GetPolygonOnSouth(SegmentShortArc.NortheastNorthPart);
        polygonPart.WestNortheastPart = GetPolygonOnWest(SegmentShortArc.NortheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// Only the southeast corner is fixed, standing in for EastSouthWest and SouthNorthEast.
    /// </summary>
    private List<Vector2> GetPolygonByKey4434(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            lst.AddRange(SegmentShortArc.Southeast);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x4434]);
        }

        return lst;
    }

    /// <summary>
    /// Fills NorthSoutheast and WestSoutheast.
    /// </summary>
    private PolygonPart GetPolygonPartByKey4434()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSoutheastPart = GetPolygonOnNorth(SegmentShortArc.SoutheastSouthPart);
        polygonPart.WestSoutheastPart = GetPolygonOnWest(SegmentShortArc.SoutheastEastPart);
        return polygonPart;
    }

    /// <summary>
    /// Only the southwest corner is fixed, standing in for SouthNorthWest and WestSouthEast.
    /// </summary>
    private List<Vector2> GetPolygonByKey4443(KeysSmoothing keys, DirectionSmoothingPathType smoothingPathType)
    {
        List<Vector2> lst = ListPool.Pop<Vector2>(104);

        if (DirectionSmoothingPathType.Center == smoothingPathType) {
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.NorthSouthEast);
            AddRange(lst, keys, DirectionSmoothingPathType.EastNorthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.EastSouthWest);
            AddRange(lst, keys, DirectionSmoothingPathType.SouthNorthEast);
            lst.AddRange(SegmentShortArc.Southwest);
            AddRange(lst, keys, DirectionSmoothingPathType.WestNorthEast);
        } else {
            AddRange(lst, smoothingPathType, _polygonPartByKey[0x4443]);
        }

        return lst;
    }

    /// <summary>
    /// Fills NorthSouthwest and EastSouthwest.
    /// </summary>
    private PolygonPart GetPolygonPartByKey4443()
    {
        PolygonPart polygonPart = new PolygonPart();
        polygonPart.NorthSouthwestPart = GetPolygonOnNorth(SegmentShortArc.SouthwestSouthPart);
        polygonPart.EastSouthwestPart = GetPolygonOnEast(SegmentShortArc.SouthwestWestPart);
        return polygonPart;
    }
}
