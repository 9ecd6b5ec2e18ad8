// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: the UI components, UnityEvent and the pointer handlers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase {
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void RemoveListener(UnityAction call) => calls.Remove(call);
		public void RemoveAllListeners() => calls.Clear();
		public void Invoke() {
			foreach (var c in calls.ToList()) c();
		}
	}

	public class UnityEvent<T0> : UnityEventBase {
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => calls.Add(call);
		public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
		public void RemoveAllListeners() => calls.Clear();
		public void Invoke(T0 arg0) {
			foreach (var c in calls.ToList()) c(arg0);
		}
	}
}

namespace UnityEngine.EventSystems {
	public abstract class UIBehaviour : MonoBehaviour {
		public virtual bool IsActive() => isActiveAndEnabled;
	}

	public class BaseEventData { }

	public class PointerEventData : BaseEventData {
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }
		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
		public Vector2 delta { get; set; }
		public GameObject pointerPress { get; set; }
		public int clickCount { get; set; }
		public InputButton button { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }

	/// <summary>
	/// Every handler here has an empty body, so nothing fires. Unity's EventTrigger runs the
	/// callbacks in its triggers list for each of these events.
	/// </summary>
	public class EventTrigger : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler,
		IDragHandler, IBeginDragHandler, IEndDragHandler, ISelectHandler, IUpdateSelectedHandler {
		public virtual void OnPointerClick(PointerEventData eventData) { }
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
		public virtual void OnSelect(BaseEventData eventData) { }
		public virtual void OnUpdateSelected(BaseEventData eventData) { }
	}
}

namespace UnityEngine.UI {
	public abstract class Graphic : UIBehaviour {
		public virtual Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;
	}

	public abstract class MaskableGraphic : Graphic { }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Text : MaskableGraphic {
		string value = "";
		public string text { get { return value; } set { this.value = value ?? ""; } }
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public bool supportRichText { get; set; } = true;
		public float lineSpacing { get; set; } = 1;
	}

	public class Image : MaskableGraphic {
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite { get; set; }
		public Type type { get; set; }
		public float fillAmount { get; set; } = 1;
		public bool preserveAspect { get; set; }
	}

	public class Selectable : UIBehaviour {
		public bool interactable { get; set; } = true;
		/// <summary>
		/// Only the interactable flag counts in this stub. Unity's Selectable also returns false
		/// when a parent CanvasGroup disallows interaction.
		/// </summary>
		public virtual bool IsInteractable() => interactable;
	}

	public class Button : Selectable, IPointerClickHandler {
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		/// <summary>
		/// Any pointer button clicks in this stub, unlike Unity, whose Button ignores every button
		/// but the left one.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) {
			if (IsActive() && IsInteractable()) onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler {
		public class ToggleEvent : UnityEvent<bool> { }
		bool on = true;
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public bool isOn {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(on);
			}
		}
		/// <summary>
		/// Any pointer button flips the toggle in this stub. Unity's Toggle reacts only to the left
		/// button.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) {
			if (IsActive() && IsInteractable()) isOn = !isOn;
		}
	}

	public class Slider : Selectable {
		public class SliderEvent : UnityEvent<float> { }
		float v;
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public RectTransform fillRect { get; set; }
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1;
		public float value {
			get { return v; }
			set {
				float n = Mathf.Clamp(value, minValue, maxValue);
				if (n == v) return;
				v = n;
				onValueChanged.Invoke(v);
			}
		}
		internal override void Build() {
			var fill = new GameObject("Fill", transform);
			fill.AddComponent<Image>();
			fillRect = (RectTransform)fill.transform;
		}
	}

	public class Scrollbar : Selectable {
		public class ScrollEvent : UnityEvent<float> { }
		float v;
		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
		public float size { get; set; } = 0.2f;
		public float value {
			get { return v; }
			set {
				float n = Mathf.Clamp01(value);
				if (n == v) return;
				v = n;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class ScrollRect : UIBehaviour {
		public class ScrollRectEvent : UnityEvent<Vector2> { }
		Vector2 normalized = new Vector2(0, 1);
		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
		public RectTransform content { get; set; }
		public Scrollbar verticalScrollbar { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public Vector2 normalizedPosition {
			get { return normalized; }
			set {
				// a NaN position moves no content in Unity (its distance test is false), so nothing changes
				if (normalized == value || float.IsNaN(value.x) || float.IsNaN(value.y)) return;
				normalized = value;
				if (verticalScrollbar != null) verticalScrollbar.value = value.y;
				onValueChanged.Invoke(value);
			}
		}
		public float verticalNormalizedPosition { get { return normalized.y; } set { normalizedPosition = new Vector2(normalized.x, value); } }
		public float horizontalNormalizedPosition { get { return normalized.x; } set { normalizedPosition = new Vector2(value, normalized.y); } }
		internal override void Build() {
			content = (RectTransform)new GameObject("Content", new GameObject("Viewport", transform).transform).transform;
			verticalScrollbar = new GameObject("Scrollbar Vertical", transform).AddComponent<Scrollbar>();
			verticalScrollbar.value = 1;
			verticalScrollbar.onValueChanged.AddListener(y => verticalNormalizedPosition = y);
		}
	}

	public class InputField : Selectable {
		public class SubmitEvent : UnityEvent<string> { }
		public class OnChangeEvent : UnityEvent<string> { }
		string value = "";
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public Text textComponent { get; set; }
		public Graphic placeholder { get; set; }
		public int characterLimit { get; set; }
		/// <summary>
		/// Text set here keeps line breaks and tabs and gets no character validation. Unity's
		/// InputField strips them on a single-line field, its default, and applies its validation.
		/// </summary>
		public string text {
			get { return value; }
			set {
				string n = value ?? "";
				if (characterLimit > 0 && n.Length > characterLimit) n = n.Substring(0, characterLimit);
				if (n == this.value) return;
				this.value = n;
				if (textComponent != null) textComponent.text = n;
				onValueChanged.Invoke(n);
			}
		}
		internal override void Build() {
			placeholder = new GameObject("Placeholder", transform).AddComponent<Text>();
			textComponent = new GameObject("Text", transform).AddComponent<Text>();
		}
	}

	public class Dropdown : Selectable {
		public class DropdownEvent : UnityEvent<int> { }
		public class OptionData {
			public string text { get; set; }
			public Sprite image { get; set; }
			public OptionData() { }
			public OptionData(string text) { this.text = text; }
			public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
		}
		int v;
		public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
		public List<OptionData> options { get; set; } = new List<OptionData>();
		public Text captionText { get; set; }
		public int value {
			get { return v; }
			set {
				int n = Mathf.Clamp(value, 0, Math.Max(0, options.Count - 1));
				if (n == v) return;
				v = n;
				RefreshShownValue();
				onValueChanged.Invoke(v);
			}
		}
		public void RefreshShownValue() {
			if (captionText != null) captionText.text = v < options.Count ? options[v].text ?? "" : "";
		}
		public void ClearOptions() {
			options.Clear();
			v = 0;
			RefreshShownValue();
		}
		public void AddOptions(List<OptionData> list) {
			options.AddRange(list);
			RefreshShownValue();
		}
		public void AddOptions(List<string> list) => AddOptions(list.Select(s => new OptionData(s)).ToList());
		internal override void Build() {
			captionText = new GameObject("Label", transform).AddComponent<Text>();
		}
	}
}
