// Stand-in for the Unity engine (UnityEngine): Object.Instantiate's deep copy of a hierarchy and its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Assembly s_Engine = typeof(Object).Assembly;
		const BindingFlags k_Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, bool hasPose, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject source = original as GameObject;
			if ((object)source == null && original is Component) source = ((Component)original).m_GameObject;
			if ((object)source == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				map[original] = copy;
				CopyFields(original, copy, typeof(Object), map, 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}

			List<KeyValuePair<object, object>> pairs = new List<KeyValuePair<object, object>>();
			GameObject root = CloneObject(source, null, map, pairs);
			foreach (KeyValuePair<object, object> p in pairs)
				CopyFields(p.Key, p.Value, p.Key is Transform ? typeof(Transform) : typeof(Component), map, 0);
			root.name = source.name + "(Clone)";

			Transform t = root.m_Transform, st = source.m_Transform;
			if (parent != null)
			{
				t.m_Parent = parent;
				parent.m_Children.Add(t);
			}
			if (hasPose)
			{
				t.position = position;
				t.rotation = rotation;
			}
			else if (parent == null || worldPositionStays)
			{
				t.position = st.position;
				t.rotation = st.rotation;
			}
			Engine.ChangeActivity(root, () => root.m_ActiveSelf = source.m_ActiveSelf);
			return map.ContainsKey(original) ? (Object)map[original] : root;
		}

		static GameObject CloneObject(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<object, object>> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.m_ActiveSelf = parent != null && src.m_ActiveSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			Transform st = src.m_Transform;
			if (st.GetType() != typeof(Transform))
				go.m_Transform.ReplaceWith((Transform)Activator.CreateInstance(st.GetType(), true));
			Transform t = go.m_Transform;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			if (parent != null)
			{
				t.m_Parent = parent;
				parent.m_Children.Add(t);
			}
			map[src] = go;
			map[st] = t;
			pairs.Add(new KeyValuePair<object, object>(st, t));
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<object, object>(c, copy));
			}
			foreach (Transform child in st.m_Children)
				CloneObject(child.m_GameObject, t, map, pairs);
			return go;
		}

		static void CopyFields(object src, object dst, Type stop, Dictionary<object, object> map, int depth)
		{
			for (Type type = src.GetType(); type != null && type != stop && type != typeof(object); type = type.BaseType)
			{
				bool engine = type.Assembly == s_Engine;
				foreach (FieldInfo f in type.GetFields(k_Fields))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral) continue;
					if (engine ? !EngineCopies(f.FieldType) : !IsSerialized(f)) continue;
					f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
				}
			}
		}

		static bool EngineCopies(Type t)
		{
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.IsArray || t == typeof(string) || IsList(t)) return true;
			return !typeof(IEnumerable).IsAssignableFrom(t);
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) return false;
			return IsSerializableType(f.FieldType);
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (IsList(t)) return IsSerializableType(t.GetGenericArguments()[0]);
			if (t == typeof(object) || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.Assembly == s_Engine) return t.IsValueType || IsSerializableClass(t);
			return IsSerializableClass(t) && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		static bool IsSerializableClass(Type t) { return t.IsDefined(typeof(SerializableAttribute), false); }

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static object CloneValue(object v, Dictionary<object, object> map, int depth)
		{
			// Null stays null in this stub; Unity's serializer keeps no null for arrays, lists or
			// serializable class fields, so in a Unity clone these come back empty or as default
			// instances.
			if (v == null) return null;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || v is decimal || depth > 10) return v;
			Array a = v as Array;
			if (a != null)
			{
				if (a.Rank != 1) return a.Clone();
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					na.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (IsList(t))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
					nl.Add(CloneValue(e, map, depth + 1));
				return nl;
			}
			if (t.IsValueType && t.Assembly == s_Engine) return v;
			if (!IsSerializableClass(t) || typeof(Delegate).IsAssignableFrom(t)) return v;
			object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, copy, typeof(object), map, depth + 1);
			return copy;
		}
	}
}
