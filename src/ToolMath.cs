/*
 * Offers geometry helpers for a Unity project: tolerant float and vector comparisons, range tests,
 * polygon resizing and scaling, point-in-polygon tests, convex hull building, area and centroid,
 * distances to segments and convex polygons, segment clipping and intersection, mesh tangents and
 * random points in triangles. The class has no fields, and instances come only from
 * CreateInstance. Most comparisons use a default tolerance of 0.001. The polygon, area, centroid,
 * segment-distance and crossing routines work in the XY plane and ignore z. Several methods build
 * on the small ones: the hull uses IsFloatEqual and DistanceSqr, the distance routines use
 * DistanceToSegmentSqr, and clipping uses Perp and IsPointInsidePolygon.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ToolMath {
    /// <summary>
    /// The constructor is private, so CreateInstance is the only way to get an instance.
    /// </summary>
    private ToolMath() { }
    public static ToolMath CreateInstance() {
        return new ToolMath();
    }

    /// <summary>
    /// Treats both positions as spheres and reports overlap, touching included; comparing squared
    /// lengths avoids a square root. Example: radii 1 and 2 with centres 3 apart give 9 &lt;= 9, so
    /// the result is true.
    /// </summary>
    public bool InRange(Vector3 origin, float radius, Vector3 targetPosition, float targetRadius) {
        var radiusTotal = radius + targetRadius;
        return (origin-targetPosition).sqrMagnitude <= radiusTotal*radiusTotal;
    }

    /// <summary>
    /// Checks only x and y, each within boxSize of the pivot, so the accepted area is a square
    /// 2*boxSize wide centred on the pivot; z plays no part.
    /// </summary>
    public bool InRangeBox(Vector3 pivot, float boxSize, Vector3 target) {
        return IsFloatEqual(pivot.x, target.x, boxSize) && IsFloatEqual(pivot.y, target.y, boxSize);
    }

    public bool IsVectorEqual(Vector2 a, Vector2 b) {
        return IsFloatEqual(a.x, b.x) && IsFloatEqual(a.y, b.y);
    }
    public bool IsVectorZero(Vector2 a) {
        return IsFloatZero(a.x) && IsFloatZero(a.y);
    }

    public bool IsVectorEqual(Vector3 a, Vector3 b) {
        return IsFloatEqual(a.x, b.x) && IsFloatEqual(a.y, b.y) && IsFloatEqual(a.z, b.z);
    }
    public bool IsVectorZero(Vector3 a) {
        return IsFloatZero(a.x) && IsFloatZero(a.y) && IsFloatZero(a.z);
    }

    /// <summary>
    /// Both ends are inclusive: with the default 0.001, both 0.001 and -0.001 count as zero.
    /// </summary>
    public bool IsFloatZero(float a, float epsilon = 0.001f) {
        return -epsilon <= a && a <= epsilon;
    }

    /// <summary>
    /// Accepts values within 0.001 of one, ends included.
    /// </summary>
    public bool IsFloatOne(float a) {
        return 0.999f <= a && a <= 1.001f;
    }

    public bool IsFloatEqual(float a, float b) {
        return IsFloatEqual(a, b, 0.001f);
    }
    
    public bool IsFloatEqual(float a, float b, float epsilon) {
        return Mathf.Abs(a - b) <= epsilon;
    }


    /// <summary>
    /// Takes the offset from the pivot, turns it by the Euler angles (in degrees, as Unity uses)
    /// and adds the pivot back. Example: point (1,0,0), pivot at the origin and angles (0,0,90)
    /// give about (0,1,0).
    /// </summary>
    public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles) {
        var direction = point - pivot;
        direction = Quaternion.Euler(angles) * direction;
        point = direction + pivot;
        return point;
    }

    /// <summary>
    /// Moves each vertex by offset units along the line from the pivot through it, so a negative
    /// offset pulls vertices inward. Example: pivot at the origin, vertex (2,0,0) and offset 1 give
    /// (3,0,0). A vertex on the pivot stays put, because Unity normalizes a zero vector to zero.
    /// The result is a new array.
    /// </summary>
    public Vector3[] ResizePolygon(Vector3[] polygon, Vector3 pivot, float offset) {
        if (polygon == null) {
            throw new ArgumentNullException("polygon");
        }
        if (polygon.Length <= 2) {
            throw new Exception("to low points '" + polygon.Length + "'");
        }
        if (Tool.Math.IsFloatZero(offset)) {
            throw new Exception("offset is zero");
        }

        var points = new Vector3[polygon.Length];
        for (int i = 0; i < polygon.Length; i++) {
            points[i] = polygon[i] + (polygon[i] - pivot).normalized * offset;
        }
        return points;
    }

    /// <summary>
    /// Scales each vertex's offset from the pivot. Example: pivot (1,1,0), vertex (3,1,0) and scale
    /// 2 give (5,1,0). Throws for null, for fewer than three points, or for a scale within 0.001 of
    /// one.
    /// </summary>
    public Vector3[] ScalePolygon(Vector3[] polygon, Vector3 pivot, float scale) {
        if (polygon == null) {
            throw new ArgumentNullException("polygon");
        }
        if (polygon.Length <= 2) {
            throw new Exception("to low points '" + polygon.Length + "'");
        }
        if (IsFloatOne(scale)) {
            throw new Exception("scale is one");
        }

        var points = new Vector3[polygon.Length];
        for (int i = 0; i < polygon.Length; i++) {
            points[i] = pivot + (polygon[i] - pivot) * scale;
        }
        return points;
    }



    /// <summary>
    /// Uses the world positions of the transforms, keeps only x and y, and passes them to the
    /// float-array test.
    /// </summary>
    public bool IsPointInsidePolygon(Transform[] polygon, Transform point) {
        var polyX = new float[polygon.Length];
        var polyY = new float[polygon.Length];
        var x = point.position.x;
        var y = point.position.y;
        for (int i = 0; i < polygon.Length; i++) {
            polyX[i] = polygon[i].position.x;
            polyY[i] = polygon[i].position.y;
        }
        return IsPointInsidePolygon(polyX, polyY, x, y);
    }
    public bool IsPointInsidePolygon(Vector3[] polygon, Vector3 point) {
        var polyX = new float[polygon.Length];
        var polyY = new float[polygon.Length];
        var x = point.x;
        var y = point.y;
        for (int i = 0; i < polygon.Length; i++) {
            polyX[i] = polygon[i].x;
            polyY[i] = polygon[i].y;
        }
        return IsPointInsidePolygon(polyX, polyY, x, y);
    }
    /// <summary>
    /// Even-odd ray cast in the XY plane: every edge crossed by the horizontal line through y to
    /// the left of x flips the result, and an odd count means inside. Empty arrays give false.
    /// </summary>
    public bool IsPointInsidePolygon(float[] polyX, float[] polyY, float x, float y) {
        if (polyX.Length != polyY.Length) {
            throw new Exception("wtf");
        }
        
        var count = polyX.Length;

        int i;
        // j trails i by one and starts at the last vertex, so the edge from the last vertex to the
        // first closes the polygon.
        var j = count-1;
        var oddNodes = false;

        for (i = 0; i < count; i++) {
            // An edge counts only if it straddles the line at y, with one end strictly below and
            // the other at or above. A vertex lying exactly on the line is therefore counted once,
            // and horizontal edges never count.
            if ((polyY[i] < y && polyY[j] >= y) || (polyY[j] < y && polyY[i] >= y)){
                // When both ends lie to the right of x, the crossing cannot be to the left, so the
                // intercept is not computed.
                if (polyX[i] <= x || polyX[j] <= x) {
                    // Example: square (0,0),(2,0),(2,2),(0,2) and point (1,1): only the edges at
                    // x=2 and x=0 straddle y=1, and only x=0 lies left of 1, so one flip gives
                    // true.
                    oddNodes ^=
                        (polyX[i] + (y-polyY[i])/(polyY[j]-polyY[i]) * (polyX[j]-polyX[i]) < x);
                }
            }
            j = i;
        }
        return oddNodes;
    }


    /// <summary>
    /// Returns 3+ points
    /// </summary>
    public Transform[] CreateConvexPolygon(List<Transform> points) {
        return CreateConvexPolygon(points.ToArray());
    }

    /// <summary>
    /// Returns 3+ points
    /// </summary>
    public Transform[] CreateConvexPolygon(Transform[] transforms) {
        // Fewer than three gives null. Exactly three returns the same array, with no duplicate or
        // order checks.
        if (transforms.Length < 3) {
            return null;
        }
        if (transforms.Length == 3) {
            return transforms;
        }
        
        // A null transform throws before the hull is computed.
        var vertices = new Vector3[transforms.Length];
        for (int i = 0; i < transforms.Length; i++) {
            if (transforms[i] == null) {
                throw new Exception("wtf");
            }
            vertices[i] = transforms[i].position;
        }
        
        var indexes = GetConvexPolygonIndexes(vertices);
        if (indexes == null) {
            return null;
        }
        // Maps the hull indexes back to the original transforms, in the order the walk visited
        // them.
        var result = new Transform[indexes.Length];
        for (int i = 0; i < indexes.Length; i++) {
            result[i] = transforms[indexes[i]];
        }
        return result;
    }

    /// <summary>
    /// Returns 3+ points
    /// </summary>
    public Vector3[] CreateConvexPolygon(Vector3[] points) {
        // Follows the transform overload: null below three points, the input array itself at
        // three, otherwise the hull vertices in walk order.
        if (points.Length < 3) {
            return null;
        }
        if (points.Length == 3) {
            return points;
        }
        
        var indexes = GetConvexPolygonIndexes(points);
        if (indexes == null) {
            return null;
        }
        var result = new Vector3[indexes.Length];
        for (int i = 0; i < indexes.Length; i++) {
            result[i] = points[indexes[i]];
        }
        return result;
    }

    /// <summary>
    /// Returns 3+ points
    /// </summary>
    public int[] GetConvexPolygonIndexes(Vector3[] points) {
        // Builds the hull by a wrapping walk. Duplicates are dropped first. The walk then starts
        // at the leftmost point and, at each step, takes the remaining point that needs the
        // smallest turn from the current heading, until it returns toward the start.
        if (points.Length < 3) {
            return null;
        }

        // check holds the indexes that are still candidates; values are removed from it, not
        // positions.
        var check = new List<int>(points.Length);
        for (int i = 0; i < points.Length; i++) {
            check.Add(i);
        }
        
        // For each pair within 0.001 per axis, the earlier index is removed, so only the last copy
        // of a repeated point survives.
        for (int i = 0; i < points.Length-1; i++) {
            for (int j = i+1; j < points.Length; j++) {
                if (Tool.Math.IsVectorEqual(points[i], points[j])) {
                    check.Remove(i);
                    break;
                }
            }
        }
        // Fewer than three distinct points give null. Exactly three are returned in index order,
        // with no collinearity check.
        if (check.Count < 3) {
            return null;
        }
        if (check.Count == 3) {
            return new [] {
                check[0],
                check[1],
                check[2]
            };
        }

        Debug.LogWarning(check.Count);
        
        // find point at leftmost
        var convex = new List<int>();
        // Picks the smallest x, breaking ties within 0.001 by smaller y; such a point always lies
        // on the hull.
        var minIndex = check[0];
        for (int i = 1; i < check.Count; i++) {
            if (IsFloatEqual(points[check[i]].x, points[minIndex].x)) {
                if (points[check[i]].y < points[minIndex].y) {
                    minIndex = check[i];
                }
            }
            else if (points[check[i]].x < points[minIndex].x){
                minIndex = check[i];
            }
        }
        
        convex.Add(minIndex);
        check.Remove(minIndex);
        
        // The walk starts heading along +y from the first hull vertex.
        var currentPoint = points[convex[0]];
        var currentVector = Vector3.up;
        var list = new List<int>();
        while (true) {
            // 181 is larger than any Vector3.Angle result, which lies between 0 and 180 degrees,
            // so the first candidate always replaces it.
            float smallestAngle = 181;
            int newPointIndex = -1;
            for (int i = 0; i < check.Count; i++) {
                var angle = Vector3.Angle(currentVector, points[check[i]] - currentPoint);
                // Candidates at the same angle within 0.001 lie on one ray. The farther one
                // becomes the next vertex and the nearer ones go into list, so points between hull
                // vertices are left out.
                if (IsFloatEqual(smallestAngle, angle)) {
                    if (DistanceSqr(points[newPointIndex], currentPoint) <
                        DistanceSqr(points[check[i]], currentPoint)) {
                        
                        list.Add(newPointIndex);
                        newPointIndex = check[i];
                    }
                    else {
                        list.Add(check[i]);
                    }
                }
                else if (smallestAngle > angle) {
                    smallestAngle = angle;
                    newPointIndex = check[i];
                    // A strictly smaller angle starts a new ray, so points gathered for the old
                    // ray are no longer dropped.
                    list.Clear();
                }
            }
            // From the third vertex on, if turning back to the start needs less than the best
            // candidate, the hull has closed and the walk stops before adding anything.
            if (convex.Count > 1) {
                if (Vector3.Angle(currentVector, points[convex[0]] - currentPoint) < smallestAngle) {
                    Debug.Log("1");
                    break;
                }
            }
            // The chosen vertex and the nearer points on its ray all leave the candidates.
            convex.Add(newPointIndex);
            check.Remove(newPointIndex);
            for (int i = 0; i < list.Count; i++) {
                check.Remove(list[i]);
            }
            if (check.Count == 0) {
                Debug.Log("2 " + check.Count);
                break;
            }
            

            // The new heading is the edge just taken, so the next turn is measured from it.
            currentVector = points[newPointIndex] - currentPoint;
            currentPoint = points[newPointIndex];
            list.Clear();
        }
        
        return convex.ToArray();
    }


    /// <summary>
    /// Positive float if vertices are clockwise (Z-axis points to us), negative if is counterclockwise
    /// </summary>
    public float PolygonArea(params Vector2[] polygon) {
        // Shoelace sum with j trailing i. Example: (0,0),(1,0),(1,1),(0,1) give terms 0, 0, -2 and
        // 0, so the area is -1. An empty array gives 0.
        float area = 0;
        int j = polygon.Length-1;
        for (int i = 0; i < polygon.Length; i++){
            area = area + (polygon[j].x+polygon[i].x) * (polygon[j].y-polygon[i].y);
            j = i;
        }
        return area*0.5f;
    }

    /// <summary>
    /// Finds the vertex nearest the point and measures only to the two edges that meet there,
    /// returning the root of the smaller squared distance in the XY plane. Null or fewer than three
    /// vertices throw ArgumentNullException, with "null" or the count as the message.
    /// </summary>
    public float DistanceToConvexPolygon(Vector3 point, Transform[] convexPlygon) {
        if (convexPlygon == null || convexPlygon.Length < 3) {
            throw new ArgumentNullException("convexPlygon", convexPlygon == null ? "null" : convexPlygon.Length.ToString());
        }

        int nearestSegmentIndex = 0;
        float smallestDistanceSqr = DistanceSqr(convexPlygon[nearestSegmentIndex].position, point);
        for (int i = 1; i < convexPlygon.Length; i++) {
            float newDistanceSqr = DistanceSqr(convexPlygon[i].position, point);
            if (smallestDistanceSqr > newDistanceSqr) {
                smallestDistanceSqr = newDistanceSqr;
                nearestSegmentIndex = i;
            }
        }

        // The neighbour indexes wrap, so vertex 0's previous vertex is the last one and the last
        // vertex's next is vertex 0.
        var nextIndex = nearestSegmentIndex + 1;
        if (nextIndex == convexPlygon.Length) {
            nextIndex = 0;
        }
        var prevIndex = nearestSegmentIndex - 1;
        if (prevIndex == -1) {
            prevIndex = convexPlygon.Length-1;
        }

        var minDistance =
            Mathf.Min(
                DistanceToSegmentSqr(point, convexPlygon[nearestSegmentIndex].position, convexPlygon[prevIndex].position),
                DistanceToSegmentSqr(point, convexPlygon[nearestSegmentIndex].position, convexPlygon[nextIndex].position));

        return Mathf.Sqrt(minDistance);
    }


    /// <summary>
    /// Distances are measured in XY. On a tie the earliest vertex wins, because only a strictly
    /// smaller distance replaces it.
    /// </summary>
    public Vector3 GetNearestVertexPosition(Vector3 point, Vector3[] convexPlygon) {
        if (convexPlygon == null || convexPlygon.Length < 3) {
            throw new ArgumentNullException("convexPlygon", convexPlygon == null ? "null" : convexPlygon.Length.ToString());
        }

        int nearestIndex = 0;
        float smallestDistanceSqr = DistanceSqr(convexPlygon[nearestIndex], point);
        for (int i = 1; i < convexPlygon.Length; i++) {
            float newDistanceSqr = DistanceSqr(convexPlygon[i], point);
            if (smallestDistanceSqr > newDistanceSqr) {
                smallestDistanceSqr = newDistanceSqr;
                nearestIndex = i;
            }
        }

        return convexPlygon[nearestIndex];
    }

    /// <summary>
    /// Repeats the transform overload's steps, using the given positions directly.
    /// </summary>
    public float DistanceToConvexPolygon(Vector3 point, Vector3[] convexPlygon) {
        if (convexPlygon == null || convexPlygon.Length < 3) {
            throw new ArgumentNullException("convexPlygon", convexPlygon == null ? "null" : convexPlygon.Length.ToString());
        }

        int nearestSegmentIndex = 0;
        float smallestDistanceSqr = DistanceSqr(convexPlygon[nearestSegmentIndex], point);
        for (int i = 1; i < convexPlygon.Length; i++) {
            float newDistanceSqr = DistanceSqr(convexPlygon[i], point);
            if (smallestDistanceSqr > newDistanceSqr) {
                smallestDistanceSqr = newDistanceSqr;
                nearestSegmentIndex = i;
            }
        }

        var nextIndex = nearestSegmentIndex + 1;
        if (nextIndex == convexPlygon.Length) {
            nextIndex = 0;
        }
        var prevIndex = nearestSegmentIndex - 1;
        if (prevIndex == -1) {
            prevIndex = convexPlygon.Length-1;
        }

        var minDistance =
            Mathf.Min(
                DistanceToSegmentSqr(point, convexPlygon[nearestSegmentIndex], convexPlygon[prevIndex]),
                DistanceToSegmentSqr(point, convexPlygon[nearestSegmentIndex], convexPlygon[nextIndex]));

        return Mathf.Sqrt(minDistance);
    }


    /// <summary>
    /// Needs normals and uv with one entry per vertex. Each triangle's edge vectors and UV deltas
    /// give sdir, the direction in which u grows, and tdir, the direction in which v grows. Both
    /// are added to all three of the triangle's vertices, and the tangent assigned to the mesh is
    /// then made perpendicular to each normal.
    /// </summary>
    public void RecalculateTangents(Mesh mesh) {
        int vertexCount = mesh.vertexCount;
        var vertices = mesh.vertices;
        var normals = mesh.normals;
        var uv = mesh.uv;
        var triangles = mesh.triangles;
        int triangleCount = triangles.Length/3;
        
        var tan1 = new Vector4[vertexCount];
        var sdirSum = new Vector3[vertexCount];
        var tdirSum = new Vector3[vertexCount];
        var index = 0;
        for (int i = 0; i < triangleCount; i++) {
            int i1 = triangles[index+0];
            int i2 = triangles[index+1];
            int i3 = triangles[index+2];
            var v1 = vertices[i1];
            var v2 = vertices[i2];
            var v3 = vertices[i3];

            var w1 = uv[i1];
            var w2 = uv[i2];
            var w3 = uv[i3];

            float x1 = v2.x - v1.x;
            float x2 = v3.x - v1.x;

            float y1 = v2.y - v1.y;
            float y2 = v3.y - v1.y;

            float z1 = v2.z - v1.z;
            float z2 = v3.z - v1.z;
            
            float s1 = w2.x - w1.x;
            float s2 = w3.x - w1.x;

            float t1 = w2.y - w1.y;
            float t2 = w3.y - w1.y;

            // r is the inverse of the UV determinant. Example: UV deltas (1,0) and (0,1) give r =
            // 1, so sdir equals the edge v1→v2 and tdir equals the edge v1→v3.
            float r = 1.0f / (s1 * t2 - s2 * t1);

            Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
            Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);
            // The sums are not normalized, so a triangle with more area per unit of UV has more
            // weight at its vertices.
            sdirSum[i1] += sdir;
            sdirSum[i2] += sdir;
            sdirSum[i3] += sdir;

            tdirSum[i1] += tdir;
            tdirSum[i2] += tdir;
            tdirSum[i3] += tdir;

            index += 3;
        }

        for (int i = 0; i < vertexCount; i++) {
            var n = normals[i];
            var t = sdirSum[i];
            // OrthoNormalize makes n unit length, then makes t unit length and perpendicular to n.
            Vector3.OrthoNormalize(ref n, ref t);
            tan1[i].x = t.x;
            tan1[i].y = t.y;
            tan1[i].z = t.z;
            
            // w is -1 when cross(n, t) points against the summed v direction, as with mirrored
            // UVs, and 1 otherwise.
            tan1[i].w = Vector3.Dot(Vector3.Cross(n, t), tdirSum[i]) < 0.0f ? -1.0f : 1.0f;
        }

        mesh.tangents = tan1;
    }

    /// <summary>
    /// Reads a flat array in which each three consecutive points form one triangle; one or two
    /// trailing points are ignored. The triangle is chosen uniformly by index, whatever its area,
    /// because the int Random.Range excludes its upper bound. The Vector2 result becomes a Vector3
    /// with z = 0.
    /// </summary>
    public Vector3 GetRandomPointFromTriangles(Vector2[] trianles) {
        var totalTriangleCount = trianles.Length/3;
        var randomIndex = UnityEngine.Random.Range(0, totalTriangleCount);
        var index = 3*randomIndex;
        var vertex0 = trianles[index+0];
        var vertex1 = trianles[index+1];
        var vertex2 = trianles[index+2];
        var randomPoint0 = UnityEngine.Random.value;
        var randomPoint1 = UnityEngine.Random.value;

        // Two uniform values fill the parallelogram spanned by the two edges. Reflecting when
        // their sum is at least 1 folds the outer half back into the triangle. Example: 0.7 and
        // 0.6 become 0.3 and 0.4.
        if (randomPoint0 + randomPoint1 >= 1) {
            randomPoint0 = 1 - randomPoint0;
            randomPoint1 = 1 - randomPoint1;
        }
        Vector2 vector0To1 = vertex1 - vertex0;
        Vector2 vector0To2 = vertex2 - vertex0;
        Vector2 randomPoint = vertex0 + randomPoint0*vector0To1 + randomPoint1*vector0To2;
        return randomPoint;
    }


    public Vector2 Centroid(Transform[] points) {
        var vecs = new Vector2[points.Length];
        for (int i = 0; i < points.Length; i++) {
            // The implicit Vector3-to-Vector2 conversion keeps x and y.
            vecs[i] = points[i].position;
        }
        return Centroid(vecs);
    }
    public Vector2 Centroid(Vector2[] points) {
        if (points == null || points.Length == 0) {
            throw new ArgumentNullException("points");
        }
        if (points.Length == 1) {
            return points[0];
        }
        if (points.Length == 2) {
            return (points[0] + points[1]) * 0.5f;
        }
        // For three points the mean of the vertices equals the area centroid.
        if (points.Length == 3) {
            return (points[0] + points[1] + points[2]) * 0.33334f;
        }


        // Polygon centroid: each edge's cross term is added into sideLengths and, weighted by the
        // summed coordinates, into result.
        var result = Vector2.zero;
        float sideLengths = 0;
        float signedArea;
        Vector2 current;
        Vector2 next;
        for (int i = 0; i < points.Length-1; i++) {
            current = points[i];
            next = points[i + 1];

            signedArea = current.x * next.y - next.x * current.y;

            sideLengths += signedArea;
            result.x += (current.x + next.x) * signedArea;
            result.y += (current.y + next.y) * signedArea;
        }
        current = points[points.Length - 1];
        next = points[0];

        signedArea = current.x * next.y - next.x * current.y;

        sideLengths += signedArea;
        result.x += (current.x + next.x) * signedArea;
        result.y += (current.y + next.y) * signedArea;

        // Halving gives the signed area A, and dividing by 6A gives the centroid; the sign
        // cancels, so winding does not matter. Example: (0,0),(2,0),(2,2),(0,2) give cross terms
        // 0, 4, 4 and 0, so A = 4, and both sums are 24, giving (1,1).
        sideLengths *= 0.5f;
        result.x /= 6 * sideLengths;
        result.y /= 6 * sideLengths;
        
        return result;
    }


    public float Sqr(float x) {
        return x * x;
    }

    public float DistanceSqr(Vector2 a, Vector2 b) {
        return Sqr(a.x - b.x) + Sqr(a.y - b.y);
    }

    public float DistanceSqr(GridPoint2 a, GridPoint2 b) {
        return Sqr(a.row - b.row) + Sqr(a.column - b.column);
    }

    /// <summary>
    /// Works in XY: t uses only x and y, DistanceSqr takes Vector2, and the projected point has z =
    /// 0. Example: segment (0,0)-(4,0) and point (2,3) give t = 0.5, nearest point (2,0) and result
    /// 9; point (-1,1) gives t &lt; 0, so the result is 2.
    /// </summary>
    public float DistanceToSegmentSqr(Vector3 point, Vector3 segmentPoint1, Vector3 segmentPoint2) {
        // Return minimum distance between line segment vw and point p
        // vw - line
        // p - point
        var segmentLengthSqr = DistanceSqr(segmentPoint1, segmentPoint2);  // i.e. |w-v|^2 -  avoid a sqrt
        if (IsFloatZero(segmentLengthSqr)) {
            return DistanceSqr(point, segmentPoint1);   // v == w case
        }
        // Consider the line extending the segment, parameterized as v + t (w - v).
        // We find projection of point p onto the line. 
        // It falls where t = [(p-v) . (w-v)] / |w-v|^2
        // We clamp t from [0,1] to handle points outside the segment.
        var t = ((point.x - segmentPoint1.x) * (segmentPoint2.x - segmentPoint1.x) +
                  (point.y - segmentPoint1.y) * (segmentPoint2.y - segmentPoint1.y)) / segmentLengthSqr;
        if (t < 0) {
            return DistanceSqr(point, segmentPoint1);
        }
        if (t > 1) {
            return DistanceSqr(point, segmentPoint2);        // Beyond the 'w' end of the segment
        }

        var vectorOnLine = new Vector3(segmentPoint1.x + t * (segmentPoint2.x - segmentPoint1.x),
                                        segmentPoint1.y + t * (segmentPoint2.y - segmentPoint1.y));
        return DistanceSqr(point, vectorOnLine);
    }

    public float DistanceToSegment(Vector3 point, Vector3 segmentPoint1, Vector3 segmentPoint2) {
        return Mathf.Sqrt(DistanceToSegmentSqr(point, segmentPoint1, segmentPoint2));
    }
    

    public float Dot(Vector2 u, Vector2 v) {
        return u.x * v.x + u.y * v.y;
    }

    public float Dot(GridPoint2 u, GridPoint2 v) {
        return u.row * v.row + u.column * v.column;
    }

    /// <summary>
    /// Like the Vector2 overload, this uses only x and y.
    /// </summary>
    public float Dot(Vector3 u, Vector3 v) {
        return u.x * v.x + u.y * v.y;
    }

    /// <summary>
    /// The z of the cross product u×v: positive when v turns counterclockwise from u and zero when
    /// they are parallel. Example: (1,0) and (0,1) give 1.
    /// </summary>
    public float Perp(Vector2 u, Vector2 v) {
        return u.x * v.y - u.y * v.x;
    }

    public float Perp(GridPoint2 u, GridPoint2 v) {
        return u.row * v.column - u.column * v.row;
    }

    public float Perp(Vector3 u, Vector3 v) {
        return u.x * v.y - u.y * v.x;
    }



    /// <summary>
    /// Clips the segment to the polygon in XY using each edge's crossing parameter along the
    /// segment. It returns true when any edge is crossed, with the outputs giving the kept part.
    /// </summary>
    public bool TryIntersectPolygon(Vector3[] convexPolygonVertexes, Vector3 segmentPoint0, Vector3 segmentPoint1,
                                    out Vector3 intersectionPoint0, out Vector3 intersectionPoint1) {

        // A zero-length segment reduces to a point test; both outputs are that point if it is
        // inside, and zero otherwise.
        if (IsVectorEqual(segmentPoint0, segmentPoint1)) {
            var isPointInP = IsPointInsidePolygon(convexPolygonVertexes, segmentPoint0);
            intersectionPoint0 = intersectionPoint1 = isPointInP ? segmentPoint0 : Vector3.zero;
            return isPointInP;
        }

        // Closes the loop by appending the first vertex. Array.Resize assigns a new array to the
        // local parameter, so the caller's array is left unchanged.
        if (convexPolygonVertexes[0] != convexPolygonVertexes[convexPolygonVertexes.Length - 1]) {
            Array.Resize(ref convexPolygonVertexes, convexPolygonVertexes.Length + 1);
            convexPolygonVertexes[convexPolygonVertexes.Length - 1] = convexPolygonVertexes[0];
        }
        float distance0 = 0;
        float distance1 = 1;
        bool isCrossed0 = false;
        bool isCrossed1 = false;
        var segmentVector = segmentPoint1 - segmentPoint0;
        for (int i = 0; i < convexPolygonVertexes.Length - 1; i++) {
            var a1a2 = convexPolygonVertexes[i + 1] - convexPolygonVertexes[i];
            var perp = Perp(segmentVector, a1a2);
            // An edge parallel to the segment, with perp within 0.001 of zero, cannot give a
            // single crossing.
            if (IsFloatZero(perp)) {
                continue;
            }
            
            // Solving segmentPoint0 + d1*segmentVector = vertex + d2*edge gives d1 along the
            // segment and d2 along the edge. Example: segment (0,0)-(10,0) and edge (5,-1)-(5,1)
            // give perp 20 and d1 = d2 = 0.5, a crossing at (5,0).
            var b1a1 = convexPolygonVertexes[i] - segmentPoint0;
            var d1 = Perp(b1a1, a1a2) / perp;
            var d2 = Perp(b1a1, segmentVector) / perp;
            
            if (0 <= d1 && d1 <= 1 && 0 <= d2 && d2 <= 1) {
                // The sign of perp tells which way the edge is crossed. Only the first crossing of
                // each sign is kept, and the loop stops once both are found.
                if (perp > 0) {
                    if (!isCrossed0) {
                        isCrossed0 = true;
                        distance0 = d1;
                    }
                } else {
                    if (!isCrossed1) {
                        isCrossed1 = true;
                        distance1 = d1;
                    }
                }

                if (isCrossed0 && isCrossed1) {
                    break;
                }
            }
        }

        if (isCrossed0 || isCrossed1) {
            // With one crossing, the end inside keeps its default: distance0 = 0 when the segment
            // only leaves, distance1 = 1 when it only enters.
            intersectionPoint0 = segmentPoint0 + distance0 * segmentVector;
            intersectionPoint1 = segmentPoint0 + distance1 * segmentVector;
        }
        else {
            // With no crossing, false is returned and the outputs are the segment's own ends,
            // whether the segment lies wholly inside or wholly outside.
            intersectionPoint0 = segmentPoint0;
            intersectionPoint1 = segmentPoint1;
        }
        
        return isCrossed1 || isCrossed0;
    }

    /// <summary>
    /// A cheap bounding-box rejection comes first. d1 runs from a1 toward a0 and d2 from b0 toward
    /// b1, and both ends are inclusive, so touching counts. Example: (0,0)-(2,2) against
    /// (0,2)-(2,0) gives perp 8 and d1 = d2 = 0.5, so true.
    /// </summary>
    public bool Intersect(Vector2 a0, Vector2 a1, Vector2 b0, Vector2 b1, float epsilon = 0.001f) {
        if (Mathf.Max(a0.x, a1.x) < Mathf.Min(b0.x, b1.x) ||
            Mathf.Max(b0.x, b1.x) < Mathf.Min(a0.x, a1.x) ||
            Mathf.Max(a0.y, a1.y) < Mathf.Min(b0.y, b1.y) ||
            Mathf.Max(b0.y, b1.y) < Mathf.Min(a0.y, a1.y)) {
           
            return false;
        }
        // a0-a1 = a, b1-b0 = b; b0-a1 = s
        Vector2 a = a0 - a1, b = b1 - b0;
        float perp = this.Perp(a, b);

        if (IsFloatZero(perp, epsilon)) {
            return false;   // Collinear or parallel lines never intersect
        }

        var s =  b0 - a1;
        float d1 = Perp(s, b) / perp;
        float d2 = Perp(s, a) / perp;
        if (0 <= d1 && d1 <= 1 && 0 <= d2 && d2 <= 1) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The same test on grid points, with row as x and column as y. It rejects on t before
    /// computing r.
    /// </summary>
    public bool Intersect(GridPoint2 a0, GridPoint2 a1, GridPoint2 b0, GridPoint2 b1, float epsilon = 0.001f) {
        if (Mathf.Max(a0.row, a1.row) < Mathf.Min(b0.row, b1.row) ||
            Mathf.Max(b0.row, b1.row) < Mathf.Min(a0.row, a1.row) ||
            Mathf.Max(a0.column, a1.column) < Mathf.Min(b0.column, b1.column) ||
            Mathf.Max(b0.column, b1.column) < Mathf.Min(a0.column, a1.column)) {
           
            return false;
        }
        
        // a0-a1 = a, b1-b0 = b; b0-a1 = s

        var a = new Vector2(a0.row - a1.row, a0.column - a1.column);
        var b = new Vector2(b1.row - b0.row, b1.column - b0.column);
        var perp = a.x * b.y - a.y * b.x;

        if (IsFloatZero(perp, epsilon)) {
            return false;   // Collinear or parallel lines never intersect
        }

        var s = new Vector2(b0.row - a1.row, b0.column - a1.column);
        float perpReverse = 1/perp;
        float t = (s.x * b.y - s.y * b.x) * perpReverse;
        if (t < 0 || 1 < t) {
            return false;
        }
        float r = (s.x * a.y - s.y * a.x) * perpReverse;
        return 0 <= r && r <= 1;
    }
}
