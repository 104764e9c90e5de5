// Stand-in for the Unity engine (UnityEngine): JsonUtility with Unity's serialization rules, on Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		/// <summary>
		/// Unity stops nesting at a depth of 10 with a warning, but nothing limits depth here. A
		/// chain of fields that leads back to an object already being written makes Newtonsoft
		/// throw, and ToJson lets that exception out.
		/// </summary>
		static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
		{
			ContractResolver = new UnityContractResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			DateParseHandling = DateParseHandling.None,
		};

		public static string ToJson(object obj) { return ToJson(obj, false); }

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
				return "";
			if (!IsObjectType(obj.GetType()))
				return "{}";
			StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
			// Newtonsoft writes each field by its value's runtime type, so a field declared as a
			// base class that holds a subclass also writes the subclass's fields. Unity's
			// JsonUtility writes only the fields of the declared type.
			using (JsonTextWriter writer = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
				JsonSerializer.Create(s_Settings).Serialize(writer, obj);
			return sw.ToString();
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			if (type.IsAbstract || typeof(Object).IsAssignableFrom(type))
				throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			if (!IsObjectType(type))
				throw new ArgumentException("JSON must represent an object type.");
			try
			{
				return JsonConvert.DeserializeObject(json, type, s_Settings);
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message);
			}
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static bool IsObjectType(Type t) { return !(t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray || IsList(t)); }

		// Unity's rule for a field's type: primitives, strings, enums, Unity's value types, [Serializable]
		// classes and structs of the game, and one level of arrays or List<T> of those. Object references are skipped.
		internal static bool IsSerializableType(Type t, bool element = false)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string))
				return true;
			if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t))
				return false;
			if (t.IsArray || IsList(t))
				return !element && (!t.IsArray || t.GetArrayRank() == 1) && IsSerializableType(t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0], true);
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly)
				return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.FullName.StartsWith("System.");
		}

		internal static object Create(Type t)
		{
			if (t == typeof(string))
				return "";
			if (t.IsArray)
				return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		class UnityContractResolver : DefaultContractResolver
		{
			public UnityContractResolver() { IgnoreSerializableInterface = true; IgnoreSerializableAttribute = true; }

			protected override JsonContract CreateContract(Type objectType)
			{
				if (!IsObjectType(objectType) || objectType == typeof(object))
					return base.CreateContract(objectType);
				JsonObjectContract contract = CreateObjectContract(objectType);
				contract.CreatorParameters.Clear();
				contract.OverrideCreator = args => Create(objectType);
				return contract;
			}

			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				List<MemberInfo> members = new List<MemberInfo>();
				for (Type t = objectType; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				{
					if (typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly)
						break;
					members.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializableType(f.FieldType)));
				}
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.Readable = true;
				property.Writable = true;
				property.ValueProvider = new DefaultingValueProvider(property.ValueProvider, ((FieldInfo)member).FieldType);
				return property;
			}
		}

		// Unity writes and reads a null string, array, list or nested object as its empty value, never as null.
		class DefaultingValueProvider : IValueProvider
		{
			readonly IValueProvider m_Inner;
			readonly Type m_Type;

			public DefaultingValueProvider(IValueProvider inner, Type type) { m_Inner = inner; m_Type = type; }

			public object GetValue(object target) { return m_Inner.GetValue(target) ?? Create(m_Type); }
			public void SetValue(object target, object value) { m_Inner.SetValue(target, value ?? Create(m_Type)); }
		}
	}
}
