// Stand-in for UnityEngine's ScreenCapture (Unity engine is not available here): nothing is drawn, so the
// "screenshot" is a small blank PNG written where Unity would write it (relative names under persistentDataPath).
using System.IO;

namespace UnityEngine
{
	public static class ScreenCapture
	{
		public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }

		public static void CaptureScreenshot(string filename, int superSize)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(Application.persistentDataPath, filename);
			string dir = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			Texture2D blank = new Texture2D(8, 8, TextureFormat.RGB24, false);
			Color[] black = new Color[64];
			for (int i = 0; i < black.Length; i++) black[i] = Color.black;
			blank.SetPixels(black);
			File.WriteAllBytes(path, blank.EncodeToPNG());
		}
	}
}
