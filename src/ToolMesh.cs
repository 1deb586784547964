/*
 * Builds and refills Unity meshes from lists of 2D polygons. Each polygon's vertices are added to
 * one shared list and triangulated on their own, and its triangle indexes are shifted by the
 * number of vertices before it. Vertices get z = 0. UVs come from dividing x and y by the map
 * size, and normals are recalculated. UpdateMesh also recalculates tangents; CreateMesh does not.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ToolMesh {
    public ToolMesh() {}
    public static ToolMesh CreateInstance() {
        return new ToolMesh();
    }


    public Mesh CreateMesh(string name, List<List<Vector2>> polygons) {
        Vector3[] vertices;
        int[] triangles;
        CreateVerticesAndTriangles(out vertices, out triangles, polygons);
        return CreateMesh(vertices, triangles, name);
    }
    public Mesh CreateMesh(Vector3[] vertices, int[] triangles, string name = "NewMesh") {
        var uvs = GetUvs(vertices);
        var mesh = new Mesh {
                                name = name,
                                vertices = vertices,
                                triangles = triangles,
                                uv = uvs
                            };
        mesh.RecalculateNormals();
        return mesh;
    }

    public void UpdateMesh(Mesh mesh, string name, List<List<Vector2>> polygons) {
        Vector3[] vertices;
        int[] triangles;
        CreateVerticesAndTriangles(out vertices, out triangles, polygons);
        UpdateMesh(mesh, vertices, triangles, name);
    }
    public void UpdateMesh(Mesh mesh, Vector3[] vertices, int[] triangles, string name = "NewMesh") {
        // Clearing first removes the old triangles, so setting fewer vertices than before leaves
        // no index pointing past the new vertex list.
        mesh.Clear();
        mesh.name = name;
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.uv = GetUvs(vertices);
        mesh.RecalculateNormals();

        Tool.Math.RecalculateTangents(mesh);
    }

    /// <param name="polygons">Vertex0,1,2 - one polygon</param>
    public void CreateVerticesAndTriangles(out Vector3[] vertices, out int[] triangles, List<List<Vector2>> polygons) {
        var resultVertices = new List<Vector2>();
        var resultTriangles = new List<int>();
        for (int i = 0; i < polygons.Count; i++) {
            // Example: after a 4-vertex polygon, the next polygon's local index 0 becomes 4.
            var prevVertexCount = resultVertices.Count;
            var polygon = polygons[i];
            resultVertices.AddRange(polygon);

            var polygonTriangles = GetTriangles(polygon);
            for (int j = 0; j < polygonTriangles.Length; j++) {
                resultTriangles.Add(polygonTriangles[j]+prevVertexCount);
            }
        }


        vertices = new Vector3[resultVertices.Count];
        for (int i = 0; i < resultVertices.Count; i++) {
            vertices[i] = new Vector3(resultVertices[i].x, resultVertices[i].y);
        }
        triangles = resultTriangles.ToArray();
    }

    private int[] GetTriangles(List<Vector2> polygon) {
        // A 4-vertex polygon is split along the diagonal between vertices 1 and 3, into (0,1,3)
        // and (3,1,2); any other count goes to Tool.Triangulator.
        return polygon.Count == 4
                        ? new [] {0, 1, 3, 3, 1, 2}
                        : Tool.Triangulator.Triangulate(polygon);
    }

    private Vector2[] GetUvs(IList<Vector3> vertices) {
        var uvs = new Vector2[vertices.Count];
        var size = Game.MapCore.Size;
        for (int i = 0; i < vertices.Count; i++) {
            var v = vertices[i];
            // UVs run from 0 to 1 across the map: x over columns and y over rows. Example: a size
            // of 100 rows by 50 columns maps (25,50) to (0.5,0.5).
            uvs[i] = new Vector2(v.x/size.column, v.y/size.row);
        }
        return uvs;
    }
}
