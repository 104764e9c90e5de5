/*
 * Builds a flat shape from ordered ground points, which are child transforms added with
 * AddPolyPoint. CreateRoundCorners replaces each corner with three new points and draws a contour
 * through them. CreateMesh and OptimizedMeshCreation triangulate a point list with Poly2Tri into
 * an XY-plane mesh on the MeshFilter. The UV methods read that mesh back, so a mesh builder must
 * run first. OptimizedMeshCreation reuses buffers between calls and leaves UVs empty, while
 * CreateMesh allocates fresh lists and computes UVs, normals and bounds.
 */
using System.Collections.Generic;
using Poly2Tri;
using UnityEngine;

[ExecuteInEditMode]
public class PolygonBuilding : MonoBehaviour
{
	public MeshFilter m_MeshFilter;
	public MeshRenderer m_MeshRenderer;

	/// <summary>
	/// Ground points in outline order; each is parented to this object, so its localPosition is
	/// relative to the building.
	/// </summary>
	public List<Transform> m_GroundVertexes = new List<Transform>();
	public List<Transform> m_RoundedGroundVertexes = new List<Transform>();

	public bool m_ShowOutline = true;
	private bool m_EnabledIcons = true;
	/// <summary>
	/// Distance from each corner at which CreateRoundCorners cuts both edges; an edge shorter than
	/// this is cut at the neighbouring corner.
	/// </summary>
	public float m_Offset = 0.1f;

	#region CacheOptimization

	private PolygonPoint[] m_ChachedPoints;
	/// <summary>
	/// Reused mesh buffers; OptimizedMeshCreation clears and refills them only when the triangle
	/// count changes, otherwise it overwrites them in place.
	/// </summary>
	private List<Vector3> m_CachedVertices = new List<Vector3>();
	private List<int> m_CachedIndices = new List<int>();

	#endregion

	#region Generate

	/// <summary>
	/// Each reference is refreshed when its component had to be added, and the mesh filter also
	/// when its field is empty; an assigned field stays as it is.
	/// </summary>
	private void CheckComponents()
	{
		if (GetComponent<MeshRenderer>() == null)
		{
			this.gameObject.AddComponent<MeshRenderer>();
			m_MeshRenderer = this.GetComponent<MeshRenderer>();
		}

		if (GetComponent<MeshFilter>() == null)
		{
			this.gameObject.AddComponent<MeshFilter>();
			m_MeshFilter = this.GetComponent<MeshFilter>();
		}
		else if (m_MeshFilter == null)
		{
			m_MeshFilter = this.GetComponent<MeshFilter>();
		}
	}

	public void AddPolyPoint()
	{
		AddPoint(ref m_GroundVertexes, IconManager.LabelIcon.Gray);
	}

	private void AddPoint(ref List<Transform> list, IconManager.LabelIcon icon)
	{
		// The new point starts on the last one, or at the building's origin when there is none.
		Vector3 pos = list.Count > 0 ? list[list.Count - 1].localPosition : Vector3.zero;
		GameObject point = new GameObject();
		list.Add(point.transform);
		// Count is read after the Add, so names are 1-based: the first point is named "1".
		point.name = list.Count.ToString();
		point.transform.parent = gameObject.transform;
		point.transform.localPosition = pos;
		IconManager.SetIcon(point, icon);
	}

	/// <summary>
	/// Each call adds a new child holding a LineRendererContours for the given points; earlier
	/// contour children are left in place.
	/// </summary>
	public void CreateContour(List<Transform> points)
	{
		GameObject outlineObj = new GameObject();

		outlineObj.transform.SetParent(this.transform);
		outlineObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.1f);

		LineRendererContours lineCont = outlineObj.AddComponent<LineRendererContours>();

		lineCont.SetVertices(points);

