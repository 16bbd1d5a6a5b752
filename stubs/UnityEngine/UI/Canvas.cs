// Stand-in for UnityEngine's Canvas, CanvasGroup, CanvasRenderer and RenderMode (Unity engine is not available here):
// plain state holders; nothing is rendered.
namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
		public Camera worldCamera { get; set; }
		public int sortingOrder { get; set; }
		public bool overrideSorting { get; set; }
	}

	public sealed class CanvasGroup : Behaviour
	{
		private float m_Alpha = 1f;

		// Unity keeps the group alpha within 0..1.
		public float alpha { get { return m_Alpha; } set { m_Alpha = value < 0f ? 0f : (value > 1f ? 1f : value); } }
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}

	public sealed class CanvasRenderer : Component
	{
	}
}
