// Stand-in for UnityEngine.UI's CanvasScaler (Unity engine is not available here): holds the reference resolution the
// game takes as its canvas size in UI units (GNConstants.ScreenWidth/ScreenHeight); nothing is scaled.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }
		public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }

		public ScaleMode uiScaleMode { get; set; } = ScaleMode.ScaleWithScreenSize;
		// The game's design size (iPhone landscape, 1334 x 750 points).
		public Vector2 referenceResolution { get; set; } = new Vector2(1334, 750);
		public ScreenMatchMode screenMatchMode { get; set; } = ScreenMatchMode.MatchWidthOrHeight;
		public float matchWidthOrHeight { get; set; }
	}
}
