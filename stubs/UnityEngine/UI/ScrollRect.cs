// Stand-in for UnityEngine.UI's ScrollRect, Mask and RectMask2D (Unity engine is not available here): the scroll
// position is the content's anchoredPosition within the viewport (content anchored top-left); a drag moves it,
// clamped to the scrollable range (no inertia or elastic bounce). Masks only mark their object.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		// Kept as objects: the rects are these objects' transforms.
		private GameObject m_ContentObject;
		private GameObject m_ViewportObject;

		public RectTransform content { get { return RectOf(m_ContentObject); } set { m_ContentObject = value != null ? value.gameObject : null; } }
		public RectTransform viewport { get { return RectOf(m_ViewportObject); } set { m_ViewportObject = value != null ? value.gameObject : null; } }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		private RectTransform viewRect { get { return viewport != null ? viewport : transform as RectTransform; } }

		// Content larger than the view scrolls by the difference.
		private float RangeX() { return content == null ? 0f : System.Math.Max(0f, content.rect.width - viewRect.rect.width); }
		private float RangeY() { return content == null ? 0f : System.Math.Max(0f, content.rect.height - viewRect.rect.height); }

		// 0 = left edge shown, 1 = right edge shown.
		public float horizontalNormalizedPosition {
			get { float r = RangeX(); return r <= 0f ? 0f : Clamp01(-content.anchoredPosition.x / r); }
			set { if (content == null) return; MoveTo(-Clamp01(value) * RangeX(), content.anchoredPosition.y); }
		}

		// 1 = top shown, 0 = bottom shown.
		public float verticalNormalizedPosition {
			get { float r = RangeY(); return r <= 0f ? 1f : Clamp01(1f - content.anchoredPosition.y / r); }
			set { if (content == null) return; MoveTo(content.anchoredPosition.x, (1f - Clamp01(value)) * RangeY()); }
		}

		public Vector2 normalizedPosition {
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; }
		}

		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }

		public virtual void OnDrag(PointerEventData eventData) {
			if (content == null || eventData == null || !IsActive()) return;
			Vector2 p = content.anchoredPosition;
			float x = horizontal ? System.Math.Min(0f, System.Math.Max(-RangeX(), p.x + eventData.delta.x)) : p.x;
			float y = vertical ? System.Math.Max(0f, System.Math.Min(RangeY(), p.y + eventData.delta.y)) : p.y;
			MoveTo(x, y);
		}

		private void MoveTo(float x, float y) {
			Vector2 p = content.anchoredPosition;
			if (p.x == x && p.y == y) return;
			content.anchoredPosition = new Vector2(x, y);
			m_OnValueChanged.Invoke(normalizedPosition);
		}

		private static RectTransform RectOf(GameObject go) { return go != null ? go.transform as RectTransform : null; }

		private static float Clamp01(float f) { return f < 0f ? 0f : (f > 1f ? 1f : f); }
	}

	public class Mask : UIBehaviour
	{
		public bool showMaskGraphic { get; set; } = true;
	}

	public class RectMask2D : UIBehaviour
	{
	}
}
