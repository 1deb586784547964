/*
 * Places country name labels on the map by finding, for each connected part of a country's border,
 * a long straight line inside the country along which a label can lie. RefreshNames walks the
 * countries, yielding a frame after each one. It splits each border into 8-connected parts with
 * GetListOfPartHashset and hands each part to RefreshName with a fresh Info. RefreshName and
 * FindLongLine peel successive rings of land cells inward from the border, and TryGetLongestLine
 * picks the longest cell pair in a ring whose segment stays on the country's land and crosses none
 * of the straight segments GetLineList cuts from the ring outside it. When a line is found,
 * DrawName places a rotated text label, or for the player an icon, at its midpoint; working sets
 * come from and return to the game's pools.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapDrawerCountryName {
    /// <summary>
    /// Smallest Chebyshev distance (larger of row and column difference) between two cells for them
    /// to count as a spread or a candidate line; shorter spreads are treated as zero or ignored.
    /// </summary>
    private const    int   LENGTH_MIN = 5;
    /// <summary>
    /// Spacing, in cells, between the sample points that IntersectWithEnemyLand checks along a
    /// candidate line.
    /// </summary>
    private const    float STEP       = 2.5f;
    /// <summary>
    /// Reciprocal of STEP (1 / 2.5), used to turn a line length into a number of samples.
    /// </summary>
    private const    float STEP_I     = 0.4f;
    /// <summary>
    /// Created only in CreateNames when Constants.DEBUG is set, so every debug drawing helper below
    /// needs that to have happened first.
    /// </summary>
    private static DebugGizmos _debugGizmos;

    /// <summary>
    /// Per-part search state passed through RefreshName and its helpers: the search fills a and b
    /// and sets done, and stepCount ends as the size level DrawName uses for font size and label
    /// height.
    /// </summary>
    public class Info {
        public HashSet<GridPoint2> LandCellHashSet;
        /// <summary>
        /// One tenth of the country view's preferred width; a found line must be at least widthStep
        /// * stepCount long, and deeper rings are tried when a ring's extent exceeds widthStep *
        /// (stepCount + 1) * 1.5.
        /// </summary>
        public float               widthStep;
        public int                 stepCount;
        public GridPoint2          a, b;
        public bool                done;
    }

    /// <summary>
    /// Set while RefreshNames runs; RefreshNames checks it is false on entry so a refresh is not
    /// started over a running one.
    /// </summary>
    private bool                     _debugRefreshing;

    /// <summary>
    /// Releases the debug gizmo object and returns every country's name and icon transforms to the
    /// object pool, leaving their lists empty.
    /// </summary>
    public void DestroySystem() {
        if (_debugGizmos != null) {
            Tool.Builder.DetachAndDestroyGo(ref _debugGizmos);
        }

        var lst = Game.World.CountryCtrls;
        foreach (var country in lst) {
            var nameTransforms = country.View.NameTransformList;
            for (var i = 0; i < nameTransforms.Count; i++) {
                Game.Static.GameObjectPool.Push(nameTransforms[i].gameObject);
            }
            nameTransforms.Clear();
        }
    }

    /// <summary>
    /// Coroutine entry point: does nothing when names are hidden in settings, otherwise sets up
    /// debug gizmos in debug builds and waits for RefreshNames to process every country.
    /// </summary>
    public IEnumerator CreateNames() {
        if (!Game.Static.Settings.ShowCountryName) {
            yield break;
        }

        if (Constants.DEBUG) {
            _debugGizmos = Tool.Builder.CreateChild<DebugGizmos>(Game.CanvasWorldSpace.Foreground.CanvasView.NamesView.CachedTransform);
            _debugGizmos.name = "_" + _debugGizmos.name;
        }

        yield return Game.View.StartCoroutine(RefreshNames(Game.World.CountryCtrls));
    }

    /// <summary>
    /// Splits a set of cells into its 8-connected groups (cells touching by side or corner). Each
    /// returned hash set is popped from the pool and the caller must push it back; an empty input
    /// gives an empty list. Example: {(0,0),(1,1),(5,5)} yields two groups, {(0,0),(1,1)} and
    /// {(5,5)}.
    /// </summary>
    public static List<HashSet<GridPoint2>> GetListOfPartHashset(List<GridPoint2> borderCellListInput) {
        var listOfHashset = new List<HashSet<GridPoint2>>();

        if (borderCellListInput.Count > 0) {
            var           part = Game.Static.HashSetPool.Pop(borderCellListInput);
            var           neighbour8 = Game.Static.ListPool.Pop<GridPoint2>(8);

            // Each pass removes one group from part; the loop goes on while part is non-null, and
            // the branch reached when no cells are left is where part is pushed away.
            while (part != null) {
                var hashSetOne = Game.Static.HashSetPool.Pop<GridPoint2>();

                // Flood fill from an arbitrary cell of part: lst is a growing work queue, and a
                // cell expands its neighbours only the first time hashSetOne accepts it, so
                // repeated entries in lst are harmless.
                var lst =  Game.Static.ListPool.Pop<GridPoint2>(part.Count);
                {
                    var          enumerator = part.GetEnumerator();
                    enumerator.MoveNext();
                    lst.Add(enumerator.Current);
                }

                for (var i = 0; i < lst.Count; i++) {
                    if (hashSetOne.Add(lst[i])) {
                        Fill8NeighbourList(part, lst[i], neighbour8);
                        lst.AddRange(neighbour8);
                    }
                }
                Game.Static.ListPool.Push(ref lst);

                listOfHashset.Add(hashSetOne);
                // Cells of part not reached by the fill; they are copied into a new set that is
                // swapped in as part for the next pass, and the old set goes back to the pool.
                var length = part.Count - hashSetOne.Count;
                if (length > 0) {
                    var hashSetNext = Game.Static.HashSetPool.Pop<GridPoint2>(length);

                    foreach (var point2 in part) {
                        if (          !hashSetOne.Contains(point2)) {
                            hashSetNext.Add(point2);
                        }
                    }

                    Tool.Collection.ExchangeHashSet(ref part, ref hashSetNext);
                    Game.Static.HashSetPool.Push(ref hashSetNext);
                }
                else {
                    Game.Static.HashSetPool.Push(ref part);
                }
            }

            Game.Static.ListPool.Push(ref neighbour8);
        }

        return listOfHashset;
    }

    /// <summary>
    /// Rebuilds the labels of the given countries. When names are shown, old labels are cleared
    /// first, so a country whose border yields no usable line ends with no label, and a country
    /// with several border parts can get one label per part.
    /// </summary>
    public IEnumerator RefreshNames(params LandscapeLandCtrl[] countries) {
        // The flag is only cleared after the last country, so this relies on each refresh running
        // to completion.
        Tool.DataIntegrity.CheckFalse(_debugRefreshing);
        if (!Game.Static.Settings.ShowCountryName) {
            yield break;
        }

        _debugRefreshing = true;
        for (var i = 0; i < countries.Length; i++) {
            var country = countries[i];
            if (_debugGizmos != null) {
                // Debug items are tagged by land id, so this drops what was drawn for this country
                // on a previous refresh.
                _debugGizmos.RemoveDebugItems(country.LandId);
            }

            {
                var nameTransforms = country.View.NameTransformList;
                for (var j = 0; j < nameTransforms.Count; j++) {
                    Game.Static.GameObjectPool.Push(nameTransforms[j].gameObject);
                }
            }
            country.View.NameTransformList.Clear();


            var borderCellList = country.GetBorderList();


            if (borderCellList.Count > 0) {
                // Each connected border part is searched on its own with a fresh Info, and its
                // pooled set is returned right after the search.
                var listOfPartHashSet = GetListOfPartHashset(borderCellList);

                for (var j = 0; j < listOfPartHashSet.Count; j++) {
                    var           partHashSetInput = listOfPartHashSet[j];
                    var info = new Info();
                    // The land set is fetched anew for each part; the search only queries it with
                    // Contains.
                    info.LandCellHashSet = country.GetDirectLandHashSet();
                    info.widthStep       = country.View.PreferredWidth * 0.1f;
                    RefreshName(partHashSetInput, info);
                    Game.Static.HashSetPool.Push(ref partHashSetInput);

                    if (info.done) {
                        DrawName(country, info);
                    }
                }                           
            }
            // Yielding after each country spreads the quadratic pair searches across frames.
            yield return null;
        }
        _debugRefreshing = false;
    }

    /// <summary>
    /// Searches one border part for a label line and stores the result in info. It collects the
    /// ring of land cells just inside the part and compares how far the part and that ring spread.
    /// It then peels further rings with FindLongLine at size level 2 or more, or falls back to a
    /// line inside the first ring at level 1. info.done stays false when the ring is empty, when
    /// the ring spreads farther than the border, or when no clear line is long enough.
    /// </summary>
    public static void RefreshName(HashSet<GridPoint2> firstBorderCellHashset, Info info) {
        info.stepCount = 2;
        // buffer receives every land cell 8-adjacent to the border part but not in it, the first
        // inner ring; an empty ring means no land inside and nothing is placed.
        var   buffer = Game.Static.HashSetPool.Pop<GridPoint2>();
        {
            foreach (var point2 in firstBorderCellHashset) {
                Fill8NeighbourList(info.LandCellHashSet, point2, firstBorderCellHashset, buffer);
            }
        }
        
        if (buffer.Count > 0) {
            var firstBorderCellList = Game.Static.ListPool.Pop<GridPoint2>(firstBorderCellHashset);
            var neighbourCellList   = Game.Static.ListPool.Pop<GridPoint2>(buffer);

            // Largest Chebyshev distance between any two border cells, found by checking every
            // pair; the same is done for the ring below.
            var firstMax = 0;
            for (var i = 0; i < firstBorderCellList.Count - 1; i++) {
                for (var j = i + 1; j < firstBorderCellList.Count; j++) {
                    var p1  = firstBorderCellList[i];
                    var p2  = firstBorderCellList[j];
                    var a   = p1.row >= p2.row ? p1.row - p2.row : p2.row - p1.row;
                    var b   = p1.column >= p2.column ? p1.column - p2.column : p2.column - p1.column;
                    var max = a >= b           ? a              : b;
                    if (firstMax < max) {
                        firstMax = max;
                    }
                }
            }

            // Spreads below LENGTH_MIN count as zero. Example: border spread 3 and ring spread 4
            // both become 0, so 0 >= 0 lets the search go on; border spread 4 against ring spread
            // 6 becomes 0 < 6 and the part gets no label.
            if (firstMax < LENGTH_MIN) {
                firstMax = 0;
            }

            var secondMax = 0;
            for (var i = 0; i < neighbourCellList.Count - 1; i++) {
                for (var j = i + 1; j < neighbourCellList.Count; j++) {
                    var p1  = neighbourCellList[i];
                    var p2  = neighbourCellList[j];
                    var a   = p1.row >= p2.row ? p1.row - p2.row : p2.row - p1.row;
                    var b   = p1.column >= p2.column ? p1.column - p2.column : p2.column - p1.column;
                    var max = a >= b           ? a              : b;
                    if (secondMax < max) {
                        secondMax = max;
                    }
                }
            }

            if (secondMax < LENGTH_MIN) {
                secondMax = 0;
            }

            Game.Static.ListPool.Push(ref firstBorderCellList);
            Game.Static.ListPool.Push(ref neighbourCellList);

            if (firstMax >= secondMax) {
                FindLongLine(firstBorderCellHashset, buffer, info);

                if (!info.done) {
                    // Fallback at size level 1: the candidate line joins two first-ring cells and
                    // must not cross any straight segment of the border part itself.
                    info.stepCount = 1;
                    var     lines  = GetLineList(info.LandCellHashSet, firstBorderCellHashset);
                    FindLongestLine(buffer, lines, info);
                    // The segments from GetLineList are pooled objects owned here, so each is
                    // pushed back along with their list.
                    var             managerOfLine = Game.Static.ClassPool.GetManagerSafely<LineV2S>();
                    for (var i = 0; i < lines.Count; i++) {
                        managerOfLine.Push(lines[i]);
                    }

                    Game.Static.ListPool.Push(ref lines);
                    if (!info.done) {
                        // Level 0 marks that no line was found; done is false, so RefreshNames
                        // does not draw.
                        info.stepCount = 0;
                    }
                }
            }
        }

        Game.Static.HashSetPool.Push(ref buffer);
    }

    /// <summary>
    /// Result slot shared by TryGetLongestLine, which pops and fills it, and FindLongestLine, which
    /// reads it and pushes it back to the pool.
    /// </summary>
    private static LineV2S _longestLine;

    /// <summary>
    /// Takes the longest clear line between cells of cellHashset and accepts it only if its
    /// Euclidean length is at least widthStep * stepCount. Example: widthStep 6 and stepCount 2
    /// need a length of 12 or more; a clear line of length 10 leaves info unchanged.
    /// </summary>
    private static void FindLongestLine(HashSet<GridPoint2> cellHashset, List<LineV2S> lineList, Info info) {
        _longestLine = null;
        TryGetLongestLine(info, cellHashset, lineList);

        if (_longestLine != null) {
            var  dis = (Tool.Convert.GetVector2(_longestLine.B) - Tool.Convert.GetVector2(_longestLine.A)).magnitude;
            if ( dis >= info.widthStep * info.stepCount) {
                info.done = true;
                info.a    = _longestLine.A;
                info.b    = _longestLine.B;
            }
            // The pooled line is returned whether or not it was accepted; its endpoints were
            // already copied into info.
            Game.Static.ClassPool.Push(ref _longestLine);
        }
    }

    /// <summary>
    /// Checks whether segment a-b leaves the country's land by sampling cells at STEP spacing
    /// outward from its midpoint in both directions; any sampled cell outside LandCellHashSet
    /// counts as a hit. The midpoint cell itself and the exact endpoints are not sampled.
    /// </summary>
    private static bool IntersectWithEnemyLand(Info info, GridPoint2 a, GridPoint2 b) {
        var rowDiff    = b.row    - a.row;
        var columnDiff = b.column - a.column;
        var dis        = (float)System.Math.Sqrt(rowDiff * rowDiff + columnDiff * columnDiff);

        // Number of sample pairs. Example: length 10 gives (int)(10 * 0.4 - 1) = 3, shifted right
        // to 1 pair at 2.5 cells either side of the midpoint; length 20 gives 7 >> 1 = 3 pairs at
        // 2.5, 5 and 7.5 cells out.
        var step  = (int)(dis * STEP_I - 1f) >> 1;

        // Move of STEP cells along the segment direction per sample, split into column and row
        // parts.
        var deltaColumn = columnDiff * (STEP / dis);
        var deltaRow    = rowDiff    * (STEP / dis);
        var r2 = a.row    + rowDiff    * 0.5f;
        var c2 = a.column + columnDiff * 0.5f;

        var r1 = r2;
        var c1 = c2;
        for (; step > 0; step--) {
            r1 += deltaRow;
            c1 += deltaColumn;
            // Sample positions are truncated to whole cell coordinates before the lookup.
            if (!info.LandCellHashSet.Contains(GridPoint2.Get((int)r1, (int)c1))) {
                return true;
            }

            r2 -= deltaRow;
            c2 -= deltaColumn;
            if (!info.LandCellHashSet.Contains(GridPoint2.Get((int)r2, (int)c2))) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Position in the border segment list where IntersectWithOwnLand starts its next scan; it
    /// stays on the segment that last blocked a candidate, so that segment is tested first next
    /// time. TryGetLongestLine resets it to 0 before each search.
    /// </summary>
    private static int _lastIntersectOwnIndex;

    /// <summary>
    /// Returns true if segment a-b crosses any segment of lineList, checking each segment at most
    /// once in circular order from _lastIntersectOwnIndex. Segments sharing an endpoint with a-b
    /// are skipped, so touching at an end is allowed; an empty list gives false.
    /// </summary>
    private static bool IntersectWithOwnLand(List<LineV2S> lineList, GridPoint2 a, GridPoint2 b) {
        var res = false;
        var c = lineList.Count;
        while (c-- > 0) {
            if (       lineList[_lastIntersectOwnIndex].A.Equals(a) == false
                       && lineList[_lastIntersectOwnIndex].A.Equals(b) == false
                       && lineList[_lastIntersectOwnIndex].B.Equals(a) == false
                       && lineList[_lastIntersectOwnIndex].B.Equals(b) == false) {
                if (Tool.Math.Intersect(lineList[_lastIntersectOwnIndex].A, lineList[_lastIntersectOwnIndex].B, a, b)) {
                    res = true;
                    break;
                }
            }
            // Advanced only past segments that did not block, wrapping to 0 at the end of the
            // list.
            _lastIntersectOwnIndex++;
            if (_lastIntersectOwnIndex == lineList.Count) {
                _lastIntersectOwnIndex = 0;
            }
        }

        return res;
    }

    /// <summary>
    /// Finds the longest segment between two cells of cellHashset that passes both the own-border
    /// and the foreign-land checks, leaving it in _longestLine or leaving that null. Candidates are
    /// all pairs at Chebyshev distance LENGTH_MIN or more, bucketed by that distance and tried from
    /// the longest bucket down, in list order within a bucket. Bucket lines and lists are pooled
    /// and returned before the method ends.
    /// </summary>
    private static void TryGetLongestLine(Info info, HashSet<GridPoint2> cellHashset, List<LineV2S> lineList) {
        _longestLine = null;
        var lst = Game.Static.ListPool.Pop(cellHashset);

        // Counts candidate pairs per Chebyshev distance. The array grows to the largest distance +
        // 1, so its last slot holds the longest distance once any pair reaches 6, and stays at
        // slot 5 otherwise.
        var lenEachArray = new int[6];
        for (var i = 0; i < lst.Count - 1; i++) {
            for (var j = i + 1; j < lst.Count; j++) {
                var p1      = lst[i];
                var p2      = lst[j];
                var a       = p1.row    >= p2.row    ? p1.row    - p2.row    : p2.row    - p1.row;
                var b       = p1.column >= p2.column ? p1.column - p2.column : p2.column - p1.column;
                var maximum = a >= b ? a : b;
                if (maximum >= lenEachArray.Length) {
                    System.Array.Resize(ref lenEachArray, maximum + 1);
                }
                if (maximum >= LENGTH_MIN) {
                    lenEachArray[maximum]++;
                }
            }
        }

        // The last slot is non-zero exactly when some pair is LENGTH_MIN or farther apart.
        // Example: cells at most 4 apart leave slot 5 at 0 and nothing is found.
        if (lenEachArray[lenEachArray.Length - 1] > 0) {
            var                managerOfListOfLine = Game.Static.ListPool.GetManagerSafely<LineV2S>();
            // Only buckets with a count get a list, so arrayOfList has null slots that the loops
            // below avoid by checking lenEachArray first.
            var arrayOfList        = new List<LineV2S>[lenEachArray.Length];

            for (var i = LENGTH_MIN; i < lenEachArray.Length; i++) {
                if (lenEachArray[i] > 0) {
                    arrayOfList[i] = managerOfListOfLine.Pop(lenEachArray[i]);
                }
            }


            var              managerOfLine = Game.Static.ClassPool.GetManagerSafely<LineV2S>();
            // Second pass over the same pairs fills the buckets with pooled line objects.
            for (var i = 0; i < lst.Count - 1; i++) {
                for (var j = i + 1; j < lst.Count; j++) {
                    var p1      = lst[i];
                    var p2      = lst[j];
                    var a       = p1.row    >= p2.row    ? p1.row    - p2.row    : p2.row    - p1.row;
                    var b       = p1.column >= p2.column ? p1.column - p2.column : p2.column - p1.column;
                    var maximum = a >= b ? a : b;

                    if (maximum >= LENGTH_MIN) {
                        var lineClassHandler = managerOfLine.Pop();
                        lineClassHandler.A = p1;
                        lineClassHandler.B = p2;
                        arrayOfList[maximum].Add(lineClassHandler);
                    }
                }
            }

            // Starts at the longest distance, whose bucket the check above proved non-empty.
            var i2 = lenEachArray.Length - 1;
            _lastIntersectOwnIndex = 0;
            // Holds whether the previous candidate failed the foreign-land check; whichever check
            // rejected the previous candidate is run first for the next one.
            var isIntersect = false;
            while (_longestLine == null && i2 >= LENGTH_MIN) {
                for (var j = 0; j < arrayOfList[i2].Count; j++) {
                    var a      = arrayOfList[i2][j].A;
                    var b      = arrayOfList[i2][j].B;

                    var isClearLine = false;
                    if (isIntersect) {
                        isIntersect = IntersectWithEnemyLand(info, a, b);
                        if (!isIntersect) {
                            var intersectsOwnLand = IntersectWithOwnLand(lineList, a, b);
                            if (intersectsOwnLand == false) {
                                isClearLine = true;
                            }
                        }
                    }
                    else {
                        var intersectsOwnLand = IntersectWithOwnLand(lineList, a, b);
                        if (intersectsOwnLand == false) {
                            isIntersect = IntersectWithEnemyLand(info, a, b);
                            if (!isIntersect) {
                                isClearLine = true;
                            }
                        }
                    }

                    // A new pooled line is taken for the result because every bucket line is
                    // pushed back below.
                    if (isClearLine) {
                        _longestLine   = managerOfLine.Pop();
                        _longestLine.A = a;
                        _longestLine.B = b;
                        break;
                    }
                }

                // Moves down to the next non-empty bucket; stepping below LENGTH_MIN ends the
                // outer loop with no result.
                if (_longestLine == null) {
                    while (      i2 >= LENGTH_MIN) {
                        if (     lenEachArray[--i2] > 0) {
                            break;
                        }
                    }
                }
            }

            for (var i = LENGTH_MIN; i < arrayOfList.Length; i++) {
                if (lenEachArray[i] > 0) {
                    for (var j = 0; j < arrayOfList[i].Count; j++) {
                        managerOfLine.Push(arrayOfList[i][j]);
                    }
                    managerOfListOfLine.Push(arrayOfList[i]);
                }
            }
        }
        Game.Static.ListPool.Push(ref lst);
    }

    /// <summary>
    /// Places one label for a found line. Endpoints are swapped so a has the smaller column, which
    /// fixes the direction of diff and so the text's reading direction.
    /// </summary>
    private void DrawName(LandscapeLandCtrl country, Info info) {
        if (info.a.column > info.b.column) {
            var c = info.b;
            info.b = info.a;
            info.a = c;
        }

        var diff = Tool.Convert.GetVector2(info.b) - Tool.Convert.GetVector2(info.a);
        var v2   = Tool.Convert.GetVector2(info.a) + diff * 0.5f;

        var view = country.View;

        // The player's icon goes into the same NameTransformList, so later refreshes and
        // DestroySystem return it to the object pool like a label.
        if (country == Game.World.Player) {
            var tr2 = Game.MapDrawer.Icon.CreatePlayerIconForZoom(v2);
            view.NameTransformList.Add(tr2);
            Game.CanvasWorldSpace.AddPlayerIcon(tr2);
        }
        else {
            var tr = Game.Static.GameObjectPool.Pop(country.View.NamePrefab).transform;
            view.NameTransformList.Add(tr);

            Game.CanvasWorldSpace.AddName(tr);
            var txt = country.LandName;
            tr.GetComponent<Text>().text               = txt;
            tr.name                                    = txt;
            // The size level scales the text: level 2 allows a font size up to 40 and a rect
            // height of 40, level 3 up to 60.
            tr.GetComponent<Text>().resizeTextMaxSize = 20 * info.stepCount;
            tr.position                                = new Vector3(v2.x, v2.y, -40f);

            // LookRotation points the label's up axis along diff; turning 90 degrees about the
            // view axis then lays its horizontal axis along the line from a to b.
            tr.rotation = Quaternion.LookRotation(Vector3.forward, diff);
            tr.Rotate(Vector3.forward, 90f);
            tr.localScale = Vector3.one * 0.1f;

            tr.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, diff.magnitude * 10f);
            tr.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,   info.stepCount  * 20);
        }
    }

    /// <summary>
    /// Peels one more ring inward: the new ring is the land cells touching the second ring that are
    /// in neither given ring. If that ring is wide enough for the current size level, it recurses
    /// one ring deeper at stepCount + 1. If the deeper search fails, or the ring was too narrow, it
    /// looks among the new ring's cells for a line that crosses no straight segment of the second
    /// ring.
    /// </summary>
    private static void FindLongLine(HashSet<GridPoint2> firstBorderCellHashset, HashSet<GridPoint2> secondBorderCellHashset, Info info) {
        if (info.LandCellHashSet.Count == 0) {
            LogUtils.Wtf();
        }

        if (firstBorderCellHashset.Count == 0) {
            LogUtils.Wtf();
        }

        if (secondBorderCellHashset.Count == 0) {
            LogUtils.Wtf();
        }

        var          inBorderCellHashset = Game.Static.HashSetPool.Pop<GridPoint2>();
        var          outBorderCellHashset = Game.Static.HashSetPool.Pop<GridPoint2>(firstBorderCellHashset.Count + secondBorderCellHashset.Count);
        outBorderCellHashset.UnionWith(firstBorderCellHashset);
        outBorderCellHashset.UnionWith(secondBorderCellHashset);

        foreach (var point2 in secondBorderCellHashset) {
            Fill8NeighbourList(info.LandCellHashSet, point2, outBorderCellHashset, inBorderCellHashset);
        }

        Game.Static.HashSetPool.Push(ref outBorderCellHashset);
        // A ring of fewer than 5 cells ends this branch with info.done unchanged, leaving the
        // caller's own line search to run.
        if (inBorderCellHashset.Count < 5) {
            Game.Static.HashSetPool.Push(ref inBorderCellHashset);
            return;
        }


        int                maxLength;
        {
            var inBorderCellList = Game.Static.ListPool.Pop(inBorderCellHashset);

            int minRow, maxRow, minColumn, maxColumn;
            minRow = maxRow    = inBorderCellList[0].row;
            minColumn = maxColumn = inBorderCellList[0].column;

            for (var i = 1; i < inBorderCellList.Count; i++) {
                var point2 = inBorderCellList[i];
                // else-if is enough because min and max start at the same cell, so one value
                // cannot beat both.
                if      (minRow > point2.row) minRow = point2.row;
                else if (maxRow < point2.row) maxRow = point2.row;

                if      (minColumn > point2.column) minColumn = point2.column;
                else if (maxColumn < point2.column) maxColumn = point2.column;
            }

            {
                var iLength = maxRow    - minRow;
                var iWidth  = maxColumn - minColumn;

                if (Constants.DEBUG && iLength == 0 && iWidth == 0) {
                    LogUtils.Wtf();
                }

                // Extent is the larger side of the ring's bounding box, in cells.
                maxLength = Mathf.Max(iLength, iWidth);
            }

            Game.Static.ListPool.Push(ref inBorderCellList);
        }
        

        // Example: widthStep 6 at stepCount 2 needs an extent above 6 * 3 * 1.5 = 27, so a ring
        // spanning 30 cells tries level 3 one ring deeper.
        if (maxLength > info.widthStep * (info.stepCount + 1) * 1.5f) {
            info.stepCount++;
            FindLongLine(secondBorderCellHashset, inBorderCellHashset, info);
            // Undoing the increment keeps stepCount at this level for the line search below.
            if (!info.done) {
                info.stepCount--;
            }
        }

        if (!info.done) {
            // Obstacles are the straight segments of the ring just outside the candidate cells.
            var lines = GetLineList(info.LandCellHashSet, secondBorderCellHashset);
            FindLongestLine(inBorderCellHashset, lines, info);
            var             managerOfLine = Game.Static.ClassPool.GetManagerSafely<LineV2S>();
            for (var i = 0; i < lines.Count; i++) {
                managerOfLine.Push(lines[i]);
            }

            Game.Static.ListPool.Push(ref lines);
        }

        Game.Static.HashSetPool.Push(ref inBorderCellHashset);
    }

    /// <summary>
    /// Follows a straight run of border cells from pivot through next, adding cells while the tip
    /// has exactly two border neighbours and the one it did not come from keeps the same row and
    /// column step. It stops at an end, a junction or a turn; the returned pooled list must be
    /// pushed back by the caller. Example: a lone row of border cells (3,3) to (3,7) with pivot
    /// (3,3) and next (3,4) gives (3,3), (3,4) through (3,7).
    /// </summary>
    private static List<GridPoint2> GetLine(HashSet<GridPoint2> borderCellHashset, GridPoint2 pivot, GridPoint2 next) {
        var line = Game.Static.ListPool.Pop<GridPoint2>();
        line.Add(pivot);
        line.Add(next);
        var deltaRow    = next.row    - pivot.row;
        var deltaColumn = next.column - pivot.column;
        var neighbour8     = Game.Static.ListPool.Pop<GridPoint2>(8);

        while (true) {
            var pivotNext = line[line.Count - 1];
            Fill8NeighbourList(borderCellHashset, pivotNext, neighbour8);
            if (neighbour8.Count == 2) {
                var isZero = neighbour8[0].Equals(line[line.Count - 2]);
                var nextNext = isZero ? neighbour8[1] : neighbour8[0];

                if (nextNext.row - pivotNext.row == deltaRow && nextNext.column - pivotNext.column == deltaColumn) {
                    line.Add(nextNext);
                }
                else {
                    break;
                }
            }
            else {
                break;
            }
        }

        Game.Static.ListPool.Push(ref neighbour8);

        return line;
    }

    /// <summary>
    /// Cuts a border set into straight segments returned as pooled LineV2S objects, which the
    /// caller must push back along with the list. Cells with exactly two border neighbours are
    /// extended into straight runs with GetLine; any other cell, an end or a junction, gets a
    /// one-step segment to each neighbour not yet used. Isolated cells produce no segment.
    /// </summary>
    private static List<LineV2S> GetLineList(HashSet<GridPoint2> landCellHashset, HashSet<GridPoint2> borderCellHashset) {
        if (landCellHashset.Count == 0) {
            LogUtils.Wtf();
        }

        if (borderCellHashset.Count == 0) {
            LogUtils.Wtf();
        }

        var lineList = Game.Static.ListPool.Pop<LineV2S>();

        // Cells already covered by a segment, so each run is emitted once.
        var cellUsedHashset = Game.Static.HashSetPool.Pop<GridPoint2>(borderCellHashset.Count);
        var managerOfLine     = Game.Static.ClassPool.GetManagerSafely<LineV2S>();
        
        var neighbour8         = Game.Static.ListPool.Pop<GridPoint2>(8);
        foreach (var point2 in borderCellHashset) {
            if (cellUsedHashset.Add(point2)) {
                Fill8NeighbourList(borderCellHashset, point2, neighbour8);
                // Neighbours of a junction or end cell are not marked used, so they can still
                // start their own runs later.
                if (neighbour8.Count != 2) {
                    for (var j = 0; j < neighbour8.Count; j++) {
                        if (        !cellUsedHashset.Contains(neighbour8[j])) {
                            var line = managerOfLine.Pop();
                            line.A = point2;
                            line.B = neighbour8[j];
                            lineList.Add(line);
                        }
                    }
                }
                else {
                    if (!cellUsedHashset.Contains(neighbour8[0])) {
                        var line0       = GetLine(borderCellHashset, point2, neighbour8[0]);
                        var lineHandler0 = managerOfLine.Pop();
                        lineHandler0.A = line0[0];
                        lineHandler0.B = line0[line0.Count - 1];
                        lineList.Add(lineHandler0);
                        // The run's last cell is left unmarked so it can start the next segment
                        // where the border bends.
                        line0.RemoveAt(line0.Count - 1);
                        cellUsedHashset.UnionWith(line0);
                        Game.Static.ListPool.Push(ref line0);
                    }

                    if (!cellUsedHashset.Contains(neighbour8[1])) {
                        var line1       = GetLine(borderCellHashset, point2, neighbour8[1]);
                        var lineHandler1 = managerOfLine.Pop();
                        lineHandler1.A = line1[0];
                        lineHandler1.B = line1[line1.Count - 1];
                        lineList.Add(lineHandler1);
                        line1.RemoveAt(line1.Count - 1);
                        cellUsedHashset.UnionWith(line1);
                        Game.Static.ListPool.Push(ref line1);
                    }
                }
            }
        }

        Game.Static.ListPool.Push(ref neighbour8);

        Game.Static.HashSetPool.Push(ref cellUsedHashset);

        return lineList;
    }

    /// <summary>
    /// Adds to result each in-grid 8-neighbour of pivot that is in landHashset and not in
    /// borderHashset. result is not cleared, so calls over a whole ring accumulate the next ring
    /// inward, with duplicates absorbed by the set.
    /// </summary>
    private static void Fill8NeighbourList(HashSet<GridPoint2> landHashset, GridPoint2 pivot, HashSet<GridPoint2> borderHashset, HashSet<GridPoint2> result) {
        var size = GridPoint2.GridSize;
        GridPoint2 p;
        if (      pivot.column < size.column - 1 && pivot.row > 0) {
            p = GridPoint2.Get(pivot, GridPoint2.NEXT_COLUMN, GridPoint2.PREV_ROW);
            if (      !borderHashset.Contains(p) && landHashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (pivot.column < size.column - 1) {
            p = GridPoint2.Get(pivot, GridPoint2.NEXT_COLUMN);
            if (      !borderHashset.Contains(p) && landHashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (    pivot.column < size.column - 1 && pivot.row < size.row - 1) {
            p = GridPoint2.Get(pivot, GridPoint2.NEXT_COLUMN, GridPoint2.NEXT_ROW);
            if (      !borderHashset.Contains(p) && landHashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (pivot.row > 0) {
            p = GridPoint2.Get(pivot, GridPoint2.PREV_ROW);
            if (      !borderHashset.Contains(p) && landHashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (pivot.row < size.row - 1) {
            p = GridPoint2.Get(pivot, GridPoint2.NEXT_ROW);
            if (      !borderHashset.Contains(p) && landHashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (pivot.column > 0 && pivot.row > 0) {
            p = GridPoint2.Get(pivot, GridPoint2.PREV_COLUMN, GridPoint2.PREV_ROW);
            if (      !borderHashset.Contains(p) && landHashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (pivot.column > 0) {
            p = GridPoint2.Get(pivot, GridPoint2.PREV_COLUMN);
            if (      !borderHashset.Contains(p) && landHashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (pivot.column > 0 && pivot.row < size.row - 1) {
            p = GridPoint2.Get(pivot, GridPoint2.PREV_COLUMN, GridPoint2.NEXT_ROW);
            if (      !borderHashset.Contains(p) && landHashset.Contains(p)) {
                result.Add(p);
            }
        }
    }

    /// <summary>
    /// Adds to result each in-grid 8-neighbour of pivot found in hashset, without clearing result.
    /// </summary>
    private static void Fill8Neighbour(HashSet<GridPoint2> hashset, GridPoint2 pivot, HashSet<GridPoint2> result) {
        var size = GridPoint2.GridSize;
        if (pivot.column < size.column - 1 && pivot.row > 0) {
            var p = GridPoint2.Get(pivot, GridPoint2.NEXT_COLUMN, GridPoint2.PREV_ROW);
            if (hashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (pivot.column < size.column - 1) {
            var p = GridPoint2.Get(pivot, GridPoint2.NEXT_COLUMN);
            if (hashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (pivot.column < size.column - 1 && pivot.row < size.row - 1) {
            var p = GridPoint2.Get(pivot, GridPoint2.NEXT_COLUMN, GridPoint2.NEXT_ROW);
            if (hashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (pivot.row > 0) {
            var p = GridPoint2.Get(pivot, GridPoint2.PREV_ROW);
            if (hashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (pivot.row < size.row - 1) {
            var p = GridPoint2.Get(pivot, GridPoint2.NEXT_ROW);
            if (hashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (pivot.column > 0 && pivot.row > 0) {
            var p = GridPoint2.Get(pivot, GridPoint2.PREV_COLUMN, GridPoint2.PREV_ROW);
            if (hashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (pivot.column > 0) {
            var p = GridPoint2.Get(pivot, GridPoint2.PREV_COLUMN);
            if (hashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (pivot.column > 0 && pivot.row < size.row - 1) {
            var p = GridPoint2.Get(pivot, GridPoint2.PREV_COLUMN, GridPoint2.NEXT_ROW);
            if (hashset.Contains(p)) {
                result.Add(p);
            }
        }
    }

    /// <summary>
    /// Clears result and refills it with the in-grid 8-neighbours of pivot found in hashset, so a
    /// pooled buffer can be reused per call; GetLine and GetLineList read a Count of exactly 2 as a
    /// plain run cell.
    /// </summary>
    private static void Fill8NeighbourList(HashSet<GridPoint2> hashset, GridPoint2 pivot, List<GridPoint2> result) {
        result.Clear();
        var size = GridPoint2.GridSize;
        if (pivot.column < size.column - 1 && pivot.row > 0) {
            var p = GridPoint2.Get(pivot, GridPoint2.NEXT_COLUMN, GridPoint2.PREV_ROW);
            if (hashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (pivot.column < size.column - 1) {
            var p = GridPoint2.Get(pivot, GridPoint2.NEXT_COLUMN);
            if (hashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (pivot.column < size.column - 1 && pivot.row < size.row - 1) {
            var p = GridPoint2.Get(pivot, GridPoint2.NEXT_COLUMN, GridPoint2.NEXT_ROW);
            if (hashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (pivot.row > 0) {
            var p = GridPoint2.Get(pivot, GridPoint2.PREV_ROW);
            if (hashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (pivot.row < size.row - 1) {
            var p = GridPoint2.Get(pivot, GridPoint2.NEXT_ROW);
            if (hashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (pivot.column > 0 && pivot.row > 0) {
            var p = GridPoint2.Get(pivot, GridPoint2.PREV_COLUMN, GridPoint2.PREV_ROW);
            if (hashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (pivot.column > 0) {
            var p = GridPoint2.Get(pivot, GridPoint2.PREV_COLUMN);
            if (hashset.Contains(p)) {
                result.Add(p);
            }
        }

        if (pivot.column > 0 && pivot.row < size.row - 1) {
            var p = GridPoint2.Get(pivot, GridPoint2.PREV_COLUMN, GridPoint2.NEXT_ROW);
            if (hashset.Contains(p)) {
                result.Add(p);
            }
        }
    }

    /// <summary>
    /// Same neighbour test against a list, returning a newly allocated list; each List.Contains is
    /// a linear scan.
    /// </summary>
    private static List<GridPoint2> Get8NeighbourList(List<GridPoint2> lst, GridPoint2 pivot) {
        var size = GridPoint2.GridSize;
        var res = new List<GridPoint2>(8);
        if (pivot.column < size.column - 1 && pivot.row > 0) {
            var p = GridPoint2.Get(pivot, GridPoint2.NEXT_COLUMN, GridPoint2.PREV_ROW);
            if (lst.Contains(p)) {
                res.Add(p);
            }
        }

        if (pivot.column < size.column - 1) {
            var p = GridPoint2.Get(pivot, GridPoint2.NEXT_COLUMN);
            if (lst.Contains(p)) {
                res.Add(p);
            }
        }

        if (pivot.column < size.column - 1 && pivot.row < size.row - 1) {
            var p = GridPoint2.Get(pivot, GridPoint2.NEXT_COLUMN, GridPoint2.NEXT_ROW);
            if (lst.Contains(p)) {
                res.Add(p);
            }
        }

        if (pivot.row > 0) {
            var p = GridPoint2.Get(pivot, GridPoint2.PREV_ROW);
            if (lst.Contains(p)) {
                res.Add(p);
            }
        }

        if (pivot.row < size.row - 1) {
            var p = GridPoint2.Get(pivot, GridPoint2.NEXT_ROW);
            if (lst.Contains(p)) {
                res.Add(p);
            }
        }

        if (pivot.column > 0 && pivot.row > 0) {
            var p = GridPoint2.Get(pivot, GridPoint2.PREV_COLUMN, GridPoint2.PREV_ROW);
            if (lst.Contains(p)) {
                res.Add(p);
            }
        }

        if (pivot.column > 0) {
            var p = GridPoint2.Get(pivot, GridPoint2.PREV_COLUMN);
            if (lst.Contains(p)) {
                res.Add(p);
            }
        }

        if (pivot.column > 0 && pivot.row < size.row - 1) {
            var p = GridPoint2.Get(pivot, GridPoint2.PREV_COLUMN, GridPoint2.NEXT_ROW);
            if (lst.Contains(p)) {
                res.Add(p);
            }
        }

        return res;
    }

    /// <summary>
    /// Debug grid overlay: magenta lines every step units, row indices along x and column indices
    /// along y, starting from offset.
    /// </summary>
    private static void DrawDebugGizmosGrid(GridPoint2 size, Vector2 offset, int step) {
        for (var i = 0; i < size.row; i += step) {
            _debugGizmos.CreateLine(Color.magenta, new Vector3(i + offset.x, offset.y), new Vector3(i + offset.x, size.column));
        }

        for (var i = 0; i < size.column; i += step) {
            _debugGizmos.CreateLine(Color.magenta, new Vector3(offset.x, i + offset.y), new Vector3(size.row, i + offset.y));
        }
    }

    /// <summary>
    /// Draws segments in the country's colour made fully opaque.
    /// </summary>
    private static void CreateDebugLines(IList<LineV2S> lst, LandscapeLandCtrl country) {
        var col = country.View.Color;
        col.a = 1f;

        CreateDebugLines(lst, country, col);
    }

    /// <summary>
    /// One line per segment plus a 0.5 sphere at its A end; items carry the country's land id so
    /// RemoveDebugItems can clear them on the next refresh.
    /// </summary>
    private static void CreateDebugLines(IList<LineV2S> lst, LandscapeLandCtrl country, Color col) {
        for (var i = 0; i < lst.Count; i++) {
            _debugGizmos.CreateLine(
                col,
                Tool.Convert.GetVector2(lst[i].A),
                Tool.Convert.GetVector2(lst[i].B),
                country.LandId
            );
            _debugGizmos.CreateSphere(
                col,
                Tool.Convert.GetVector2(lst[i].A),
                .5f,
                country.LandId
            );
        }
    }

    /// <summary>
    /// Draws posList as a closed outline: lines between consecutive points with a size-1 cube at
    /// each point after the first, then a closing line back to the first point, marked by a larger
    /// 1.5 cube. posList must be non-empty.
    /// </summary>
    private void CreateDebugLines(IList<Vector2> posList, LandscapeCountryCtrl country) {
        var col = country.View.Color;
        col.a = 1f;
        for (var i = 1; i < posList.Count; i++) {
            _debugGizmos.CreateLine(
                col,
                posList[i],
                posList[i - 1],
                country.LandId
            );
            _debugGizmos.CreateCube(
                col,
                posList[i],
                1,
                country.LandId
            );
        }

        _debugGizmos.CreateLine(
            col,
            posList[0],
            posList[posList.Count - 1],
            country.LandId
        );
        _debugGizmos.CreateCube(
            col,
            posList[0],
            1.5f,
            country.LandId
        );

    }

    /// <summary>
    /// Marks each position with a small sphere in the country's opaque colour.
    /// </summary>
    private void CreateDebugSphere(IList<Vector2> posList, LandscapeCountryCtrl country) {
        var col = country.View.Color;
        col.a = 1f;
        for (var i = 0; i < posList.Count; i++) {
            _debugGizmos.CreateSphere(
                col,
                posList[i],
                0.35f,
                country.LandId
            );
        }
    }

    /// <summary>
    /// Marks each grid cell of the set with a small sphere in the country's opaque colour.
    /// </summary>
    private static void CreateDebugSphere(HashSet<GridPoint2> posList, LandscapeCountryCtrl country) {
        var col = country.View.Color;
        col.a = 1f;
        foreach (var point2 in posList) {
            _debugGizmos.CreateSphere(col, Tool.Convert.GetVector2(point2), 0.35f, country.LandId);
        }
    }

    /// <summary>
    /// White spheres tagged with id 0 rather than a country's land id.
    /// </summary>
    private static void CreateDebugSphere(HashSet<GridPoint2> posList) {

        foreach (var point2 in posList) {
            _debugGizmos.CreateSphere(Color.white, Tool.Convert.GetVector2(point2), 0.35f, 0);
        }
    }

    /// <summary>
    /// Marks each position with a size-1 cube in the country's opaque colour.
    /// </summary>
    private void CreateDebugCube(IList<Vector2> posList, LandscapeCountryCtrl country) {
        var col = country.View.Color;
        col.a = 1f;
        for (var i = 0; i < posList.Count; i++) {
            _debugGizmos.CreateCube(
                col,
                posList[i],
                1,
                country.LandId
            );
        }
    }

    /// <summary>
    /// Marks each grid cell with a 0.5 cube in the country's opaque colour.
    /// </summary>
    private void CreateDebugCube(IList<GridPoint2> posList, LandscapeCountryCtrl country) {
        var col = country.View.Color;
        col.a = 1f;
        for (var i = 0; i < posList.Count; i++) {
            _debugGizmos.CreateCube(
                col,
                Tool.Convert.GetVector2(posList[i]),
                .5f,
                country.LandId
            );
        }
    }
}
