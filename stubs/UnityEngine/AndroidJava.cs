// Stand-in for UnityEngine's AndroidJavaObject / AndroidJavaClass / AndroidJavaException (Unity engine and an Android
// device are not available here). The device answers like an Android phone for the standard classes the share code uses
// (android.content.Intent, android.net.Uri, com.unity3d.player.UnityPlayer): a started share intent is printed
// ("Android share: <type> <extra>") and recorded in AndroidJavaObject.startedActivities. Any other class (the vendor
// plugins com.dravario.*, com.google.android.gms.*) is missing: its constructor throws
// AndroidJavaException "java.lang.ClassNotFoundException: <name>", as Unity does when the plugin is not in the build.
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
			if (className != Intent && className != Uri && className != UnityPlayer && className != Activity)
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
			if (methodName == "toString" && !isStatic) return ToString();
			if (className == Activity && !isStatic && methodName == "startActivity" && args.Length == 1 && args[0] is AndroidJavaObject)
			{
				StartActivity((AndroidJavaObject)args[0]);
				return null;
			}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: no " + (isStatic ? "static " : "") + "method with name='" + methodName + "' in class " + className);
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
