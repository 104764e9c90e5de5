/*
 * Builds a quad mesh from child point transforms, in the editor as well as at play, and gives it
 * to this object's MeshFilter. Start seeds four sample child points. CreateMesh reads their
 * positions relative to the object and splits the quad into two triangles, with the winding set by
 * m_MiroredTriangle. It then adds fixed corner UVs, subdivides the mesh and assigns it, after
 * CheckComponents has added any missing MeshRenderer or MeshFilter.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class CreateCube : MonoBehaviour
{
    public MeshFilter m_MeshFilter;
    public MeshRenderer m_MeshRenderer;
    public List<Transform> m_GroundVertexes = new List<Transform>();
    public bool m_MiroredTriangle;

    void CheckComponents()
    {
        if (GetComponent<MeshRenderer>() == null)
        {
            gameObject.AddComponent<MeshRenderer>();
            // m_MeshRenderer is only filled in when the renderer had to be added here.
            m_MeshRenderer = GetComponent<MeshRenderer>();
        }
        if (GetComponent<MeshFilter>() == null)
        {
            gameObject.AddComponent<MeshFilter>();
            m_MeshFilter = GetComponent<MeshFilter>();
        }
        else if (m_MeshFilter == null)
        {
            m_MeshFilter = GetComponent<MeshFilter>();
        }
    }

    /// <summary>
    /// Start adds four sample children, at local (0,0), (2,0), (1,1) and (0,1), unless the object
    /// already has its points (Start runs again in the editor and on a loaded or copied object).
    /// </summary>
    void Start()
    {
        if (m_GroundVertexes.Count > 0)
            return;
        //For example
        AddPoint(ref m_GroundVertexes, new Vector3(0, 0, 0), IconManager.LabelIcon.Gray);
        AddPoint(ref m_GroundVertexes, new Vector3(2, 0, 0), IconManager.LabelIcon.Gray);
        AddPoint(ref m_GroundVertexes, new Vector3(1, 1, 0), IconManager.LabelIcon.Gray);
        AddPoint(ref m_GroundVertexes, new Vector3(0, 1, 0), IconManager.LabelIcon.Gray);

    }

    /// <summary>
    /// Linear interpolation: returns A at t = 0, B at t = 1 and the midpoint at t = 0.5. P is not
    /// read.
    /// </summary>
    Vector3 GetPointOnLineWithFactor(Vector3 A, Vector3 B, Vector3 P, float t)
    {
        Vector3 AB = B - A;
        return A + AB * t;
    }

    /// <summary>
    /// Each point is a new child named by its 1-based position in the list, so the first is "1". It
    /// is placed in local space and given an editor label icon.
    /// </summary>
    void AddPoint(ref List<Transform> list, Vector3 pos, IconManager.LabelIcon icon)
    {
        GameObject point = new GameObject();
        list.Add(point.transform);
        point.name = list.Count.ToString();
        point.transform.parent = gameObject.transform;
        point.transform.localPosition = pos;
        IconManager.SetIcon(point, icon);
    }

    public void CreateMesh()
    {
        //Get vertex positions
        Vector3[] pos = m_GroundVertexes.Select(x => x.position - transform.position).ToArray();

        Vector2[] textureCoords = new Vector2[4];
        int[] vertTriPoints = new int[6];

        //Sample for texture mapping
        textureCoords[0] = new Vector2(0, 0);
        textureCoords[1] = new Vector2(1, 0);
        textureCoords[2] = new Vector2(1, 1);
        textureCoords[3] = new Vector2(0, 1);

        // Points on triangle  
        if (m_MiroredTriangle)
        {
            vertTriPoints[0] = 0;
            vertTriPoints[1] = 2;
            vertTriPoints[2] = 1;

            vertTriPoints[3] = 0;
            vertTriPoints[4] = 3;
            vertTriPoints[5] = 2;
        }
        else
        {
            vertTriPoints[0] = 3;
            vertTriPoints[1] = 1;
            vertTriPoints[2] = 0;

            vertTriPoints[3] = 3;
            vertTriPoints[4] = 2;
            vertTriPoints[5] = 1;
        }
        Mesh mesh = new Mesh();
        mesh.vertices = pos.ToArray();
        mesh.uv = textureCoords.ToArray();
        mesh.triangles = vertTriPoints.ToArray();

        mesh.RecalculateNormals();
        mesh.RecalculateBounds();

        // Makes sure m_MeshFilter is set before the mesh is assigned below.
        CheckComponents();
        MeshHelper.Subdivide(mesh, 6);

        // A new Mesh is built on every call and replaces the filter's shared mesh.
        m_MeshFilter.sharedMesh = mesh;
    }
}
