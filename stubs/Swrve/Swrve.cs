// Stand-in for the Swrve Unity SDK (CRM: events, user properties, user resources, in-app messages, push) and its bundled
// SwrveUnityMiniJSON. Swrve's servers are not reachable here: the stand-in keeps the events and user properties the app sends
// (SwrveSDK.Events, SwrveSDK.UserProperties), serves the user resources held in SwrveSDK.ServerResources (empty unless the host
// or a test fills it), and delivers in-app messages and push notifications only when the host/test hands it one (ShowInAppMessage,
// DeliverPushNotification), through the listeners the app registered, as the device would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace SwrveUnity
{
	public interface ISwrvePushNotificationListener
	{
		void OnNotificationReceived(Dictionary<string, object> notificationJson);
		void OnOpenedFromPushNotification(Dictionary<string, object> notificationJson);
	}

	public class SwrveConfig
	{
		public bool PushNotificationEnabled;
		public string GCMSenderId;
		public ISwrvePushNotificationListener PushNotificationListener;
		public string UserId;
	}

	public class SwrveSDK
	{
		// What Swrve's backend holds for this app: user resources by id (tests may fill it).
		public static readonly Dictionary<string, Dictionary<string, string>> ServerResources = new Dictionary<string, Dictionary<string, string>>();

		public int AppId { get; private set; }
		public string ApiKey { get; private set; }
		public SwrveConfig Config { get; private set; }
		public string UserId { get; private set; }
		public bool Initialised { get; private set; }
		public readonly List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();
		public readonly Dictionary<string, string> UserProperties = new Dictionary<string, string>();
		public SwrveUnity.ResourceManager.SwrveResourceManager ResourceManager = new SwrveUnity.ResourceManager.SwrveResourceManager();
		public SwrveUnity.Messaging.ISwrveCustomButtonListener GlobalCustomButtonListener;
		public SwrveUnity.Messaging.ISwrveMessageListener GlobalMessageListener;
		public Action ResourcesUpdatedCallback;

		public void Init(int appId, string apiKey, SwrveConfig config)
		{
			AppId = appId;
			ApiKey = apiKey;
			Config = config ?? new SwrveConfig();
			UserId = string.IsNullOrEmpty(Config.UserId) ? Guid.NewGuid().ToString() : Config.UserId;
			Initialised = true;
			Debug.Log(string.Format("[Swrve] Initialised app {0} for user {1}", appId, UserId));
			// The first session answers with the user's resources.
			Services.StandInRunner.Schedule(0f, RefreshUserResources);
		}

		public void RefreshUserResources()
		{
			Dictionary<string, SwrveUnity.ResourceManager.SwrveResource> resources = new Dictionary<string, SwrveUnity.ResourceManager.SwrveResource>();
			foreach (KeyValuePair<string, Dictionary<string, string>> kv in ServerResources)
				resources[kv.Key] = new SwrveUnity.ResourceManager.SwrveResource(new Dictionary<string, string>(kv.Value));
			ResourceManager.SetResources(resources);
			if (ResourcesUpdatedCallback != null)
				ResourcesUpdatedCallback();
		}

		public void NamedEvent(string name, Dictionary<string, string> payload = null)
		{
			if (!Initialised)
			{
				Debug.LogWarning("[Swrve] SDK not initialised: event " + name + " dropped");
				return;
			}
			Dictionary<string, string> copy = payload == null ? new Dictionary<string, string>() : new Dictionary<string, string>(payload);
			Events.Add(new KeyValuePair<string, Dictionary<string, string>>(name, copy));
			Debug.Log("[Swrve] event " + name + " " + SwrveUnityMiniJSON.Json.Serialize(copy));
		}

		public void UserUpdate(Dictionary<string, string> attributes)
		{
			if (!Initialised)
			{
				Debug.LogWarning("[Swrve] SDK not initialised: user update dropped");
				return;
			}
			foreach (KeyValuePair<string, string> kv in attributes)
				UserProperties[kv.Key] = kv.Value;
			Debug.Log("[Swrve] user update " + SwrveUnityMiniJSON.Json.Serialize(attributes));
		}

		// Host/test: a campaign shows an in-app message whose button carries `customAction`, then the user taps it.
		public void ShowInAppMessage(string customAction)
		{
			SwrveUnity.Messaging.SwrveMessageFormat format = new SwrveUnity.Messaging.SwrveMessageFormat();
			if (GlobalMessageListener != null) GlobalMessageListener.OnShow(format);
			if (GlobalMessageListener != null) GlobalMessageListener.OnShowing(format);
			if (GlobalCustomButtonListener != null && customAction != null) GlobalCustomButtonListener.OnAction(customAction);
			if (GlobalMessageListener != null) GlobalMessageListener.OnDismiss(format);
		}

		// Host/test: the device receives a push (opened = the user tapped it).
		public void DeliverPushNotification(Dictionary<string, object> payload, bool opened)
		{
			if (Config == null || Config.PushNotificationListener == null)
				return;
			if (opened)
				Config.PushNotificationListener.OnOpenedFromPushNotification(payload);
			else
				Config.PushNotificationListener.OnNotificationReceived(payload);
		}
	}
}

namespace SwrveUnity.Messaging
{
	public class SwrveMessageFormat
	{
		public string Name = "stand-in format";
	}

	public interface ISwrveCustomButtonListener
	{
		void OnAction(string customAction);
	}