		lineCont.CreateContours();
	}

	/// <summary>
	/// Turns each ground corner into three new child points (a cut toward each neighbour and a
	/// bulge between them) and draws them as one contour; points from earlier calls leave the list
	/// but stay in the hierarchy.
	/// </summary>
	public void CreateRoundCorners()
	{
		Transform firstPoint = null;

		int index = 0;

		// A new call makes a new outline, so the points of an earlier one are not kept in it.
		m_RoundedGroundVertexes.Clear();

		for (int i = 0; i < m_GroundVertexes.Count; i++)
		{
			// C# % keeps the dividend's sign, so with several points i = 0 gives -1 here and the
			// next step wraps it: with 4 points it becomes 3.
			int prevIndex = ((i - 1) % m_GroundVertexes.Count);
			int nextIndex = (i + 1) % m_GroundVertexes.Count;

			prevIndex = prevIndex < 0 ? m_GroundVertexes.Count + prevIndex : prevIndex;

			GameObject prevCut = new GameObject();

			// Steps from the corner toward its neighbour by at most m_Offset. Example: corner
			// (2,0), previous (0,0), offset 0.1 gives (1.9,0).
			prevCut.transform.position = m_GroundVertexes[i].position - Vector3.ClampMagnitude(m_GroundVertexes[i].position - m_GroundVertexes[prevIndex].position, m_Offset);
			// SetParent keeps the world position just set, since worldPositionStays defaults to
			// true.
			prevCut.transform.SetParent(this.transform);

			prevCut.name = index.ToString();
			index++;

			GameObject nextCut = new GameObject();

			nextCut.transform.position = m_GroundVertexes[i].position - Vector3.ClampMagnitude(m_GroundVertexes[i].position - m_GroundVertexes[nextIndex].position, m_Offset);
			nextCut.transform.SetParent(this.transform);

			nextCut.name = index.ToString();
			index++;

			GameObject bulge = new GameObject();

			Vector3 midPoint = (prevCut.transform.position + nextCut.transform.position) / 2.0f;

			// Pulls 60% of the way from the corner toward the cuts' midpoint. Example: cuts
			// (1.9,0) and (2,0.1) around corner (2,0) give midpoint (1.95,0.05) and bulge
			// (1.97,0.03).
			bulge.transform.position = Vector3.Lerp(m_GroundVertexes[i].position, midPoint, 0.6f);
			bulge.transform.SetParent(this.transform);

			bulge.name = index.ToString();
			index++;

			// The first corner's incoming point is held back and added at the end, so
			// the list starts on the bulge and the contour closes.
			if (i != 0)
			{
				m_RoundedGroundVertexes.Add(prevCut.transform);
			}
			else
			{
				firstPoint = prevCut.transform;
			}
			m_RoundedGroundVertexes.Add(bulge.transform);
			m_RoundedGroundVertexes.Add(nextCut.transform);
		}

		m_RoundedGroundVertexes.Add(firstPoint);

		CreateContour(m_RoundedGroundVertexes);
	}

	/// <summary>
	/// Triangulates the x and y of the points, local by default or world with useGlobalPosition,
	/// into a mesh with its own three vertices per triangle and no UVs or normals.
	/// </summary>
	public void OptimizedMeshCreation(List<Transform> GroundPoints, bool useGlobalPosition = false)
	{
		// The array is reallocated when missing, empty or of a different length; otherwise it is
		// overwritten in place.
		if (m_ChachedPoints == null)
		{
			m_ChachedPoints = new PolygonPoint[GroundPoints.Count];
		}

		if (m_ChachedPoints.Length == 0)
		{
			m_ChachedPoints = new PolygonPoint[GroundPoints.Count];
		}

		if (m_ChachedPoints.Length != GroundPoints.Count)
		{
			m_ChachedPoints = new PolygonPoint[GroundPoints.Count];
		}

		for (int i = 0; i < m_ChachedPoints.Length; i++)
		{
			if (useGlobalPosition)
			{
				m_ChachedPoints[i] = new PolygonPoint(GroundPoints[i].position.x, GroundPoints[i].position.y);

			}
			else
			{
				m_ChachedPoints[i] = new PolygonPoint(GroundPoints[i].localPosition.x, GroundPoints[i].localPosition.y);
			}
		}

		Polygon polygon = new Polygon(m_ChachedPoints);

		P2T.Triangulate(polygon);

		int index = 0;
		int arrayIndex = 0;

		// Buffers hold three entries per triangle: a pentagon gives 3 triangles and 9 entries, and
		// a later pentagon overwrites those 9 instead of clearing.
		bool cacheCreation = polygon.Triangles.Count * 3 != m_CachedVertices.Count;

		if (cacheCreation)
		{
			m_CachedVertices.Clear();
			m_CachedIndices.Clear();
		}

		foreach (DelaunayTriangle delaunayTri in polygon.Triangles)
		{
			var first = delaunayTri.Points[0];
			// Each triangle is walked from Points[0] with PointCWFrom twice, so all triangles
			// share one winding and face the same way.
			var second = delaunayTri.PointCWFrom(first);
			var third = delaunayTri.PointCWFrom(second);

			if (cacheCreation)
			{
				m_CachedVertices.Add(new Vector3(first.Xf, first.Yf, 0));
				m_CachedVertices.Add(new Vector3(second.Xf, second.Yf, 0));
				m_CachedVertices.Add(new Vector3(third.Xf, third.Yf, 0));

				m_CachedIndices.Add(index++);
				m_CachedIndices.Add(index++);
				m_CachedIndices.Add(index++);
			}
			else
			{
				m_CachedVertices[arrayIndex] = new Vector3(first.Xf, first.Yf, 0);
				m_CachedIndices[arrayIndex] = index++;
				arrayIndex++;

				m_CachedVertices[arrayIndex] = new Vector3(second.Xf, second.Yf, 0);
				m_CachedIndices[arrayIndex] = index++;
				arrayIndex++;

				m_CachedVertices[arrayIndex] = new Vector3(third.Xf, third.Yf, 0);
				m_CachedIndices[arrayIndex] = index++;
				arrayIndex++;
			}
		}

		Mesh msh = new Mesh();

		msh.vertices = m_CachedVertices.ToArray();
		msh.triangles = m_CachedIndices.ToArray();

		CheckComponents();

		// Destroy is only used in play mode, as Unity does not allow it in edit mode; there the
		// old mesh is just replaced.
		if (Application.isPlaying && m_MeshFilter.sharedMesh != null)
		{
			Destroy(m_MeshFilter.sharedMesh);
		}

		m_MeshFilter.sharedMesh = msh;
	}

	public void CreateMesh(List<Transform> GroundPoints, bool useGlobalPosition = false)
	{
		PolygonPoint[] points = new PolygonPoint[GroundPoints.Count];

		for (int i = 0; i < points.Length; i++)
		{
			if (useGlobalPosition)
			{
				points[i] = new PolygonPoint(GroundPoints[i].position.x, GroundPoints[i].position.y);

			}
			else
			{
				points[i] = new PolygonPoint(GroundPoints[i].localPosition.x, GroundPoints[i].localPosition.y);
			}
		}

		Polygon polygon = new Polygon(points);

		P2T.Triangulate(polygon);

		List<Vector3> vertices = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> indices = new List<int>();

		int index = 0;

		foreach (DelaunayTriangle delaunayTri in polygon.Triangles)
		{
			var first = delaunayTri.Points[0];
			var second = delaunayTri.PointCWFrom(first);
			var third = delaunayTri.PointCWFrom(second);

			vertices.Add(new Vector3(first.Xf, first.Yf, 0));
			vertices.Add(new Vector3(second.Xf, second.Yf, 0));
			vertices.Add(new Vector3(third.Xf, third.Yf, 0));

			indices.Add(index++);
			indices.Add(index++);
			indices.Add(index++);
		}

		// vertices[0] seeds the bounding box, so at least one triangle is required.
		Vector2 maxPos = new Vector2(vertices[0].x, vertices[0].y);
		Vector2 minPos = new Vector2(vertices[0].x, vertices[0].y);

		foreach (Vector3 ver in vertices)
		{
			if (ver.x < minPos.x)
			{
				minPos.x = ver.x;
			}
			if (ver.y < minPos.y)
			{
				minPos.y = ver.y;
			}
			if (ver.x > maxPos.x)
			{
				maxPos.x = ver.x;
			}
			if (ver.y > maxPos.y)
			{
				maxPos.y = ver.y;
			}
		}

		foreach (Vector3 ver in vertices)
		{
			// Stretches the XY bounding box over 0..1 on each axis. Example: x spanning 2 to 6
			// puts a vertex at x = 3 at u = 0.25.
			uv.Add(new Vector2((ver.x - minPos.x) / (maxPos.x - minPos.x), (ver.y - minPos.y) / (maxPos.y - minPos.y)));
		}

		Mesh msh = new Mesh();

		msh.vertices = vertices.ToArray();
		msh.uv = uv.ToArray();
		msh.triangles = indices.ToArray();
		msh.RecalculateNormals();
		msh.RecalculateBounds();

		CheckComponents();

		if (Application.isPlaying && m_MeshFilter.sharedMesh != null)
		{
			Destroy(m_MeshFilter.sharedMesh);
		}

		m_MeshFilter.sharedMesh = msh;
	}

	/// <summary>
	/// Requires exactly 6 vertices, as CreateMesh gives for a four-point outline, and rounds each
	/// UV to the nearest whole value, so (0.7, 0.2) becomes (1, 0).
	/// </summary>
	public void CubicUVMapping()
	{
		// Reads the filter through GetComponent, not m_MeshFilter, so a MeshFilter must already
		// exist.
		Mesh sourceMesh = this.GetComponent<MeshFilter>().sharedMesh;

		if (sourceMesh.vertexCount != 6)
		{
			Debug.Log("Mesh must have 4 vertices! " + sourceMesh.vertexCount);
			return;
		}

		Vector2[] uvs = sourceMesh.uv;

		for (int i = 0; i < uvs.Length; i++)
		{
			Debug.Log("Convert " + uvs[i].x + ":" + uvs[i].y + " to " + new Vector2(Mathf.Round(uvs[i].x), Mathf.Round(uvs[i].y)));
			uvs[i] = new Vector2(Mathf.Round(uvs[i].x), Mathf.Round(uvs[i].y));
		}

		Mesh msh = new Mesh();

		msh.vertices = sourceMesh.vertices;
		msh.uv = uvs;
		msh.triangles = sourceMesh.triangles;
		msh.RecalculateNormals();
		msh.RecalculateBounds();

		CheckComponents();

		m_MeshFilter.sharedMesh = msh;
	}

	/// <summary>
	/// Recomputes UVs of the current mesh by stretching its XY bounding box over 0..1, the same
	/// mapping CreateMesh uses.
	/// </summary>
	public void PlanarUVMapping()
	{
		Mesh sourceMesh = this.GetComponent<MeshFilter>().sharedMesh;

		// One UV per vertex, also for a mesh built without UVs (OptimizedMeshCreation).
		Vector2[] uvs = new Vector2[sourceMesh.vertexCount];
		Vector3[] points = sourceMesh.vertices;

		Vector3 minPoints = points[0];
		Vector3 maxPoints = points[0];

		for (int i = 0; i < points.Length; i++)
		{
			if (points[i].x < minPoints.x)
			{
				minPoints.x = points[i].x;
			}
			if (points[i].y < minPoints.y)
			{
				minPoints.y = points[i].y;
			}
			if (points[i].x > maxPoints.x)
			{
				maxPoints.x = points[i].x;
			}
			if (points[i].y > maxPoints.y)
			{
				maxPoints.y = points[i].y;
			}
		}

		for (int i = 0; i < uvs.Length; i++)
		{
			// The square root of a square is the absolute value, so this is (x - min) / (max -
			// min); x = 3 in 2..6 gives 0.25.
			uvs[i].x = Mathf.Sqrt(Mathf.Pow(points[i].x - minPoints.x, 2)) / Mathf.Sqrt(Mathf.Pow(maxPoints.x - minPoints.x, 2));
			uvs[i].y = Mathf.Sqrt(Mathf.Pow(points[i].y - minPoints.y, 2)) / Mathf.Sqrt(Mathf.Pow(maxPoints.y - minPoints.y, 2));
			Debug.Log(uvs[i]);
		}

		Mesh msh = new Mesh();

		msh.vertices = sourceMesh.vertices;
		msh.uv = uvs;
		msh.triangles = sourceMesh.triangles;
		msh.RecalculateNormals();
		msh.RecalculateBounds();
		CheckComponents();
		m_MeshFilter.sharedMesh = msh;
	}

	public void Reset()
	{
		List<Transform> groundVertexes = new List<Transform>(m_GroundVertexes);

		m_GroundVertexes.Clear();

		for (int i = 0; i < groundVertexes.Count; i++)
		{
		}
	}

	public void ToggleIcons()
	{
		m_EnabledIcons = !m_EnabledIcons;

		for (int i = 0; i < m_GroundVertexes.Count; i++)
		{
			if (m_EnabledIcons)
			{
				IconManager.SetIcon(m_GroundVertexes[i].gameObject, IconManager.LabelIcon.Gray);
			}
			else
			{
				IconManager.RemoveIcon(m_GroundVertexes[i].gameObject);
			}
		}
	}
	#endregion
}
