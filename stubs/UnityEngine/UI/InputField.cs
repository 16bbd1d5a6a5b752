// Stand-in for UnityEngine.UI's InputField (Unity engine is not available here): holds the text and shows it in its
// textComponent; there is no keyboard, so the host (player) sets the text and invokes onValueChanged / onEndEdit.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		public enum ContentType { Standard = 0, Autocorrected = 1, IntegerNumber = 2, DecimalNumber = 3, Alphanumeric = 4, Name = 5, EmailAddress = 6, Password = 7, Pin = 8, Custom = 9 }

		public class SubmitEvent : UnityEvent<string> { }
		public class OnChangeEvent : UnityEvent<string> { }

		private string m_Text = string.Empty;
		private Text m_TextComponent;
		private int m_CharacterLimit;
		private SubmitEvent m_OnEndEdit = new SubmitEvent();
		private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

		// Setting the text from code fires no event here (the host fires them for typed input).
		public string text {
			get { return m_Text; }
			set {
				string v = value ?? string.Empty;
				if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
				m_Text = v;
				UpdateLabel();
			}
		}

		public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; UpdateLabel(); } }
		public Graphic placeholder { get; set; }
		public int characterLimit { get { return m_CharacterLimit; } set { m_CharacterLimit = value < 0 ? 0 : value; text = m_Text; } }
		public ContentType contentType { get; set; } = ContentType.Standard;
		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		protected override void Start() { UpdateLabel(); }

		// The label shows the text (dots for passwords); the placeholder shows only while the text is empty.
		private void UpdateLabel() {
			if (m_TextComponent != null)
				m_TextComponent.text = contentType == ContentType.Password || contentType == ContentType.Pin ? new string('*', m_Text.Length) : m_Text;
			if (placeholder != null) placeholder.enabled = m_Text.Length == 0;
		}
	}
}
