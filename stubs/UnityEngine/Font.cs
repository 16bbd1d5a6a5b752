// Stand-in for UnityEngine's Font, FontStyle, TextAnchor and AudioClip (Unity engine is not available here):
// nothing is drawn or played, a font is just its name.
namespace UnityEngine
{
	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	public enum TextAnchor
	{
		UpperLeft = 0, UpperCenter = 1, UpperRight = 2,
		MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5,
		LowerLeft = 6, LowerCenter = 7, LowerRight = 8
	}

	// Placeholder asset type for Resources.Load<AudioClip>; nothing is played.
	public class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}
}
