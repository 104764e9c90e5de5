// Stand-in for the Unity engine (UnityEngine): 2D colliders, Rigidbody2D, Physics2D queries and trigger messages, Physics (3D), Camera.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		[SerializeField] bool m_IsTrigger;
		[SerializeField] Vector2 m_Offset;

		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }

		public Bounds bounds
		{
			get
			{
				Vector2[] p = GetWorldPoints();
				float z = transform.position.z;
				if (p.Length == 0) return new Bounds(new Vector3(transform.position.x, transform.position.y, z), Vector3.zero);
				Bounds b = new Bounds(new Vector3(p[0].x, p[0].y, z), Vector3.zero);
				foreach (Vector2 v in p) b.Encapsulate(new Vector3(v.x, v.y, z));
				return b;
			}
		}

		internal virtual Vector2[] GetLocalPoints() { return new Vector2[0]; }

		internal Vector2[] GetWorldPoints()
		{
			Vector2[] p = GetLocalPoints();
			Vector2[] w = new Vector2[p.Length];
			for (int i = 0; i < p.Length; i++) w[i] = transform.TransformPoint(new Vector3(p[i].x + m_Offset.x, p[i].y + m_Offset.y, 0f));
			return w;
		}

		internal Rigidbody2D body { get { return GetComponentInParent<Rigidbody2D>(); } }

		internal override void OnEnabledChanged() { if (!isActiveAndEnabled) Physics2D.ExitAll(this, null); }
		internal override void OnDestroyInternal() { Physics2D.ExitAll(this, this); }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		[SerializeField] Vector2 m_Size = new Vector2(1f, 1f);

		public Vector2 size { get { return m_Size; } set { m_Size = value; } }

		internal override Vector2[] GetLocalPoints()
		{
			float x = m_Size.x * 0.5f, y = m_Size.y * 0.5f;
			return new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) };
		}
	}

	public sealed class PolygonCollider2D : Collider2D
	{
		[SerializeField] Vector2[] m_Points = new Vector2[0];

		public Vector2[] points { get { return (Vector2[])m_Points.Clone(); } set { m_Points = (Vector2[])value.Clone(); } }

		internal override Vector2[] GetLocalPoints() { return m_Points; }
	}

	public sealed class Rigidbody2D : Component
	{
		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}
	}

	public struct RaycastHit2D
	{
		Collider2D m_Collider;
		Vector2 m_Point;
		float m_Distance;

		internal RaycastHit2D(Collider2D collider, Vector2 point, float distance) { m_Collider = collider; m_Point = point; m_Distance = distance; }

		public Collider2D collider { get { return m_Collider; } }
		public Vector2 point { get { return m_Point; } set { m_Point = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }

		public Transform transform
		{
			get
			{
				if (m_Collider == null) return null;
				Rigidbody2D b = m_Collider.body;
				return b != null ? b.transform : m_Collider.transform;
			}
		}

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public class Physics2D
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;

		struct Pair : IEquatable<Pair>
		{
			public Collider2D a, b;
			public bool Equals(Pair o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) || ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a); }
			public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
			public override int GetHashCode() { return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b); }
		}

		static HashSet<Pair> s_Pairs = new HashSet<Pair>();

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			Vector2 d = direction.normalized;
			RaycastHit2D best = new RaycastHit2D();
			float bestT = float.PositiveInfinity;
			foreach (Collider2D c in Colliders(layerMask))
			{
				Vector2[] p = c.GetWorldPoints();
				float t = Inside(p, origin) ? 0f : RayToEdges(p, origin, d);
				if (t <= distance && t < bestT) { bestT = t; best = new RaycastHit2D(c, origin + d * t, t); }
			}
			return best;
		}

		public static RaycastHit2D GetRayIntersection(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit2D[] hits = GetRayIntersectionAll(ray, distance, layerMask);
			return hits.Length > 0 ? hits[0] : new RaycastHit2D();
		}

		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			Vector3 o = ray.origin, d = ray.direction;
			if (d.z == 0f) return hits.ToArray();
			foreach (Collider2D c in Colliders(layerMask))
			{
				float t = (c.transform.position.z - o.z) / d.z;
				Vector3 p = o + d * t;
				if (t >= 0f && t <= distance && Inside(c.GetWorldPoints(), p)) hits.Add(new RaycastHit2D(c, p, t));
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		internal static void StepTriggers()
		{
			List<Collider2D> cols = Colliders(AllLayers);
			Vector2[][] shapes = cols.Select(c => c.GetWorldPoints()).ToArray();
			Rigidbody2D[] bodies = cols.Select(c => c.body).ToArray();
			HashSet<Pair> now = new HashSet<Pair>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
					if ((cols[i].isTrigger || cols[j].isTrigger) && (bodies[i] != null || bodies[j] != null) && bodies[i] != bodies[j] && Overlap(shapes[i], shapes[j]))
						now.Add(new Pair { a = cols[i], b = cols[j] });
			List<Pair> exits = s_Pairs.Where(p => !now.Contains(p)).ToList();
			List<Pair> enters = now.Where(p => !s_Pairs.Contains(p)).ToList();
			List<Pair> stays = now.Where(p => s_Pairs.Contains(p)).ToList();
			s_Pairs = now;
			foreach (Pair p in exits) Send(p, "OnTriggerExit2D", null);
			foreach (Pair p in enters) if (s_Pairs.Contains(p)) Send(p, "OnTriggerEnter2D", null);
			foreach (Pair p in stays) if (s_Pairs.Contains(p)) Send(p, "OnTriggerStay2D", null);
		}

		internal static void Reset() { s_Pairs.Clear(); }

		internal static void ExitAll(Collider2D c, Collider2D skip)
		{
			foreach (Pair p in s_Pairs.Where(p => ReferenceEquals(p.a, c) || ReferenceEquals(p.b, c)).ToList())
			{
				s_Pairs.Remove(p);
				Send(p, "OnTriggerExit2D", skip);
			}
		}

		static void Send(Pair p, string message, Collider2D skip)
		{
			Deliver(p.a, p.b, message, skip);
			Deliver(p.b, p.a, message, skip);
		}

		static void Deliver(Collider2D to, Collider2D other, string message, Collider2D skip)
		{
			if (ReferenceEquals(to, skip) || !to || !to.gameObject.activeInHierarchy) return;
			to.gameObject.SendMessageToAll(message, other);
			Rigidbody2D b = to.body;
			if (b != null && b.gameObject != to.gameObject) b.gameObject.SendMessageToAll(message, other);
		}

		static List<Collider2D> Colliders(int mask)
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
				if (c.isActiveAndEnabled && (mask & (1 << c.gameObject.layer)) != 0) list.Add(c);
			return list;
		}

		static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

		static bool Inside(Vector2[] poly, Vector2 p)
		{
			bool inside = false;
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
				if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
					inside = !inside;
			return inside;
		}

		static float RayToEdges(Vector2[] poly, Vector2 o, Vector2 d)
		{
			float best = float.PositiveInfinity;
			for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
			{
				Vector2 a = poly[j], e = poly[i] - poly[j];
				float den = Cross(d, e);
				if (Mathf.Abs(den) < 1e-9f) continue;
				float t = Cross(a - o, e) / den, s = Cross(a - o, d) / den;
				if (t >= 0f && s >= 0f && s <= 1f && t < best) best = t;
			}
			return best;
		}

		static bool Segments(Vector2 p1, Vector2 p2, Vector2 q1, Vector2 q2)
		{
			float d1 = Cross(q2 - q1, p1 - q1), d2 = Cross(q2 - q1, p2 - q1), d3 = Cross(p2 - p1, q1 - p1), d4 = Cross(p2 - p1, q2 - p1);
			if (d1 * d2 > 0f || d3 * d4 > 0f) return false;
			if (d1 != 0f || d2 != 0f) return true;
			return Math.Max(Math.Min(p1.x, p2.x), Math.Min(q1.x, q2.x)) <= Math.Min(Math.Max(p1.x, p2.x), Math.Max(q1.x, q2.x))
				&& Math.Max(Math.Min(p1.y, p2.y), Math.Min(q1.y, q2.y)) <= Math.Min(Math.Max(p1.y, p2.y), Math.Max(q1.y, q2.y));
		}

		static bool Overlap(Vector2[] a, Vector2[] b)
		{
			if (a.Length == 0 || b.Length == 0) return false;
			for (int i = 0, j = a.Length - 1; i < a.Length; j = i++)
				for (int k = 0, l = b.Length - 1; k < b.Length; l = k++)
					if (Segments(a[j], a[i], b[l], b[k])) return true;
			return Inside(a, b[0]) || Inside(b, a[0]);
		}
	}

	public class Collider : Component
	{
	}

	public struct RaycastHit
	{
		/// <summary>
		/// Both properties always give null in this stub, while Unity's RaycastHit reports the
		/// collider that was struck and its transform.
		/// </summary>
		public Collider collider { get { return null; } }
		public Transform transform { get { return null; } }
	}

	public class Physics
	{
		/// <summary>
		/// Unlike Unity, which casts against 3D colliders, this stub never hits anything: it always
		/// returns false and leaves hitInfo empty.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public sealed class Camera : Behaviour
	{
		[SerializeField] bool m_Orthographic = true;
		[SerializeField] float m_OrthographicSize = 5f;

		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Unlike Unity, whose Camera.main is null when no enabled camera carries the MainCamera
		/// tag, this stub falls back to the first active and enabled camera it finds.
		/// </summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
				{
					if (!c.isActiveAndEnabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		/// <summary>
		/// This stub always maps through an axis-aligned orthographic view and ignores the
		/// orthographic flag and the camera's rotation, while Unity uses a perspective projection
		/// when orthographic is false.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(0.5f + (position.x - c.x) / (2f * m_OrthographicSize * aspect), 0.5f + (position.y - c.y) / (2f * m_OrthographicSize), position.z - c.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x / Screen.width - 0.5f) * 2f * m_OrthographicSize * aspect,
				c.y + (position.y / Screen.height - 0.5f) * 2f * m_OrthographicSize, c.z + position.z);
		}

		/// <summary>
		/// The ray always starts at the orthographic world point and points along world forward,
		/// while Unity builds the ray from the camera's own orientation and, for a perspective
		/// camera, its projection.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
		}
	}
}
