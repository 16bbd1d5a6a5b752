// Stand-in for UnityEngine's Application, Screen and SystemInfo (+ SystemLanguage, NetworkReachability, RuntimePlatform,
// ScreenOrientation, DeviceType) (Unity engine is not available here): answers come from this machine and its environment
// (PERSISTENT_DATA_PATH, LANG/LC_ALL); OpenURL and Quit are recorded for the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
		Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
		Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26,
		Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34,
		Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41,
		Unknown = 42, Hungarian = 18
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
	}

	public static class Application
	{
		// Stand-in records for the host and tests.
		public static readonly List<string> openedURLs = new List<string>();
		public static bool quitRequested;

		public static string version { get { return "1.0"; } }
		public static string identifier { get { return "com.terragenesis.standin"; } }
		public static string productName { get { return "TerraGenesis"; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		// The game runs in a terminal on Linux, not on a phone.
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int targetFrameRate { get; set; } = -1;
		// Settable here so a host or test can take the network away (Unity's is read-only).
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".terragenesis");
				path = Path.GetFullPath(path);
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LC_ALL");
				if (string.IsNullOrEmpty(lang)) lang = Environment.GetEnvironmentVariable("LANG");
				return LanguageFromLocale(lang);
			}
		}

		// "de_DE.UTF-8" -> German. zh_CN/zh_SG/zh_Hans -> ChineseSimplified, zh_TW/zh_HK/zh_Hant -> ChineseTraditional,
		// bare "zh" -> Chinese (GNLocalization checks both Chinese and "ChineseSimplified").
		public static SystemLanguage LanguageFromLocale(string locale)
		{
			if (string.IsNullOrEmpty(locale)) return SystemLanguage.English;
			string l = locale.ToLowerInvariant();
			string primary = l.Split('_', '-', '.', '@')[0];
			switch (primary)
			{
				case "de": return SystemLanguage.German;
				case "ko": return SystemLanguage.Korean;
				case "ja": return SystemLanguage.Japanese;
				case "fr": return SystemLanguage.French;
				case "it": return SystemLanguage.Italian;
				case "ru": return SystemLanguage.Russian;
				case "es": return SystemLanguage.Spanish;
				case "pt": return SystemLanguage.Portuguese;
				case "zh":
					if (l.Contains("tw") || l.Contains("hk") || l.Contains("mo") || l.Contains("hant")) return SystemLanguage.ChineseTraditional;
					if (l.Contains("cn") || l.Contains("sg") || l.Contains("hans")) return SystemLanguage.ChineseSimplified;
					return SystemLanguage.Chinese;
				default: return SystemLanguage.English;
			}
		}

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Console.Out.WriteLine("OpenURL: " + url);
		}

		public static void Quit()
		{
			quitRequested = true;
			Console.Out.WriteLine("Application.Quit");
		}
	}

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class Screen
	{
		// A landscape phone screen (iPhone 6/7/8 size in pixels); the host may change it.
		public static int width { get; set; } = 1334;
		public static int height { get; set; } = 750;
		public static float dpi { get; set; } = 326f;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
	}

	public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

	public static class SystemInfo
	{
		public static string deviceName { get { return Environment.MachineName; } }
		public static string deviceModel { get { return "Terminal (" + RuntimeInformation.OSArchitecture + ")"; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string deviceUniqueIdentifier
		{
			get
			{
				// Stable per machine, like Unity's hashed hardware id.
				string source = Environment.MachineName + "|" + Environment.UserName;
				using (System.Security.Cryptography.SHA1 sha = System.Security.Cryptography.SHA1.Create())
				{
					byte[] hash = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(source));
					return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
				}
			}
		}
	}
}
