// Stand-in for UnityEngine's PlayerPrefs (Unity engine is not available here): typed key/value pairs kept in
// PlayerPrefs.json inside Application.persistentDataPath, written on every change and reread when that path changes.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly object gate = new object();
		static string loadedFrom;
		static JObject prefs = new JObject();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static JObject Prefs()
		{
			string path = FilePath;
			if (path != loadedFrom)
			{
				prefs = new JObject();
				if (File.Exists(path))
				{
					try { prefs = JObject.Parse(File.ReadAllText(path)); }
					catch (Exception e) { Debug.LogWarning("PlayerPrefs: unreadable " + path + " (" + e.Message + "), starting empty"); }
				}
				loadedFrom = path;
			}
			return prefs;
		}

		static void Write()
		{
			File.WriteAllText(loadedFrom, prefs.ToString(Formatting.Indented));
		}

		static void Set(string key, JToken value)
		{
			lock (gate) { Prefs()[key] = value; Write(); }
		}

		static JToken Get(string key)
		{
			lock (gate) { JToken t; return Prefs().TryGetValue(key, out t) ? t : null; }
		}

		public static bool HasKey(string key) { return Get(key) != null; }

		public static void SetString(string key, string value) { Set(key, new JValue(value ?? "")); }
		public static void SetInt(string key, int value) { Set(key, new JValue((long)value)); }
		public static void SetFloat(string key, float value) { Set(key, new JValue((double)value)); }

		// As in Unity, a key stored with another type answers the default.
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			JToken t = Get(key);
			return t != null && t.Type == JTokenType.String ? (string)t : defaultValue;
		}
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			JToken t = Get(key);
			return t != null && t.Type == JTokenType.Integer ? (int)(long)t : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			JToken t = Get(key);
			return t != null && t.Type == JTokenType.Float ? (float)(double)t : defaultValue;
		}

		public static void DeleteKey(string key)
		{
			lock (gate) { if (Prefs().Remove(key)) Write(); }
		}

		public static void DeleteAll()
		{
			lock (gate) { Prefs().RemoveAll(); Write(); }
		}

		public static void Save()
		{
			lock (gate) { Prefs(); Write(); }
		}
	}
}
