/*
 * Checks two map tools on small grids: a cell list turned into per-row segments and back, and a
 * country's cells turned into outlines that run clockwise and triangulate to their own area. Each
 * test sets the static grid with GridPoint2.InitGrid before taking cells from it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Fact]
    public void TerritoryRunLengthEncodingRoundTrips()
    {
        GridPoint2.InitGrid(6, 8);
        var cells = new List<GridPoint2> { GridPoint2.Get(3, 7), GridPoint2.Get(3, 4), GridPoint2.Get(3, 5), GridPoint2.Get(1, 0) };
        MapLineData[] lines = Tool.Country.GetMapLineDataArray(cells);
        // Indices are row * 8 + column, returned sorted: (1,0) is 8, (3,4) 28, (3,5) 29 and (3,7)
        // 31. Row 3 gives the second line, with segments 4..5 and 7.
        Assert.Equal(2, lines.Length);
        Assert.Equal(2, lines[1].SegmentArray.Length);
        var back = Tool.Country.GetGridPoint2List(lines);
        Assert.Equal(new[] { 8, 28, 29, 31 }, back.ConvertAll(c => c.index).ToArray());
    }

    // A 3x3 country inside another: the inner cell keeps its square, a corner cell is rounded off,
    // every outline runs clockwise, and its triangles cover exactly its area.
    [Fact]
    public void CountryOutlinesAreSquareInsideAndRoundedAtCorners()
    {
        var size = new Point2Int(5, 5);
        GridPoint2.InitGrid(5, 5);
        var map = new int[25];
        var cells = new List<GridPoint2>();
        for (int i = 0; i < 25; i++)
        {
            // Rows and columns 1 to 3 make the inner country (2), ringed by country 1.
            bool inside = i / 5 >= 1 && i / 5 <= 3 && i % 5 >= 1 && i % 5 <= 3;
            map[i] = inside ? 2 : 1;
            if (inside) cells.Add(GridPoint2.Get(i));
        }
        var keys = new short[25];
        for (int i = 0; i < 25; i++) keys[i] = Tool.Smoothing.GetSmoothKey(map, size, i / 5, i % 5);

        var outlines = Tool.Polygon.GetCountryPolygon(cells, keys, size);
        // Outlines follow the cell list's order, so index 4 is the centre cell (2,2) and index 0
        // is the corner (1,1).
        Assert.Equal(new[] { new Vector2(2, 3), new Vector2(3, 3), new Vector2(3, 2), new Vector2(2, 2) }, outlines[4].ToArray());
        Assert.True(outlines[0].Count > 4 && Area(outlines[0]) < 1f);
        foreach (var outline in outlines)
        {
            // A negative shoelace sum means clockwise with y pointing up.
            Assert.True(SignedArea(outline) < 0);
            int[] triangles = Tool.Triangulator.Triangulate(outline);
            float sum = 0;
            for (int t = 0; t < triangles.Length; t += 3)
                sum += Area(new List<Vector2> { outline[triangles[t]], outline[triangles[t + 1]], outline[triangles[t + 2]] });
            Assert.Equal(Area(outline), sum, 3);
        }
    }

    static float Area(List<Vector2> p) => System.Math.Abs(SignedArea(p));

    static float SignedArea(List<Vector2> p)
    {
        float a = 0;
        for (int i = 0; i < p.Count; i++)
            a += p[i].x * p[(i + 1) % p.Count].y - p[(i + 1) % p.Count].x * p[i].y;
        return a / 2;
    }
}
