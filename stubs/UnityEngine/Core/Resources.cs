// Stand-in for UnityEngine's Resources (Unity engine is not available here). Prefabs are data files
// Resources/<name>.json next to the running assembly, built once into inactive templates outside the scene (callers
// Instantiate them). Art named in Resources/art.txt is a blank placeholder of the asked type; anything else is null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Object> art = new Dictionary<string, Object>();
		static Dictionary<string, string> prefabFiles;
		static HashSet<string> artNames;
		static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			string key = path.Replace('\\', '/').ToLowerInvariant();
			lock (templates)
			{
				Scan();
				if (prefabFiles.TryGetValue(key, out string file))
				{
					if (!templates.TryGetValue(key, out GameObject template))
						templates[key] = template = PrefabBuilder.Build(JObject.Parse(File.ReadAllText(file)), path);
					if (systemTypeInstance.IsAssignableFrom(typeof(GameObject))) return template;
					if (typeof(Component).IsAssignableFrom(systemTypeInstance) || systemTypeInstance.IsInterface) return template.GetComponent(systemTypeInstance);
					return null;
				}
				return artNames.Contains(key) ? Placeholder(path, key, systemTypeInstance) : null;
			}
		}
		public static T GetBuiltinResource<T>(string path) where T : Object { return Load<T>(path); }

		internal static bool IsTemplate(GameObject go)
		{
			lock (templates) return templates.ContainsValue(go);
		}

		static void Scan()
		{
			if (prefabFiles != null) return;
			prefabFiles = new Dictionary<string, string>();
			artNames = new HashSet<string>();
			if (!Directory.Exists(Folder)) return;
			foreach (string f in Directory.GetFiles(Folder, "*.json", SearchOption.AllDirectories))
			{
				string rel = Path.GetRelativePath(Folder, f).Replace('\\', '/');
				prefabFiles[rel.Substring(0, rel.Length - 5).ToLowerInvariant()] = f;
			}
			string list = Path.Combine(Folder, "art.txt");
			if (File.Exists(list))
				foreach (string line in File.ReadAllLines(list))
				{
					string n = line.Trim();
					if (n.Length > 0 && !n.StartsWith("#")) artNames.Add(n.ToLowerInvariant());
				}
		}

		// One placeholder per name and kind, as Unity returns the same asset each time.
		static Object Placeholder(string path, string key, Type type)
		{
			if (type == typeof(Object))
				type = key.StartsWith("materials/") ? typeof(Material) : key.EndsWith(".ttf") || key.StartsWith("roboto-") ? typeof(Font) : typeof(Texture2D);
			if (type == typeof(Texture)) type = typeof(Texture2D);
			string cacheKey = key + "|" + type.FullName;
			if (art.TryGetValue(cacheKey, out Object cached)) return cached;
			Object made;
			if (type == typeof(Texture2D))
			{
				bool planet = key.StartsWith("planet_") && (key.EndsWith("_diffuse") || key.EndsWith("_height") || key.EndsWith("_normal") || key.EndsWith("_glow") || key.EndsWith("_clouds"));
				made = planet ? new Texture2D(512, 256) : new Texture2D(64, 64);
			}
			else if (type == typeof(Sprite))
			{
				Texture2D tex = (Texture2D)Placeholder(path, key, typeof(Texture2D));
				made = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			}
			else if (type == typeof(Material)) made = new Material(Shader.Find("Standard"));
			else if (type == typeof(Font) || type == typeof(AudioClip)) made = (Object)Activator.CreateInstance(type, true);
			else return null;
			made.name = Path.GetFileName(path);
			art[cacheKey] = made;
			return made;
		}
	}

	// Builds a prefab template from its data file (format: see the team contract).
	static class PrefabBuilder
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

		internal static GameObject Build(JObject data, string path)
		{
			var sets = new List<KeyValuePair<Component, JObject>>();
			GameObject root = Node(data, null, sets);
			root.name = (string)data["name"] ?? Path.GetFileName(path);
			foreach (var s in sets)
				foreach (var prop in s.Value.Properties())
				{
					try { Assign(s.Key, prop.Name, prop.Value, root); }
					catch (Exception e) { Debug.LogError("Prefab " + path + ": cannot set " + s.Key.GetType().Name + "." + prop.Name + ": " + e.Message); }
				}
			return root;
		}

		static GameObject Node(JObject data, Transform parent, List<KeyValuePair<Component, JObject>> sets)
		{
			GameObject go = new GameObject((string)data["name"] ?? "GameObject", true);
			if (parent != null) { go.outside = false; go.transform.parentRef = parent; parent.children.Add(go.transform); }
			if (data["active"] != null && !(bool)data["active"]) go.SetActive(false);
			if (data["tag"] != null) go.tag = (string)data["tag"];
			if (data["rect"] is JObject rect)
				foreach (var prop in rect.Properties()) Assign(go.transform, prop.Name, prop.Value, null);
			if (data["components"] is JArray comps)
				foreach (JObject c in comps)
				{
					Type t = FindType((string)c["type"]);
					if (t == null) { Debug.LogError("Prefab: unknown component type " + c["type"]); continue; }
					Component comp = go.GetComponent(t) is Component existing && typeof(Transform).IsAssignableFrom(t) ? existing : go.AddComponentQuiet(t);
					if (c["enabled"] != null && comp is Behaviour b) b.enabled = (bool)c["enabled"];
					if (c["set"] is JObject set) sets.Add(new KeyValuePair<Component, JObject>(comp, set));
				}
			if (data["children"] is JArray kids)
				foreach (JObject k in kids) Node(k, go.transform, sets);
			return go;
		}

		internal static Type FindType(string name)
		{
			if (name == null) return null;
			lock (typeCache)
			{
				if (typeCache.TryGetValue(name, out Type t)) return t;
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					if ((t = a.GetType(name)) != null) break;
				if (t == null)
					foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
					{
						Type[] types;
						try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, x => x != null); }
						t = Array.Find(types, x => x.Name == name && typeof(Component).IsAssignableFrom(x));
						if (t != null) break;
					}
				if (t != null) typeCache[name] = t;
				return t;
			}
		}

		static void Assign(object target, string member, JToken value, GameObject root)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(member, Members | BindingFlags.DeclaredOnly);
				if (f != null) { f.SetValue(target, Convert(value, f.FieldType, root)); return; }
				PropertyInfo p = t.GetProperty(member, Members | BindingFlags.DeclaredOnly);
				if (p != null && p.GetSetMethod(true) != null) { p.SetValue(target, Convert(value, p.PropertyType, root)); return; }
			}
			throw new MissingMemberException(target.GetType().Name, member);
		}

		static float F(JToken a, int i, float def) { return a is JArray arr && arr.Count > i ? (float)arr[i] : def; }

		static object Convert(JToken v, Type type, GameObject root)
		{
			if (v == null || v.Type == JTokenType.Null) return null;
			if (type == typeof(Vector2)) return new Vector2(F(v, 0, 0), F(v, 1, 0));
			if (type == typeof(Vector3)) return new Vector3(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0));
			if (type == typeof(Vector4)) return new Vector4(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0), F(v, 3, 0));
			if (type == typeof(Quaternion)) return new Quaternion(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0), F(v, 3, 1));
			if (type == typeof(Color)) return new Color(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0), F(v, 3, 1));
			if (type == typeof(Rect)) return new Rect(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0), F(v, 3, 0));
			if (type.IsEnum) return v.Type == JTokenType.String ? Enum.Parse(type, (string)v, true) : Enum.ToObject(type, (int)v);
			if (typeof(Object).IsAssignableFrom(type) || type.IsInterface)
			{
				string s = (string)v;
				return s.StartsWith("@") ? Reference(root, s.Substring(1), type) : Resources.Load(s, type);
			}
			if (type.IsArray && v is JArray arr)
			{
				Array result = Array.CreateInstance(type.GetElementType(), arr.Count);
				for (int i = 0; i < arr.Count; i++) result.SetValue(Convert(arr[i], type.GetElementType(), root), i);
				return result;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && v is JArray list)
			{
				var result = (System.Collections.IList)Activator.CreateInstance(type);
				foreach (JToken item in list) result.Add(Convert(item, type.GetGenericArguments()[0], root));
				return result;
			}
			return v.ToObject(type);
		}

		static object Reference(GameObject root, string path, Type type)
		{
			Transform t = path.Length == 0 ? root.transform : root.transform.Find(path);
			if (t == null) throw new ArgumentException("no object at @" + path);
			if (type.IsAssignableFrom(typeof(GameObject))) return t.gameObject;
			return t.gameObject.GetComponent(type) ?? throw new ArgumentException("no " + type.Name + " at @" + path);
		}
	}
}
