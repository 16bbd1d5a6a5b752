// Stand-in for UnityEngine.UI's Slider (Unity engine is not available here): value kept within min..max (rounded when
// wholeNumbers), onValueChanged fired when it changes, fill and handle anchors follow the value as in Unity.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }

		public class SliderEvent : UnityEvent<float> { }

		private float m_MinValue = 0f;
		private float m_MaxValue = 1f;
		private bool m_WholeNumbers;
		private float m_Value;
		// Kept as objects: the rects are these objects' transforms.
		private GameObject m_FillObject;
		private GameObject m_HandleObject;
		private Direction m_Direction = Direction.LeftToRight;
		private SliderEvent m_OnValueChanged = new SliderEvent();

		public float minValue { get { return m_MinValue; } set { if (m_MinValue != value) { m_MinValue = value; Set(m_Value, true); } } }
		public float maxValue { get { return m_MaxValue; } set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value, true); } } }
		public bool wholeNumbers { get { return m_WholeNumbers; } set { if (m_WholeNumbers != value) { m_WholeNumbers = value; Set(m_Value, true); } } }
		public virtual float value { get { return m_WholeNumbers ? (float)System.Math.Round(m_Value) : m_Value; } set { Set(value, true); } }
		public RectTransform fillRect { get { return RectOf(m_FillObject); } set { m_FillObject = value != null ? value.gameObject : null; UpdateVisuals(); } }
		public RectTransform handleRect { get { return RectOf(m_HandleObject); } set { m_HandleObject = value != null ? value.gameObject : null; UpdateVisuals(); } }
		public Direction direction { get { return m_Direction; } set { m_Direction = value; UpdateVisuals(); } }
		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public float normalizedValue {
			get { return m_MaxValue == m_MinValue ? 0f : Clamp01((value - m_MinValue) / (m_MaxValue - m_MinValue)); }
			set { this.value = m_MinValue + (m_MaxValue - m_MinValue) * Clamp01(value); }
		}

		// As in Unity: the stored value is brought within range (without an event) when the slider is enabled.
		protected override void OnEnable() {
			Set(m_Value, false);
			UpdateVisuals();
		}

		public virtual void SetValueWithoutNotify(float input) { Set(input, false); }

		protected virtual void Set(float input, bool sendCallback) {
			float lo = System.Math.Min(m_MinValue, m_MaxValue), hi = System.Math.Max(m_MinValue, m_MaxValue);
			float newValue = input < lo ? lo : (input > hi ? hi : input);
			if (m_WholeNumbers) newValue = (float)System.Math.Round(newValue);
			if (m_Value == newValue) return;
			m_Value = newValue;
			UpdateVisuals();
			if (sendCallback) m_OnValueChanged.Invoke(newValue);
		}

		// The fill stretches from the start edge to the value; the handle sits at the value.
		private void UpdateVisuals() {
			float t = normalizedValue;
			bool reverse = m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom;
			int axis = (m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft) ? 0 : 1;
			RectTransform fill = fillRect, handle = handleRect;
			if (fill != null) {
				Vector2 min = Vector2.zero, max = new Vector2(1f, 1f);
				if (reverse) min = Set(min, axis, 1f - t); else max = Set(max, axis, t);
				fill.anchorMin = min;
				fill.anchorMax = max;
			}
			if (handle != null) {
				Vector2 min = Vector2.zero, max = new Vector2(1f, 1f);
				float at = reverse ? 1f - t : t;
				min = Set(min, axis, at);
				max = Set(max, axis, at);
				handle.anchorMin = min;
				handle.anchorMax = max;
			}
		}

		private static RectTransform RectOf(GameObject go) { return go != null ? go.transform as RectTransform : null; }

		private static Vector2 Set(Vector2 v, int axis, float f) { return axis == 0 ? new Vector2(f, v.y) : new Vector2(v.x, f); }

		private static float Clamp01(float f) { return f < 0f ? 0f : (f > 1f ? 1f : f); }
	}
}
