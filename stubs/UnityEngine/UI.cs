// Stand-in for the Unity engine's UI, events and event system: only the members the game calls.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
		public Color color;
	}

	public class Image : Component {
		public Sprite sprite;
	}

	public class RawImage : Component {
		public Rect uvRect = new Rect(0, 0, 1, 1);
	}

	public class ScrollRect : Component {}

	public struct ColorBlock {
		public Color disabledColor;
	}

	public class Button : Component, ISubmitHandler {
		public bool interactable = true;
		public ColorBlock colors;
		[NonSerialized] public UnityEvent onClick = new UnityEvent();

		public bool IsInteractable() { return interactable; }

		public void OnSubmit(BaseEventData eventData) {
			// Unity's Button also ignores a submit when it is not active and enabled, and plays a
			// pressed transition; this stub checks only the interactable field.
			if (IsInteractable()) onClick.Invoke();
		}
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		event UnityAction calls;

		public void AddListener(UnityAction call) { calls += call; }
		public void Invoke() { if (calls != null) calls(); }
	}
}

namespace UnityEngine.EventSystems {
	public interface IEventSystemHandler {}

	public interface IPointerDownHandler : IEventSystemHandler {
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler {
		void OnPointerUp(PointerEventData eventData);
	}

	public interface ISubmitHandler : IEventSystemHandler {
		void OnSubmit(BaseEventData eventData);
	}

	public class EventSystem {
		public static EventSystem current { get; internal set; }
	}

	public class BaseEventData {
		public BaseEventData(EventSystem eventSystem) {}
	}

	public class PointerEventData : BaseEventData {
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) {}
	}

	public static class ExecuteEvents {
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<ISubmitHandler> submitHandler { get { return (handler, eventData) => handler.OnSubmit(eventData); } }

		// Sends the event to each handler on the target, when the target is active.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler {
			bool handled = false;
			if (!target.activeInHierarchy) return false;
			// In this stub every component of type T gets the event, enabled or not, and a
			// handler's exception propagates; Unity skips components that are not active and
			// enabled and logs such exceptions.
			foreach (Component c in target.components.ToArray()) {
				if (c is T handler) {
					functor(handler, eventData);
					handled = true;
				}
			}
			return handled;
		}
	}
}
