using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ear clipping of a simple polygon. Triangles come out clockwise (x right, y up), the winding of
/// ToolMesh's quad {0, 1, 3, 3, 1, 2} for a clockwise outline.
/// </summary>
public class ToolTriangulator {
    private ToolTriangulator() { }
    public static ToolTriangulator CreateInstance() {
        return new ToolTriangulator();
    }

    public int[] Triangulate(List<Vector2> points) {
        var result = new List<int>();
        if (points.Count < 3) {
            return result.ToArray();
        }

        // Twice the signed area: negative for a clockwise outline.
        float area = 0;
        for (int i = 0, j = points.Count - 1; i < points.Count; j = i++) {
            area += points[j].x * points[i].y - points[i].x * points[j].y;
        }
        bool clockwise = area < 0;

        var indices = new List<int>(points.Count);
        for (int i = 0; i < points.Count; i++) {
            indices.Add(i);
        }

        while (indices.Count > 3) {
            int n = indices.Count;
            int ear = -1;
            for (int i = 0; i < n && ear == -1; i++) {
                int a = indices[(i + n - 1) % n], b = indices[i], c = indices[(i + 1) % n];
                float cross = Cross(points[a], points[b], points[c]);
                if (Mathf.Abs(cross) < EPSILON) {
                    // A straight (or doubled back) vertex adds no area: drop it.
                    indices.RemoveAt(i);
                    ear = -2;
                } else if ((cross < 0) == clockwise && IsEar(points, indices, a, b, c)) {
                    ear = i;
                }
            }
            if (ear == -2) {
                continue;
            }
            if (ear == -1) {
                // Not a simple polygon; clip anyway rather than loop forever.
                ear = 0;
            }
            AddTriangle(result, indices[(ear + n - 1) % n], indices[ear], indices[(ear + 1) % n], points);
            indices.RemoveAt(ear);
        }
        AddTriangle(result, indices[0], indices[1], indices[2], points);
        return result.ToArray();
    }

    private const float EPSILON = 1e-7f;

    private static bool IsEar(List<Vector2> points, List<int> indices, int a, int b, int c) {
        for (int i = 0; i < indices.Count; i++) {
            int p = indices[i];
            if (p == a || p == b || p == c) {
                continue;
            }
            if (IsInTriangle(points[p], points[a], points[b], points[c])) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Inside or on an edge, whatever the triangle's winding.
    /// </summary>
    private static bool IsInTriangle(Vector2 p, Vector2 a, Vector2 b, Vector2 c) {
        float d1 = Cross(a, b, p), d2 = Cross(b, c, p), d3 = Cross(c, a, p);
        bool hasNeg = d1 < -EPSILON || d2 < -EPSILON || d3 < -EPSILON;
        bool hasPos = d1 > EPSILON || d2 > EPSILON || d3 > EPSILON;
        return !(hasNeg && hasPos);
    }

    private static float Cross(Vector2 a, Vector2 b, Vector2 c) {
        return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
    }

    private static void AddTriangle(List<int> result, int a, int b, int c, List<Vector2> points) {
        if (Cross(points[a], points[b], points[c]) > 0) {
            // Counter-clockwise: swap to keep every triangle clockwise.
            int t = b;
            b = c;
            c = t;
        }
        result.Add(a);
        result.Add(b);
        result.Add(c);
    }
}
