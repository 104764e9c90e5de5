// Stand-in for the Unity engine (UnityEngine): renderers, materials, meshes, textures, sprites, TextMesh, Gizmos, GUI and ParticleSystem (nothing draws; values are kept).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		/// <summary>
		/// Never returns null here, even for an unknown name, unlike Unity, which returns null when
		/// no shader has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
		readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
		[NonSerialized] internal Renderer m_Owner;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
			m_Colors["_Color"] = Color.white;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			foreach (var kv in source.m_Floats) m_Floats[kv.Key] = kv.Value;
			foreach (var kv in source.m_Colors) m_Colors[kv.Key] = kv.Value;
			foreach (var kv in source.m_Vectors) m_Vectors[kv.Key] = kv.Value;
			foreach (var kv in source.m_Textures) m_Textures[kv.Key] = kv.Value;
			foreach (var kv in source.m_Offsets) m_Offsets[kv.Key] = kv.Value;
			foreach (var kv in source.m_Scales) m_Scales[kv.Key] = kv.Value;
		}

		public Shader shader { get; set; }
		/// <summary>
		/// Always starts at 2000 whatever the shader is, where Unity takes the default queue from
		/// the shader (for example, Sprites/Default is drawn in the transparent queue).
		/// </summary>
		public int renderQueue { get; set; } = 2000;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public bool HasProperty(string name)
		{
			// Only names that have been set, plus _Color from the constructor, count here, unlike
			// Unity, which checks the properties the shader declares.
			return m_Floats.ContainsKey(name) || m_Colors.ContainsKey(name) || m_Vectors.ContainsKey(name) || m_Textures.ContainsKey(name);
		}

		public void SetFloat(string name, float value) { m_Floats[name] = value; }
		public float GetFloat(string name) { float v; m_Floats.TryGetValue(name, out v); return v; }
		public void SetColor(string name, Color value) { m_Colors[name] = value; }
		public Color GetColor(string name) { Color v; m_Colors.TryGetValue(name, out v); return v; }
		public void SetVector(string name, Vector4 value) { m_Vectors[name] = value; }
		public Vector4 GetVector(string name) { Vector4 v; m_Vectors.TryGetValue(name, out v); return v; }
		public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
		public Texture GetTexture(string name) { Texture v; m_Textures.TryGetValue(name, out v); return v; }
		public void SetTextureOffset(string name, Vector2 value) { m_Offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) { Vector2 v; return m_Offsets.TryGetValue(name, out v) ? v : Vector2.zero; }
		public void SetTextureScale(string name, Vector2 value) { m_Scales[name] = value; }
		public Vector2 GetTextureScale(string name) { Vector2 v; return m_Scales.TryGetValue(name, out v) ? v : new Vector2(1f, 1f); }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

	public class Texture : Object
	{
		internal int m_Width;
		internal int m_Height;

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			m_Width = width;
			m_Height = height;
			format = textureFormat;
		}

		public TextureFormat format { get; private set; }

		/// <summary>
		/// Does nothing in this stub; Unity uploads the pixel data to the GPU.
		/// </summary>
		public void Apply() { }

		// Reads the size from a PNG or JPEG header; pixels are not decoded.
		public bool LoadImage(byte[] data)
		{
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				m_Width = BigEndian(data, 16, 4);
				m_Height = BigEndian(data, 20, 4);
				format = TextureFormat.ARGB32;
				return true;
			}
			if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 9 < data.Length; i += 2 + BigEndian(data, i + 2, 2))
				{
					if (data[i] != 0xFF)
						return false;
					int marker = data[i + 1];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						m_Height = BigEndian(data, i + 5, 2);
						m_Width = BigEndian(data, i + 7, 2);
						format = TextureFormat.RGB24;
						return true;
					}
				}
			}
			return false;
		}

		static int BigEndian(byte[] d, int at, int n)
		{
			int v = 0;
			for (int i = 0; i < n; i++)
				v = (v << 8) | d[at + i];
			return v;
		}

		// A valid PNG of the texture's size with blank pixels.
		public byte[] EncodeToPNG()
		{
			bool rgb = format == TextureFormat.RGB24;
			int rowBytes = 1 + m_Width * (rgb ? 3 : 4);
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				z.Write(new byte[rowBytes * m_Height], 0, rowBytes * m_Height);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			PutBigEndian(ihdr, 0, m_Width);
			PutBigEndian(ihdr, 4, m_Height);
			ihdr[8] = 8;
			ihdr[9] = (byte)(rgb ? 2 : 6);
			WriteChunk(png, "IHDR", ihdr);
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void PutBigEndian(byte[] d, int at, int v)
		{
			for (int i = 0; i < 4; i++)
				d[at + i] = (byte)(v >> (24 - 8 * i));
		}

		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			PutBigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++)
				head[4 + i] = (byte)type[i];
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			byte[] tail = new byte[4];
			PutBigEndian(tail, 0, (int)~crc);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			s.Write(tail, 0, 4);
		}
	}

	public sealed class Sprite : Object
	{
		Sprite() { }

		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { name = texture.name, texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
		}

		public Bounds bounds
		{
			get
			{
				return new Bounds(new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f),
					new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));
			}
		}

		// The full-rect quad: bottom-left, top-left, top-right, bottom-right.
		public Vector2[] vertices
		{
			get
			{
				float x0 = -pivot.x / pixelsPerUnit, y0 = -pivot.y / pixelsPerUnit;
				float x1 = x0 + rect.width / pixelsPerUnit, y1 = y0 + rect.height / pixelsPerUnit;
				return new Vector2[] { new Vector2(x0, y0), new Vector2(x0, y1), new Vector2(x1, y1), new Vector2(x1, y0) };
			}
		}

		public Vector2[] uv
		{
			get
			{
				float w = texture.width, h = texture.height;
				Vector2 a = new Vector2(rect.xMin / w, rect.yMin / h), b = new Vector2(rect.xMax / w, rect.yMax / h);
				return new Vector2[] { a, new Vector2(a.x, b.y), b, new Vector2(b.x, a.y) };
			}
		}

		/// <summary>
		/// Always the full-rect quad of two triangles, unlike Unity, whose default tight mesh type
		/// for Sprite.Create follows the shape of the opaque pixels.
		/// </summary>
		public ushort[] triangles { get { return new ushort[] { 0, 1, 2, 0, 2, 3 }; } }
	}

	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector3[] m_Normals = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0];
		Color32[] m_Colors32 = new Color32[0];
		int[] m_Triangles = new int[0];
		[NonSerialized] internal MeshFilter m_Owner;

		public Mesh() { }

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
		public int vertexCount { get { return m_Vertices.Length; } }
		public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = (int[])value.Clone(); RecalculateBounds(); } }
		public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = (Vector2[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = (Vector3[])value.Clone(); } }
		public Color32[] colors32 { get { return (Color32[])m_Colors32.Clone(); } set { m_Colors32 = (Color32[])value.Clone(); } }
		public Bounds bounds { get; set; }

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices)
				b.Encapsulate(v);
			bounds = b;
		}

		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_Vertices.Length];
			for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
			{
				int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
				Vector3 face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
				n[a] += face;
				n[b] += face;
				n[c] += face;
			}
			for (int i = 0; i < n.Length; i++)
				n[i] = n[i].normalized;
			m_Normals = n;
		}

		internal Mesh Copy()
		{
			Mesh m = new Mesh { name = name + " Instance", m_Vertices = m_Vertices, m_Normals = m_Normals, m_Uv = m_Uv, m_Colors32 = m_Colors32, m_Triangles = m_Triangles };
			m.bounds = bounds;
			return m;
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

		// Like Renderer.material: the first access gives this filter its own copy of the shared mesh.
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null || m_Mesh.m_Owner != this)
				{
					m_Mesh = m_Mesh == null ? new Mesh() : m_Mesh.Copy();
					m_Mesh.m_Owner = this;
				}
				return m_Mesh;
			}
			set
			{
				m_Mesh = value;
				if (value != null)
					value.m_Owner = this;
			}
		}
	}

	public class Renderer : Component
	{
		static List<Renderer> s_Visible = new List<Renderer>();
		Material[] m_Materials = new Material[0];

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				Material[] m = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
				m[0] = value;
				m_Materials = m;
			}
		}

		// The first access replaces the shared material with a copy that belongs to this renderer only.
		public Material material
		{
			get { return m_Materials.Length > 0 ? Instance(0) : null; }
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_Materials.Length; i++)
					Instance(i);
				return (Material[])m_Materials.Clone();
			}
		}

		Material Instance(int i)
		{
			Material m = m_Materials[i];
			if (m != null && m.m_Owner != this)
			{
				Material[] all = (Material[])m_Materials.Clone();
				all[i] = new Material(m) { name = m.name + " (Instance)", m_Owner = this };
				m_Materials = all;
			}
			return m_Materials[i];
		}

		// The geometry's bounds in local space; with no geometry, a unit square.
		internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f)); }

		public virtual Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds();
				Vector3 min = local.min, max = local.max;
				Bounds b = new Bounds(ToWorld(local.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(ToWorld(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z)));
				return b;
			}
		}

		internal Vector3 ToWorld(Vector3 p) { return transform.localToWorldMatrix.MultiplyPoint3x4(p); }

		bool InView(Camera cam)
		{
			Bounds b = bounds;
			Vector3 a = cam.WorldToViewportPoint(b.min), c = cam.WorldToViewportPoint(b.max);
			// Only viewport x and y of the two bounds corners are tested; unlike Unity's frustum
			// culling, depth and objects behind the camera are not taken into account.
			return Math.Max(a.x, c.x) >= 0f && Math.Min(a.x, c.x) <= 1f && Math.Max(a.y, c.y) >= 0f && Math.Min(a.y, c.y) <= 1f;
		}

		// Sends OnBecameVisible/OnBecameInvisible when a renderer's bounds enter or leave the main camera's view.
		internal static void StepVisibility()
		{
			Camera cam = Camera.main;
			List<Renderer> now = new List<Renderer>();
			if (cam != null)
				foreach (Renderer r in FindObjectsOfType<Renderer>())
					if (r.enabled && r.InView(cam))
						now.Add(r);
			List<Renderer> before = s_Visible;
			s_Visible = now;
			foreach (Renderer r in before)
				if (r != null && !now.Contains(r))
					r.gameObject.SendMessageToAll("OnBecameInvisible", null);
			foreach (Renderer r in now)
				if (r != null && !before.Contains(r))
					r.gameObject.SendMessageToAll("OnBecameVisible", null);
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public SpriteRenderer() { sharedMaterial = new Material(Shader.Find("Sprites/Default")) { name = "Sprites-Default" }; }

		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public Vector2 size { get; set; }

		internal override Bounds LocalBounds() { return sprite != null ? sprite.bounds : base.LocalBounds(); }
	}

	public sealed class MeshRenderer : Renderer
	{
		internal override Bounds LocalBounds()
		{
			MeshFilter f = GetComponent<MeshFilter>();
			return f != null && f.sharedMesh != null ? f.sharedMesh.bounds : base.LocalBounds();
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }

		internal override Bounds LocalBounds() { return sharedMesh != null ? sharedMesh.bounds : base.LocalBounds(); }
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] m_Positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };

		public bool useWorldSpace { get; set; } = true;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;

		public int positionCount
		{
			get { return m_Positions.Length; }
			set
			{
				Vector3[] p = new Vector3[value];
				Array.Copy(m_Positions, p, Math.Min(value, m_Positions.Length));
				m_Positions = p;
			}
		}

		public void SetPosition(int index, Vector3 position)
		{
			Vector3[] p = (Vector3[])m_Positions.Clone();
			p[index] = position;
			m_Positions = p;
		}

		public Vector3 GetPosition(int index) { return m_Positions[index]; }

		public void SetPositions(Vector3[] positions)
		{
			Vector3[] p = (Vector3[])m_Positions.Clone();
			Array.Copy(positions, p, Math.Min(positions.Length, p.Length));
			m_Positions = p;
		}

		public override Bounds bounds
		{
			// The bounds cover only the line's points; startWidth and endWidth are not added,
			// unlike Unity, whose bounds include the line's width.
			get
			{
				if (m_Positions.Length == 0)
					return new Bounds(transform.position, Vector3.zero);
				Bounds b = new Bounds(useWorldSpace ? m_Positions[0] : ToWorld(m_Positions[0]), Vector3.zero);
				foreach (Vector3 p in m_Positions)
					b.Encapsulate(useWorldSpace ? p : ToWorld(p));
				return b;
			}
		}
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; }
	}

	public sealed class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		/// <summary>
		/// Draws nothing here, while Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	// Nothing is drawn; the last label's text is kept so that it can be read.
	public class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static string lastLabel { get; private set; }
		public static void Label(Rect position, string text) { lastLabel = text; }
	}

	public sealed class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public MinMaxCurve(float constant) { this.constant = constant; }
			public float constant { get; set; }
			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		public struct MinMaxGradient
		{
			public MinMaxGradient(Color color) { this.color = color; }
			public Color color { get; set; }
			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}

		// The modules are views that read and write the values kept on their system.
		public struct MainModule
		{
			readonly ParticleSystem m_System;
			internal MainModule(ParticleSystem system) { m_System = system; }
			public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
			public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
			public MinMaxCurve startDelay { get { return m_System.m_StartDelay; } set { m_System.m_StartDelay = value; } }
			public MinMaxCurve startLifetime { get { return m_System.m_StartLifetime; } set { m_System.m_StartLifetime = value; } }
			public MinMaxCurve startSpeed { get { return m_System.m_StartSpeed; } set { m_System.m_StartSpeed = value; } }
			public MinMaxCurve startSize { get { return m_System.m_StartSize; } set { m_System.m_StartSize = value; } }
			public MinMaxGradient startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value; } }
			public float simulationSpeed { get { return m_System.m_SimulationSpeed; } set { m_System.m_SimulationSpeed = value; } }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem m_System;
			internal EmissionModule(ParticleSystem system) { m_System = system; }
			public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
			public MinMaxCurve rateOverTime { get { return m_System.m_RateOverTime; } set { m_System.m_RateOverTime = value; } }
			public MinMaxCurve rate { get { return m_System.m_RateOverTime; } set { m_System.m_RateOverTime = value; } }
		}

		public struct ShapeModule
		{
			readonly ParticleSystem m_System;
			internal ShapeModule(ParticleSystem system) { m_System = system; }
			public Vector3 scale { get { return m_System.m_ShapeScale; } set { m_System.m_ShapeScale = value; } }
		}

		public struct TrailModule
		{
			readonly ParticleSystem m_System;
			internal TrailModule(ParticleSystem system) { m_System = system; }
			public bool enabled { get { return m_System.m_TrailsEnabled; } set { m_System.m_TrailsEnabled = value; } }
			public MinMaxCurve lifetime { get { return m_System.m_TrailLifetime; } set { m_System.m_TrailLifetime = value; } }
		}

		float m_Duration = 5f;
		bool m_Loop = true;
		MinMaxCurve m_StartDelay = 0f;
		MinMaxCurve m_StartLifetime = 5f;
		MinMaxCurve m_StartSpeed = 5f;
		MinMaxCurve m_StartSize = 1f;
		MinMaxGradient m_StartColor = Color.white;
		float m_SimulationSpeed = 1f;
		bool m_EmissionEnabled = true;
		MinMaxCurve m_RateOverTime = 10f;
		Vector3 m_ShapeScale = Vector3.one;
		bool m_TrailsEnabled;
		MinMaxCurve m_TrailLifetime = 1f;
		[NonSerialized] bool m_Playing;
		[NonSerialized] float m_Start;

		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public ShapeModule shape { get { return new ShapeModule(this); } }
		public TrailModule trails { get { return new TrailModule(this); } }

		public float startDelay { get { return m_StartDelay.constant; } set { m_StartDelay = value; } }

		// A looping system plays until stopped; a one-shot one until its last particles have died.
		public bool isPlaying
		{
			// The end of a one-shot system is worked out from the constant delay, duration and
			// lifetime, not from particles that are actually alive as in Unity.
			get { return m_Playing && (m_Loop || (Time.time - m_Start) * m_SimulationSpeed < m_StartDelay.constant + m_Duration + m_StartLifetime.constant); }
		}

		public float time
		{
			get
			{
				if (!isPlaying)
					return 0f;
				float t = Math.Max(0f, (Time.time - m_Start) * m_SimulationSpeed - m_StartDelay.constant);
				return m_Loop && m_Duration > 0f ? t % m_Duration : Math.Min(t, m_Duration);
			}
		}

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
				if (!p.isPlaying)
				{
					p.m_Playing = true;
					p.m_Start = Time.time;
				}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
				p.m_Playing = false;
		}

		// Emitted particles are not simulated: nothing draws.
		public void Emit(int count) { }

		ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }; }
	}
}
