// Stand-in for UnityEngine.UI's Graphic, MaskableGraphic, Text and Image (Unity engine is not available here):
// the components hold their state (text, sprite, colour, fill...); nothing is drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		private Color m_Color = Color.white;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual Material material { get; set; }
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }

		// Unity's Graphic requires a CanvasRenderer on its object.
		public CanvasRenderer canvasRenderer {
			get {
				CanvasRenderer r = GetComponent<CanvasRenderer>();
				return r != null ? r : gameObject.AddComponent<CanvasRenderer>();
			}
		}

		public virtual void SetAllDirty() { }
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}

	public class Text : MaskableGraphic
	{
		private string m_Text = string.Empty;

		// Unity turns null into the empty string.
		public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; } = FontStyle.Normal;
		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMinSize { get; set; } = 10;
		public int resizeTextMaxSize { get; set; } = 40;
		public bool supportRichText { get; set; } = true;
		public HorizontalWrapMode horizontalOverflow { get; set; } = HorizontalWrapMode.Wrap;
		public VerticalWrapMode verticalOverflow { get; set; } = VerticalWrapMode.Truncate;
		public float lineSpacing { get; set; } = 1f;

		// No font metrics here: estimated from the plain text (rich-text tags removed), half an em per character.
		public virtual float preferredWidth {
			get {
				float widest = 0;
				foreach (string line in PlainText().Split('\n')) widest = Math.Max(widest, line.Length * fontSize * 0.5f);
				return widest;
			}
		}

		public virtual float preferredHeight {
			get { return PlainText().Split('\n').Length * fontSize * lineSpacing; }
		}

		private string PlainText() {
			return supportRichText ? System.Text.RegularExpressions.Regex.Replace(m_Text, "</?(b|i|size|color|material|quad)(=[^>]*)?>", string.Empty) : m_Text;
		}
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
		public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }

		private float m_FillAmount = 1f;
		private Sprite m_OverrideSprite;

		public Sprite sprite { get; set; }
		// As in Unity: reads back the sprite shown (the override if set, else sprite).
		public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; } set { m_OverrideSprite = value; } }
		public bool preserveAspect { get; set; }
		public Type type { get; set; } = Type.Simple;
		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); } }
		public int fillOrigin { get; set; }
		public bool fillClockwise { get; set; } = true;
	}
}

namespace UnityEngine
{
	public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
	public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }
}
