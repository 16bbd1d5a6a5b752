// Stand-in for UnityEngine.EventSystems of the Unity engine (not available here): the UI behaviour base, the pointer
// handler interfaces and event data. There is no input module: the host (player) calls the handlers itself.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }

		public virtual bool IsActive() { return enabled && gameObject.activeInHierarchy; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class BaseEventData
	{
		private bool m_Used;

		public BaseEventData(EventSystem eventSystem) { }

		public bool used { get { return m_Used; } }
		public void Use() { m_Used = true; }
		public void Reset() { m_Used = false; }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public InputButton button { get; set; }
		public int clickCount { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
	}

	public class EventSystem : UIBehaviour
	{
		private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

		// As in Unity: the most recently enabled event system.
		public static EventSystem current {
			get { return s_Systems.Count > 0 ? s_Systems[s_Systems.Count - 1] : null; }
			set {
				if (value == null) return;
				s_Systems.Remove(value);
				s_Systems.Add(value);
			}
		}

		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

		protected override void OnEnable() { s_Systems.Remove(this); s_Systems.Add(this); }
		protected override void OnDisable() { s_Systems.Remove(this); }
	}
}
