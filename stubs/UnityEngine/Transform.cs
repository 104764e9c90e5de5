// Stand-in for the Unity engine (UnityEngine): Transform (hierarchy, local/world TRS through matrices) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		[System.NonSerialized] internal Transform m_Parent;
		[System.NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.localToWorldMatrix.MultiplyPoint3x4(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale
		{
			get
			{
				if (m_Parent == null) return m_LocalScale;
				Matrix4x4 m = localToWorldMatrix;
				Quaternion inv = Quaternion.Inverse(rotation);
				return new Vector3((inv * new Vector3(m.m00, m.m10, m.m20)).x, (inv * new Vector3(m.m01, m.m11, m.m21)).y,
					(inv * new Vector3(m.m02, m.m12, m.m22)).z);
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
				return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }

		public void Rotate(Vector3 eulers) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == (object)m_Parent) return;
			for (Transform t = p; t != null; t = t.m_Parent)
				if (t == this)
				{
					Debug.LogError("Can't set a Transform as a child of itself or of one of its children.");
					return;
				}
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			Engine.ChangeActivity(m_GameObject, () =>
			{
				if (m_Parent != null) m_Parent.m_Children.Remove(this);
				m_Parent = p;
				if (p != null) p.m_Children.Add(this);
				if (!worldPositionStays) return;
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				m_LocalScale = new Vector3(ps.x != 0f ? scale.x / ps.x : 0f, ps.y != 0f ? scale.y / ps.y : 0f, ps.z != 0f ? scale.z / ps.z : 0f);
			});
		}

		public int childCount { get { return m_Children.Count; } }

		public Transform GetChild(int index) { return m_Children[index]; }

		/// <summary>
		/// A root transform always gives 0 in this stub, unlike Unity, which gives its index among
		/// the scene's root objects.
		/// </summary>
		public int GetSiblingIndex() { return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this); }

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.m_Parent)
				if (t == p) return true;
			return false;
		}

		public Transform Find(string n) { return Find(this, n.Split('/'), 0); }

		static Transform Find(Transform t, string[] parts, int i)
		{
			if (i == parts.Length) return t;
			if (parts[i].Length == 0) return Find(t, parts, i + 1);
			foreach (Transform child in t.m_Children)
			{
				if (child.m_GameObject.name != parts[i]) continue;
				Transform r = Find(child, parts, i + 1);
				if (r != null) return r;
			}
			return null;
		}

		public IEnumerator GetEnumerator() { return new Enumerator(this); }

		class Enumerator : IEnumerator
		{
			readonly Transform m_Outer;
			int m_Index = -1;

			public Enumerator(Transform outer) { m_Outer = outer; }

			public object Current { get { return m_Outer.GetChild(m_Index); } }
			public bool MoveNext() { return ++m_Index < m_Outer.childCount; }
			public void Reset() { m_Index = -1; }
		}

		internal void ReplaceWith(Transform t)
		{
			GameObject go = m_GameObject;
			t.m_LocalPosition = m_LocalPosition;
			t.m_LocalRotation = m_LocalRotation;
			t.m_LocalScale = m_LocalScale;
			t.m_Parent = m_Parent;
			if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = t;
			t.m_Children.AddRange(m_Children);
			foreach (Transform child in m_Children)
				child.m_Parent = t;
			m_Children.Clear();
			m_Parent = null;
			t.m_GameObject = go;
			go.m_Components[go.m_Components.IndexOf(this)] = t;
			go.m_Transform = t;
			Engine.s_Components.Add(t);
			m_Destroyed = true;
		}
	}

	public sealed class RectTransform : Transform
	{
		Vector2 m_SizeDelta;
		Vector2 m_AnchoredPosition;
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		internal RectTransform() { }

		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		/// <summary>
		/// Setting anchoredPosition here only stores the value and leaves localPosition unchanged,
		/// unlike Unity, where it moves the transform relative to its anchors.
		/// </summary>
		public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

		public Rect rect
		{
			// rect is built from sizeDelta and pivot alone, as in Unity when both anchors
			// coincide; the stub has no anchors, so the parent's size never stretches it as it can
			// in Unity.
			get { return new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); }
		}
	}
}
