// Stand-in for UnityEngine's AndroidJavaObject / AndroidJavaClass / AndroidJavaException (Unity engine and an Android
// device are not available here). The device answers like an Android phone for the standard classes the share code uses
// (android.content.Intent, android.net.Uri, com.unity3d.player.UnityPlayer): a started share intent is printed
// ("Android share: <type> <extra>") and recorded in AndroidJavaObject.startedActivities. The DravaRio plugin's
// com.dravario.unitytools.NativeAppInfo answers the app's package, version and build from Application's settings and the
// device's id, OS, locale and model from this machine. Any other class (the rest of the vendor plugins com.dravario.*,
// com.google.android.gms.*) is missing: its constructor throws AndroidJavaException
// "java.lang.ClassNotFoundException: <name>", as Unity does when the plugin is not in the build.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		const string Intent = "android.content.Intent";
		const string Uri = "android.net.Uri";
		const string UnityPlayer = "com.unity3d.player.UnityPlayer";
		const string Activity = "com.unity3d.player.UnityPlayerActivity";
		const string NativeAppInfo = "com.dravario.unitytools.NativeAppInfo";

		static readonly Dictionary<string, object> IntentStatics = new Dictionary<string, object>
		{
			{ "ACTION_SEND", "android.intent.action.SEND" },
			{ "ACTION_VIEW", "android.intent.action.VIEW" },
			{ "ACTION_CHOOSER", "android.intent.action.CHOOSER" },
			{ "EXTRA_STREAM", "android.intent.extra.STREAM" },
			{ "EXTRA_SUBJECT", "android.intent.extra.SUBJECT" },
			{ "EXTRA_TITLE", "android.intent.extra.TITLE" },
			{ "EXTRA_TEXT", "android.intent.extra.TEXT" },
			{ "EXTRA_INTENT", "android.intent.extra.INTENT" },
		};

		// Stand-in record: every intent passed to currentActivity.startActivity.
		public static readonly List<AndroidJavaObject> startedActivities = new List<AndroidJavaObject>();

		readonly string className;
		readonly bool isClass;
		// Stand-in state of an instance: an intent's action/type/extras, a Uri's string.
		public string action { get; private set; }
		public string type { get; private set; }
		public readonly Dictionary<string, object> extras = new Dictionary<string, object>();
		string text;

		public string javaClassName { get { return className; } }

		public AndroidJavaObject(string className, params object[] args) : this(className, false)
		{
			if (className == Intent && args != null && args.Length > 0 && args[0] is string) action = (string)args[0];
		}

		protected AndroidJavaObject(string className, bool isClass)
		{
			if (className != Intent && className != Uri && className != UnityPlayer && className != Activity && className != NativeAppInfo)
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			this.className = className;
			this.isClass = isClass;
		}

		public void Dispose() { }

		public void Call(string methodName, params object[] args) { Invoke(methodName, args, false); }
		public T Call<T>(string methodName, params object[] args) { return Convert<T>(Invoke(methodName, args, false)); }
		public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args, true); }
		public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Invoke(methodName, args, true)); }

		public T GetStatic<T>(string fieldName)
		{
			if (className == Intent && IntentStatics.ContainsKey(fieldName)) return Convert<T>(IntentStatics[fieldName]);
			if (className == UnityPlayer && fieldName == "currentActivity") return Convert<T>(new AndroidJavaObject(Activity, false));
			throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field with name='" + fieldName + "' in class " + className);
		}

		object Invoke(string methodName, object[] args, bool isStatic)
		{
			args = args ?? new object[0];
			if (className == Intent && isStatic && methodName == "createChooser" && args.Length == 2)
			{
				AndroidJavaObject chooser = new AndroidJavaObject(Intent, false);
				chooser.action = (string)IntentStatics["ACTION_CHOOSER"];
				chooser.extras[(string)IntentStatics["EXTRA_INTENT"]] = args[0];
				chooser.extras[(string)IntentStatics["EXTRA_TITLE"]] = args[1];
				return chooser;
			}
			if (className == Intent && !isStatic)
			{
				switch (methodName)
				{
					case "setAction": action = (string)args[0]; return this;
					case "setType": type = (string)args[0]; return this;
					case "putExtra": if (args.Length == 2) { extras[(string)args[0]] = args[1]; return this; } break;
					case "getAction": return action;
					case "getType": return type;
				}
			}
			if (className == Uri && isStatic && methodName == "parse" && args.Length == 1)
			{
				AndroidJavaObject uri = new AndroidJavaObject(Uri, false);
				uri.text = (string)args[0];
				return uri;
			}
			if (className == NativeAppInfo && isStatic && args.Length == 1)
			{
				Dictionary<string, string> info = DeviceInfo();
				switch (methodName)
				{
					case "getCompleteDeviceInfo": return Newtonsoft.Json.JsonConvert.SerializeObject(info);
					case "getAndroidId": return info["androidId"];
					case "getPackageName": return info["packageName"];
					case "getVersionName": return info["versionName"];
					case "getVersionCode": return info["versionCode"];
				}
			}
			if (methodName == "toString" && !isStatic) return ToString();
			if (className == Activity && !isStatic && methodName == "startActivity" && args.Length == 1 && args[0] is AndroidJavaObject)
			{
				StartActivity((AndroidJavaObject)args[0]);
				return null;
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: no " + (isStatic ? "static " : "") + "method with name='" + methodName + "' in class " + className);
		}

		// NativeAppInfo's answers: the fields of the SDK's AndroidNativeInfo.
		static Dictionary<string, string> DeviceInfo()
		{
			// versionCode as major·10000 + minor·100 + patch of the version name
			int code = 0;
			string[] version = Application.version.Split('.');
			for (int i = 0; i < 3; i++)
				code = code * 100 + (i < version.Length && int.TryParse(version[i], out int part) ? part : 0);
			string locale = Environment.GetEnvironmentVariable("LC_ALL");
			if (string.IsNullOrEmpty(locale)) locale = Environment.GetEnvironmentVariable("LANG") ?? "";
			string[] localeParts = locale.Split('.', '@')[0].Split('_', '-');
			string vendor = System.IO.File.Exists("/sys/class/dmi/id/sys_vendor") ? System.IO.File.ReadAllText("/sys/class/dmi/id/sys_vendor").Trim() : "unknown";
			return new Dictionary<string, string>
			{
				{ "androidId", SystemInfo.deviceUniqueIdentifier.Substring(0, 16) },
				{ "packageName", Application.identifier },
				{ "versionName", Application.version },
				{ "versionCode", code.ToString() },
				{ "osVersionRelease", Environment.OSVersion.Version.ToString() },
				{ "osVersionNumber", Environment.OSVersion.Version.Major.ToString() },
				{ "deviceModel", SystemInfo.deviceModel },
				{ "deviceBrand", vendor },
				{ "deviceManufacturer", vendor },
				{ "localeCountry", localeParts.Length > 1 ? localeParts[1].ToUpperInvariant() : "" },
				{ "localeLanguage", localeParts[0].ToLowerInvariant() },
				{ "deviceFamily", SystemInfo.deviceType.ToString() },
			};
		}

		static void StartActivity(AndroidJavaObject intent)
		{
			startedActivities.Add(intent);
			AndroidJavaObject shared = intent;
			object inner;
			if (intent.action == (string)IntentStatics["ACTION_CHOOSER"] && intent.extras.TryGetValue((string)IntentStatics["EXTRA_INTENT"], out inner) && inner is AndroidJavaObject)
				shared = (AndroidJavaObject)inner;
			object extra;
			if (!shared.extras.TryGetValue((string)IntentStatics["EXTRA_STREAM"], out extra) && !shared.extras.TryGetValue((string)IntentStatics["EXTRA_TEXT"], out extra))
				extra = shared.extras.Values.FirstOrDefault();
			Console.Out.WriteLine("Android share: " + (shared.type ?? "*/*") + " " + (extra == null ? "" : extra.ToString()));
		}

		static T Convert<T>(object value)
		{
			if (value == null) return default(T);
			if (value is T) return (T)value;
			if (typeof(T) == typeof(string)) return (T)(object)value.ToString();
			return (T)System.Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
		}

		public override string ToString()
		{
			if (className == Uri) return text;
			if (className == Intent) return "Intent { act=" + action + (type != null ? " typ=" + type : "") + " }";
			return className + (isClass ? "" : "@stand-in");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
