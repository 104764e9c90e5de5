using System.Collections.Generic;
using UnityEngine;

// Mesh subdivision: each pass splits every triangle into four through the midpoints of its edges.
public static class MeshHelper
{
    // level is the number of passes, so each triangle becomes 4^level triangles.
    public static void Subdivide(Mesh mesh, int level)
    {
        for (int i = 0; i < level; i++)
        {
            Subdivide4(mesh);
        }
    }

    // Triangles that share an edge share its midpoint vertex. Uvs and colours are carried over
    // (averaged at the midpoints) when the mesh has one per vertex.
    static void Subdivide4(Mesh mesh)
    {
        List<Vector3> vertices = new List<Vector3>(mesh.vertices);
        List<Vector2> uvs = new List<Vector2>(mesh.uv);
        List<Color32> colors = new List<Color32>(mesh.colors32);
        bool hasUVs = uvs.Count == vertices.Count;
        bool hasColors = colors.Count == vertices.Count;
        int[] triangles = mesh.triangles;
        int[] result = new int[triangles.Length * 4];
        Dictionary<long, int> midpoints = new Dictionary<long, int>();

        int GetMidpoint(int a, int b)
        {
            long key = a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
            int index;
            if (midpoints.TryGetValue(key, out index))
                return index;

            index = vertices.Count;
            vertices.Add(Vector3.Lerp(vertices[a], vertices[b], 0.5f));
            if (hasUVs)
                uvs.Add(new Vector2((uvs[a].x + uvs[b].x) * 0.5f, (uvs[a].y + uvs[b].y) * 0.5f));
            if (hasColors)
                colors.Add(Color.Lerp(colors[a], colors[b], 0.5f));
            midpoints.Add(key, index);
            return index;
        }

        for (int i = 0; i < triangles.Length; i += 3)
        {
            int v0 = triangles[i], v1 = triangles[i + 1], v2 = triangles[i + 2];
            int m01 = GetMidpoint(v0, v1), m12 = GetMidpoint(v1, v2), m20 = GetMidpoint(v2, v0);
            int[] split = { v0, m01, m20, v1, m12, m01, v2, m20, m12, m01, m12, m20 };
            split.CopyTo(result, i * 4);
        }

        mesh.vertices = vertices.ToArray();
        if (hasUVs)
            mesh.uv = uvs.ToArray();
        if (hasColors)
            mesh.colors32 = colors.ToArray();
        mesh.triangles = result;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
    }
}
