using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hands the pointer events of a GameObject on to plain delegates that take that GameObject, so
/// in-game buttons created at run time can be wired with one line.
/// </summary>
public class EventTriggerListener : EventTrigger {

	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;
	public VoidDelegate onDown;
	public VoidDelegate onUp;

	public static EventTriggerListener Get(GameObject go) {
		EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
		if (listener == null) {
			listener = go.AddComponent<EventTriggerListener>();
		}
		return listener;
	}

	public override void OnPointerClick(PointerEventData eventData) {
		if (onClick != null) {
			onClick(gameObject);
		}
	}

	public override void OnPointerDown(PointerEventData eventData) {
		if (onDown != null) {
			onDown(gameObject);
		}
	}

	public override void OnPointerUp(PointerEventData eventData) {
		if (onUp != null) {
			onUp(gameObject);
		}
	}
}