	public interface ISwrveMessageListener
	{
		void OnShow(SwrveMessageFormat format);
		void OnShowing(SwrveMessageFormat format);
		void OnDismiss(SwrveMessageFormat format);
	}
}

namespace SwrveUnity.ResourceManager
{
	public class SwrveResource
	{
		public Dictionary<string, string> Attributes;

		public SwrveResource(Dictionary<string, string> attributes)
		{
			Attributes = attributes;
		}

		public T GetAttribute<T>(string attributeName, T defaultValue)
		{
			string value;
			if (Attributes != null && Attributes.TryGetValue(attributeName, out value))
			{
				try { return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture); }
				catch (Exception) { }
			}
			return defaultValue;
		}
	}

	public class SwrveResourceManager
	{
		public Dictionary<string, SwrveResource> UserResources = new Dictionary<string, SwrveResource>();

		public void SetResources(Dictionary<string, SwrveResource> resources)
		{
			UserResources = resources;
		}

		public SwrveResource GetResource(string resourceId)
		{
			SwrveResource resource;
			return UserResources.TryGetValue(resourceId, out resource) ? resource : null;
		}

		public T GetResourceAttribute<T>(string resourceId, string attributeName, T defaultValue)
		{
			SwrveResource resource = GetResource(resourceId);
			return resource == null ? defaultValue : resource.GetAttribute(attributeName, defaultValue);
		}
	}
}

namespace SwrveUnityMiniJSON
{
	// MiniJSON as bundled with Swrve: objects -> Dictionary<string,object>, arrays -> List<object>, integers -> long,
	// other numbers -> double.
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			int i = 0;
			try
			{
				object value = ParseValue(json, ref i);
				SkipWs(json, ref i);
				return i == json.Length ? value : null;
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static void SkipWs(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
		}

		private static object ParseValue(string s, ref int i)
		{
			SkipWs(s, ref i);
			char c = s[i];
			if (c == '{')
			{
				Dictionary<string, object> obj = new Dictionary<string, object>();
				i++;
				SkipWs(s, ref i);
				if (s[i] == '}') { i++; return obj; }
				while (true)
				{
					SkipWs(s, ref i);
					string key = ParseString(s, ref i);
					SkipWs(s, ref i);
					if (s[i++] != ':') throw new FormatException();
					obj[key] = ParseValue(s, ref i);
					SkipWs(s, ref i);
					char d = s[i++];
					if (d == '}') return obj;
					if (d != ',') throw new FormatException();
				}
			}
			if (c == '[')
			{
				List<object> list = new List<object>();
				i++;
				SkipWs(s, ref i);
				if (s[i] == ']') { i++; return list; }
				while (true)
				{
					list.Add(ParseValue(s, ref i));
					SkipWs(s, ref i);
					char d = s[i++];
					if (d == ']') return list;
					if (d != ',') throw new FormatException();
				}
			}
			if (c == '"') return ParseString(s, ref i);
			if (string.CompareOrdinal(s, i, "true", 0, 4) == 0) { i += 4; return true; }
			if (string.CompareOrdinal(s, i, "false", 0, 5) == 0) { i += 5; return false; }
			if (string.CompareOrdinal(s, i, "null", 0, 4) == 0) { i += 4; return null; }
			int start = i;
			while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
			string number = s.Substring(start, i - start);
			if (number.Length == 0) throw new FormatException();
			long l;
			if (number.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return l;
			return double.Parse(number, CultureInfo.InvariantCulture);
		}

		private static string ParseString(string s, ref int i)
		{
			if (s[i] != '"') throw new FormatException();
			i++;
			StringBuilder sb = new StringBuilder();
			while (true)
			{
				char c = s[i++];
				if (c == '"') return sb.ToString();
				if (c != '\\') { sb.Append(c); continue; }
				char e = s[i++];
				switch (e)
				{
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u': sb.Append((char)Convert.ToInt32(s.Substring(i, 4), 16)); i += 4; break;
					default: sb.Append(e); break;
				}
			}
		}

		public static string Serialize(object obj)
		{
			StringBuilder sb = new StringBuilder();
			SerializeValue(obj, sb);
			return sb.ToString();
		}

		private static void SerializeValue(object value, StringBuilder sb)
		{
			if (value == null) { sb.Append("null"); return; }
			if (value is string || value is char || value is Enum) { SerializeString(value.ToString(), sb); return; }
			if (value is bool) { sb.Append((bool)value ? "true" : "false"); return; }
			IDictionary dict = value as IDictionary;
			if (dict != null)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry e in dict)
				{
					if (!first) sb.Append(',');
					first = false;
					SerializeString(e.Key.ToString(), sb);
					sb.Append(':');
					SerializeValue(e.Value, sb);
				}
				sb.Append('}');
				return;
			}
			IList list = value as IList;
			if (list != null)
			{
				sb.Append('[');
				for (int n = 0; n < list.Count; n++)
				{
					if (n > 0) sb.Append(',');
					SerializeValue(list[n], sb);
				}
				sb.Append(']');
				return;
			}
			if (value is float || value is double || value is decimal)
			{
				sb.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
				return;
			}
			if (value is int || value is long || value is short || value is uint || value is ulong || value is byte || value is sbyte || value is ushort)
			{
				sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
				return;
			}
			SerializeString(value.ToString(), sb);
		}

		private static void SerializeString(string str, StringBuilder sb)
		{
			sb.Append('"');
			foreach (char c in str)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ') sb.Append("\\u" + ((int)c).ToString("x4"));
						else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}
}
