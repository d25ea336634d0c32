// Stand-in for Unity UI's selectables (UnityEngine.UI): Selectable with Navigation and ColorBlock, Button, Toggle,
// Slider, Scrollbar, InputField. Selection and navigation go through EventSystem; no pointer exists here.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct Navigation
	{
		[Flags]
		public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }

		public Mode mode;
		public Selectable selectOnUp;
		public Selectable selectOnDown;
		public Selectable selectOnLeft;
		public Selectable selectOnRight;

		public static Navigation defaultNavigation { get { return new Navigation { mode = Mode.Automatic }; } }
	}

	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor;
		public Color highlightedColor;
		public Color pressedColor;
		public Color disabledColor;
		public float colorMultiplier;
		public float fadeDuration;

		public static ColorBlock defaultColorBlock
		{
			get
			{
				return new ColorBlock
				{
					normalColor = new Color(1f, 1f, 1f, 1f),
					highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
					pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f),
					disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
					colorMultiplier = 1f,
					fadeDuration = 0.1f
				};
			}
		}
	}

	public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }

		protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }

		static readonly List<Selectable> all = new List<Selectable>();
		public static List<Selectable> allSelectables { get { return all; } }

		public Navigation navigation = Navigation.defaultNavigation;
		public Transition transition = Transition.ColorTint;
		public ColorBlock colors = ColorBlock.defaultColorBlock;
		public Graphic targetGraphic;
		bool interactableValue = true;
		bool isPointerInside, isPointerDown, hasSelection;

		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

		public bool interactable
		{
			get { return interactableValue; }
			set
			{
				if (interactableValue == value) return;
				interactableValue = value;
				if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
					EventSystem.current.SetSelectedGameObject(null);
				DoStateTransition(currentSelectionState, false);
			}
		}

		protected SelectionState currentSelectionState
		{
			get
			{
				if (!IsInteractable()) return SelectionState.Disabled;
				if (isPointerDown) return SelectionState.Pressed;
				if (hasSelection || isPointerInside) return SelectionState.Highlighted;
				return SelectionState.Normal;
			}
		}

		public virtual bool IsInteractable() { return interactableValue; }

		protected override void Awake()
		{
			if (targetGraphic == null) targetGraphic = GetComponent<Graphic>();
		}

		protected override void OnEnable()
		{
			all.Add(this);
			if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject) hasSelection = true;
			DoStateTransition(currentSelectionState, true);
		}

		protected override void OnDisable()
		{
			all.Remove(this);
			isPointerInside = isPointerDown = hasSelection = false;
			DoStateTransition(currentSelectionState, true);
		}

		// Tints the target graphic with the state's color.
		protected virtual void DoStateTransition(SelectionState state, bool instant)
		{
			if (transition != Transition.ColorTint || targetGraphic == null) return;
			Color tint = state == SelectionState.Disabled ? colors.disabledColor : state == SelectionState.Pressed ? colors.pressedColor
				: state == SelectionState.Highlighted ? colors.highlightedColor : colors.normalColor;
			targetGraphic.CrossFadeColor(tint * colors.colorMultiplier, instant ? 0f : colors.fadeDuration, true, true);
		}

		void Evaluate() { if (IsActive()) DoStateTransition(currentSelectionState, false); }

		public virtual void Select()
		{
			EventSystem es = EventSystem.current;
			if (es == null || es.alreadySelecting) return;
			es.SetSelectedGameObject(gameObject);
		}

		public virtual void OnSelect(BaseEventData eventData) { hasSelection = true; Evaluate(); }
		public virtual void OnDeselect(BaseEventData eventData) { hasSelection = false; Evaluate(); }
		public virtual void OnPointerEnter(PointerEventData eventData) { isPointerInside = true; Evaluate(); }
		public virtual void OnPointerExit(PointerEventData eventData) { isPointerInside = false; Evaluate(); }

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (IsInteractable() && navigation.mode != Navigation.Mode.None && EventSystem.current != null)
				EventSystem.current.SetSelectedGameObject(gameObject, eventData);
			isPointerDown = true;
			Evaluate();
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			isPointerDown = false;
			Evaluate();
		}

		public virtual void OnMove(AxisEventData eventData)
		{
			Selectable next = null;
			switch (eventData.moveDir)
			{
				case MoveDirection.Right: next = FindSelectableOnRight(); break;
				case MoveDirection.Up: next = FindSelectableOnUp(); break;
				case MoveDirection.Left: next = FindSelectableOnLeft(); break;
				case MoveDirection.Down: next = FindSelectableOnDown(); break;
			}
			if (next != null && next.IsActive()) eventData.selectedObject = next.gameObject;
		}

		public virtual Selectable FindSelectableOnLeft() { return Find(navigation.selectOnLeft, Navigation.Mode.Horizontal, Vector3.left); }
		public virtual Selectable FindSelectableOnRight() { return Find(navigation.selectOnRight, Navigation.Mode.Horizontal, Vector3.right); }
		public virtual Selectable FindSelectableOnUp() { return Find(navigation.selectOnUp, Navigation.Mode.Vertical, Vector3.up); }
		public virtual Selectable FindSelectableOnDown() { return Find(navigation.selectOnDown, Navigation.Mode.Vertical, Vector3.down); }

		Selectable Find(Selectable explicitTarget, Navigation.Mode axis, Vector3 dir)
		{
			if (navigation.mode == Navigation.Mode.Explicit) return explicitTarget;
			return (navigation.mode & axis) != 0 ? FindSelectable(transform.rotation * dir) : null;
		}

		// The nearest other navigable selectable lying towards dir (world space), favouring those straight ahead.
		public Selectable FindSelectable(Vector3 dir)
		{
			dir = dir.normalized;
			Vector3 from = transform.position;
			float best = 0f;
			Selectable res = null;
			foreach (Selectable s in all)
			{
				if (s == this || !s.IsInteractable() || !s.IsActive() || s.navigation.mode == Navigation.Mode.None) continue;
				Vector3 d = s.transform.position - from;
				float dot = Vector3.Dot(dir, d);
				if (dot <= 0f) continue;
				float score = dot / d.sqrMagnitude;
				if (score > best) { best = score; res = s; }
			}
			return res;
		}
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		void Press()
		{
			if (IsActive() && IsInteractable()) onClick.Invoke();
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left) Press();
		}

		public virtual void OnSubmit(BaseEventData eventData) { Press(); }
	}

	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(on);
			}
		}

		void Flip()
		{
			if (IsActive() && IsInteractable()) isOn = !isOn;
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left) Flip();
		}

		public virtual void OnSubmit(BaseEventData eventData) { Flip(); }
	}

	// Horizontal slider: Left/Right moves step the value, Up/Down navigate.
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		public SliderEvent onValueChanged = new SliderEvent();
		float min, max = 1f, current;
		bool whole;

		public float minValue { get { return min; } set { min = value; Set(current); } }
		public float maxValue { get { return max; } set { max = value; Set(current); } }
		public bool wholeNumbers { get { return whole; } set { whole = value; Set(current); } }
		public virtual float value { get { return whole ? Mathf.Round(current) : current; } set { Set(value); } }

		public float normalizedValue
		{
			get { return Mathf.Approximately(min, max) ? 0f : Mathf.InverseLerp(min, max, value); }
			set { this.value = Mathf.Lerp(min, max, value); }
		}

		protected virtual void Set(float input)
		{
			float v = Mathf.Clamp(input, Math.Min(min, max), Math.Max(min, max));
			if (whole) v = Mathf.Round(v);
			if (current == v) return;
			current = v;
			onValueChanged.Invoke(v);
		}

		public override void OnMove(AxisEventData eventData)
		{
			if (!IsActive() || !IsInteractable() || (eventData.moveDir != MoveDirection.Left && eventData.moveDir != MoveDirection.Right))
			{
				base.OnMove(eventData);
				return;
			}
			float step = whole ? 1f : (max - min) * 0.1f;
			Set(value + (eventData.moveDir == MoveDirection.Right ? step : -step));
		}
	}

	public class Scrollbar : Selectable
	{
		[Serializable]
		public class ScrollEvent : UnityEvent<float> { }

		public ScrollEvent onValueChanged = new ScrollEvent();
		float current;
		float sizeValue = 0.2f;

		public float value
		{
			get { return current; }
			set
			{
				float v = Mathf.Clamp01(value);
				if (current == v) return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}

		public float size { get { return sizeValue; } set { sizeValue = Mathf.Clamp01(value); } }
	}

	// Text entry: the host sets text; focus is only a flag here.
	public class InputField : Selectable, ISubmitHandler
	{
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public SubmitEvent onEndEdit = new SubmitEvent();
		public int characterLimit;
		string content = "";
		bool focused;

		public bool isFocused { get { return focused; } }

		public string text
		{
			get { return content; }
			set
			{
				string v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (content == v) return;
				content = v;
				onValueChanged.Invoke(v);
			}
		}

		public void ActivateInputField() { focused = true; }

		public void DeactivateInputField()
		{
			if (!focused) return;
			focused = false;
			onEndEdit.Invoke(content);
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			if (focused) DeactivateInputField(); else if (IsActive() && IsInteractable()) ActivateInputField();
		}

		public override void OnDeselect(BaseEventData eventData)
		{
			DeactivateInputField();
			base.OnDeselect(eventData);
		}
	}
}
