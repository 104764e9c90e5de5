// Stand-in for Poly2Tri: triangulates a simple polygon (ear clipping) behind the Poly2Tri API PolygonBuilding calls.
using System.Collections.Generic;

namespace Poly2Tri
{
	public class TriangulationPoint
	{
		public double X, Y;
		public TriangulationPoint(double x, double y) { X = x; Y = y; }
		public float Xf { get { return (float)X; } }
		public float Yf { get { return (float)Y; } }
	}

	public class PolygonPoint : TriangulationPoint
	{
		public PolygonPoint(double x, double y) : base(x, y) { }
	}

	// Points are kept counter-clockwise, as in Poly2Tri.
	public class DelaunayTriangle
	{
		public readonly TriangulationPoint[] Points;
		public DelaunayTriangle(TriangulationPoint a, TriangulationPoint b, TriangulationPoint c) { Points = new[] { a, b, c }; }
		public TriangulationPoint PointCWFrom(TriangulationPoint p) { return Points[(System.Array.IndexOf(Points, p) + 2) % 3]; }
	}

	public class Polygon
	{
		public readonly IList<PolygonPoint> Points;
		public IList<DelaunayTriangle> Triangles { get; private set; }
		public Polygon(IList<PolygonPoint> points) { Points = points; Triangles = new List<DelaunayTriangle>(); }
		internal void SetTriangles(List<DelaunayTriangle> triangles) { Triangles = triangles; }
	}

	public static class P2T
	{
		static double Cross(TriangulationPoint a, TriangulationPoint b, TriangulationPoint c) { return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X); }

		/// <summary>
		/// Ear clipping in this stub, so the triangles need not be Delaunay, unlike the output of
		/// Poly2Tri's constrained Delaunay sweep. A vertex that lies on a straight edge is also
		/// dropped here without a triangle.
		/// </summary>
		public static void Triangulate(Polygon p)
		{
			List<TriangulationPoint> ring = new List<TriangulationPoint>(p.Points);
			double area = 0;
			for (int i = 0; i < ring.Count; i++)
				area += ring[i].X * ring[(i + 1) % ring.Count].Y - ring[(i + 1) % ring.Count].X * ring[i].Y;
			if (area < 0)
				ring.Reverse();

			List<DelaunayTriangle> triangles = new List<DelaunayTriangle>();
			while (ring.Count >= 3)
			{
				bool clipped = false;
				for (int i = 0; i < ring.Count && !clipped; i++)
				{
					TriangulationPoint a = ring[(i + ring.Count - 1) % ring.Count], b = ring[i], c = ring[(i + 1) % ring.Count];
					double turn = Cross(a, b, c);
					if (turn < 0)
						continue;
					if (turn > 0)
					{
						bool empty = true;
						foreach (TriangulationPoint q in ring)
							if (q != a && q != b && q != c && Cross(a, b, q) >= 0 && Cross(b, c, q) >= 0 && Cross(c, a, q) >= 0)
							{
								empty = false;
								break;
							}
						if (!empty)
							continue;
						triangles.Add(new DelaunayTriangle(a, b, c));
					}
					ring.RemoveAt(i);
					clipped = true;
				}
				if (!clipped)
					break;
			}
			p.SetTriangles(triangles);
		}
	}
}
