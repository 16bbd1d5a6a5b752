// Stand-in for UnityEngine's JsonUtility and ISerializationCallbackReceiver (Unity engine is not available here).
// Unity's serializer rules over Newtonsoft.Json's reader and writer: public fields and [SerializeField] non-public fields
// (not static/const/readonly/[NonSerialized]) of the root type and of [Serializable] classes/structs; field types
// primitives, string, enums (as ints), Unity value types, [Serializable] user types, and T[]/List<T> of those. Properties,
// Dictionary, DateTime, delegates, interfaces, System types and UnityEngine.Object references are skipped (on read they
// keep the constructor's value). Values are written by the field's declared type (no polymorphism), null strings as "",
// null lists as [], null objects as default-valued objects (up to depth 10). A field missing from the JSON keeps its
// constructor value; lists and arrays are replaced. OnBeforeSerialize / OnAfterDeserialize run on every object.
// (Walked here rather than through a Newtonsoft ContractResolver: Newtonsoft writes a value by its runtime type, Unity by
// the declared one, e.g. an AWVariableCountdown in an AWCountdown field is saved as an AWCountdown.)
#pragma warning disable SYSLIB0050 // Type.IsSerializable and FieldInfo.IsNotSerialized read [Serializable]/[NonSerialized], as Unity does
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();
		void OnAfterDeserialize();
	}

	public static class JsonUtility
	{
		const int MaxDefaultDepth = 10;
		static readonly ConcurrentDictionary<Type, FieldInfo[]> fieldCache = new ConcurrentDictionary<Type, FieldInfo[]>();

		public static string ToJson(object obj) { return ToJson(obj, false); }

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			Type type = obj.GetType();
			StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
			using (JsonTextWriter writer = new JsonTextWriter(sw))
			{
				writer.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
				writer.Indentation = 4;
				if (!IsObjectType(type, true)) { writer.WriteStartObject(); writer.WriteEndObject(); }
				else WriteObject(writer, obj, type, new List<object>(), 0);
			}
			return sw.ToString();
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

		public static object FromJson(string json, Type type)
		{
			if (type == null) throw new ArgumentNullException("type");
			if (typeof(Object).IsAssignableFrom(type))
				throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			if (!IsObjectType(type, true)) throw new ArgumentException("Cannot deserialize JSON to type '" + type.FullName + "'.");
			if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
			JObject root = Parse(json);
			object result = Create(type);
			Populate(root, result, type);
			return result;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (objectToOverwrite == null) throw new ArgumentNullException("objectToOverwrite");
			if (string.IsNullOrEmpty(json)) return;
			Populate(Parse(json), objectToOverwrite, objectToOverwrite.GetType());
		}

		static JObject Parse(string json)
		{
			JToken token;
			try
			{
				using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
				{
					reader.DateParseHandling = DateParseHandling.None;
					reader.FloatParseHandling = FloatParseHandling.Double;
					token = JToken.ReadFrom(reader);
					while (reader.Read()) { } // trailing content must be valid too
				}
			}
			catch (JsonReaderException e) { throw new ArgumentException("JSON parse error: Invalid value. (" + e.Message + ")"); }
			JObject obj = token as JObject;
			if (obj == null) throw new ArgumentException("JSON must represent an object type.");
			return obj;
		}

		// ---- which fields and types Unity serializes ----

		static readonly HashSet<Type> UnityValueTypes = new HashSet<Type>
		{
			typeof(Vector2), typeof(Vector3), typeof(Vector4), typeof(Quaternion), typeof(Color), typeof(Color32), typeof(Rect)
		};

		static bool IsLeaf(Type t)
		{
			return t.IsPrimitive || t == typeof(string) || t.IsEnum;
		}

		// A class or struct whose fields Unity would serialize (the root needs no [Serializable]).
		static bool IsObjectType(Type t, bool isRoot)
		{
			if (IsLeaf(t) || t.IsArray || t.IsInterface || t.IsAbstract || t.IsPointer || t.ContainsGenericParameters) return false;
			if (UnityValueTypes.Contains(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal))) return false;
			if (typeof(IEnumerable).IsAssignableFrom(t)) return false;
			if (isRoot) return true;
			if (typeof(Object).IsAssignableFrom(t)) return false; // object references are not written here
			return t.IsSerializable;
		}

		static Type ListElement(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
			return null;
		}

		static bool IsFieldType(Type t)
		{
			if (IsLeaf(t) || IsObjectType(t, false)) return true;
			Type e = ListElement(t);
			return e != null && (IsLeaf(e) || IsObjectType(e, false));
		}

		static FieldInfo[] Fields(Type type)
		{
			return fieldCache.GetOrAdd(type, t =>
			{
				List<Type> chain = new List<Type>();
				for (Type c = t; c != null && c != typeof(object) && c != typeof(ValueType); c = c.BaseType)
				{
					if (typeof(Object).IsAssignableFrom(c) && c.Assembly == typeof(Object).Assembly) break; // engine base classes
					chain.Insert(0, c);
				}
				List<FieldInfo> fields = new List<FieldInfo>();
				HashSet<string> names = new HashSet<string>();
				foreach (Type c in chain)
					foreach (FieldInfo f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) continue;
						if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
						if (!IsFieldType(f.FieldType) || !names.Add(f.Name)) continue;
						fields.Add(f);
					}
				return fields.ToArray();
			});
		}

		// ---- writing ----

		static void WriteObject(JsonWriter w, object obj, Type declared, List<object> stack, int defaultDepth)
		{
			if (obj is ISerializationCallbackReceiver && defaultDepth == 0)
			{
				try { ((ISerializationCallbackReceiver)obj).OnBeforeSerialize(); }
				catch (Exception e) { Debug.LogException(e); } // Unity logs a failing callback and goes on
			}
			bool isRef = !declared.IsValueType;
			if (isRef) stack.Add(obj);
			w.WriteStartObject();
			foreach (FieldInfo f in Fields(declared))
			{
				w.WritePropertyName(f.Name);
				WriteValue(w, f.GetValue(obj), f.FieldType, stack, defaultDepth);
			}
			w.WriteEndObject();
			if (isRef) stack.RemoveAt(stack.Count - 1);
		}

		static void WriteValue(JsonWriter w, object value, Type type, List<object> stack, int defaultDepth)
		{
			if (type == typeof(string)) { w.WriteValue((string)value ?? ""); return; }
			if (type.IsEnum) { w.WriteValue(Convert.ToInt64(value, CultureInfo.InvariantCulture)); return; }
			if (type.IsPrimitive) { WritePrimitive(w, value); return; }
			Type element = ListElement(type);
			if (element != null)
			{
				w.WriteStartArray();
				if (value != null)
					foreach (object item in (IEnumerable)value) WriteValue(w, item, element, stack, defaultDepth);
				w.WriteEndArray();
				return;
			}
			// A nested object: written as its declared type. Null (or a reference cycle) gives a default-valued object.
			bool cycle = value != null && !type.IsValueType && stack.Exists(o => ReferenceEquals(o, value));
			if (value == null || cycle)
			{
				if (defaultDepth >= MaxDefaultDepth) { w.WriteStartObject(); w.WriteEndObject(); return; }
				WriteObject(w, RuntimeHelpers.GetUninitializedObject(type), type, stack, defaultDepth + 1);
				return;
			}
			WriteObject(w, value, type, stack, defaultDepth);
		}

		static void WritePrimitive(JsonWriter w, object value)
		{
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.Boolean: w.WriteValue((bool)value); break;
				case TypeCode.Single: w.WriteValue((float)value); break;
				case TypeCode.Double: w.WriteValue((double)value); break;
				case TypeCode.UInt64: w.WriteValue((ulong)value); break;
				case TypeCode.Char: w.WriteValue((int)(char)value); break;
				default: w.WriteValue(Convert.ToInt64(value, CultureInfo.InvariantCulture)); break;
			}
		}

		// ---- reading ----

		static object Create(Type type)
		{
			if (type.IsValueType) return Activator.CreateInstance(type);
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(type, true);
			return RuntimeHelpers.GetUninitializedObject(type);
		}

		static void Populate(JObject json, object target, Type type)
		{
			foreach (FieldInfo f in Fields(type))
			{
				JToken token;
				if (!json.TryGetValue(f.Name, out token)) continue;
				try { f.SetValue(target, ReadValue(token, f.FieldType, f.GetValue(target))); }
				catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
				{
					Debug.LogWarning("JsonUtility: cannot read field " + type.Name + "." + f.Name + " from " + token.Type + " (" + e.Message + "); kept its value");
				}
			}
			if (target is ISerializationCallbackReceiver)
			{
				try { ((ISerializationCallbackReceiver)target).OnAfterDeserialize(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		static object ReadValue(JToken token, Type type, object existing)
		{
			if (type == typeof(string))
			{
				if (token.Type == JTokenType.Null) return "";
				if (token.Type == JTokenType.String) return (string)token;
				if (token is JValue) return Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture);
				throw new FormatException("not a string");
			}
			if (type.IsEnum)
			{
				if (token.Type == JTokenType.String) return Enum.Parse(type, (string)token, true);
				return Enum.ToObject(type, Convert.ToInt64(((JValue)token).Value, CultureInfo.InvariantCulture));
			}
			if (type.IsPrimitive)
			{
				JValue v = token as JValue;
				if (v == null) throw new FormatException("not a value");
				if (v.Type == JTokenType.Null) return Activator.CreateInstance(type);
				if (type == typeof(bool) && v.Type != JTokenType.Boolean) return Convert.ToDouble(v.Value, CultureInfo.InvariantCulture) != 0;
				if (type == typeof(char)) return (char)Convert.ToInt32(v.Value, CultureInfo.InvariantCulture);
				if ((type == typeof(float) || type == typeof(double)) && v.Type == JTokenType.Integer)
					return Convert.ChangeType(Convert.ToDouble(v.Value, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
				return Convert.ChangeType(v.Value, type, CultureInfo.InvariantCulture);
			}
			Type element = ListElement(type);
			if (element != null)
			{
				JArray array = token as JArray;
				if (array == null) throw new FormatException("not an array");
				IList items = type.IsArray ? (IList)Array.CreateInstance(element, array.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < array.Count; i++)
				{
					object item = ReadValue(array[i], element, null);
					if (type.IsArray) items[i] = item; else items.Add(item);
				}
				return items;
			}
			JObject obj = token as JObject;
			if (obj == null)
			{
				if (token.Type == JTokenType.Null) return existing;
				throw new FormatException("not an object");
			}
			object target = existing != null && existing.GetType() == type ? existing : Create(type);
			Populate(obj, target, type);
			return target;
		}
	}
}
