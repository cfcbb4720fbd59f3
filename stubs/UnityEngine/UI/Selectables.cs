// Stand-in for the Unity engine: UI controls holding their values; Button, Toggle and Slider raise real UnityEvents.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }

		public bool interactable { get; set; } = true;
		public Graphic targetGraphic { get; set; }
		public Transition transition { get; set; } = Transition.ColorTint;
		/// <summary>
		/// Unity's Select makes this the EventSystem's selected object; here it does nothing.
		/// </summary>
		public virtual void Select() { }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on = true;
		ToggleGroup grp;

		public bool isOn
		{
			get => on;
			// in a group that does not allow all off, the last toggle on stays on
			set => SetOn(value || (grp != null && !grp.allowSwitchOff && !grp.AnyOtherOn(this)));
		}

		internal void SetOn(bool value)
		{
			if (on == value) return;
			on = value;
			if (on) grp?.NotifyToggleOn(this);
			onValueChanged.Invoke(on);
		}

		public ToggleGroup group
		{
			get => grp;
			set
			{
				grp?.toggles.Remove(this);
				grp = value;
				if (grp == null) return;
				grp.toggles.Add(this);
				if (on) grp.NotifyToggleOn(this);
			}
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		internal readonly List<Toggle> toggles = new List<Toggle>();
		public bool allowSwitchOff { get; set; }

		internal bool AnyOtherOn(Toggle t) => toggles.Exists(o => o != t && o.isOn);
		internal void NotifyToggleOn(Toggle t)
		{
			foreach (var o in toggles.ToArray()) if (o != t) o.SetOn(false);
		}
	}

	public class Slider : Selectable
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
		float min, max = 1f, v;

		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public Direction direction { get; set; }
		public float minValue { get => min; set { min = value; this.value = v; } }
		public float maxValue { get => max; set { max = value; this.value = v; } }
		public float value
		{
			get => v;
			set
			{
				float was = v;
				v = Mathf.Clamp(value, min, max);
				if (v != was) onValueChanged.Invoke(v);
			}
		}
	}

	public class Scrollbar : Selectable
	{
		float v;
		public float value { get => v; set => v = Mathf.Clamp01(value); }
	}

	public class InputField : Selectable
	{
		string t = "";
		public string text { get => t; set => t = value ?? ""; }
		public void ActivateInputField() { }
	}

	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public string text { get; set; }
			public Sprite image { get; set; }
			public OptionData() { }
			public OptionData(string text) { this.text = text; }
		}

		int v;
		Text caption;
		public List<OptionData> options { get; set; } = new List<OptionData>();

		public Text captionText
		{
			get
			{
				// Unity returns null when no caption is assigned; this stub creates a "Label"
				// child with a Text.
				if (caption == null)
				{
					var g = new GameObject("Label");
					g.transform.SetParent(transform, false);
					caption = g.AddComponent<Text>();
				}
				return caption;
			}
			set => caption = value;
		}

		public int value
		{
			get => v;
			// Unity's Dropdown raises onValueChanged when the value changes; this stub has no such
			// event.
			set
			{
				v = options.Count > 0 ? Mathf.Clamp(value, 0, options.Count - 1) : value;
				if (v >= 0 && v < options.Count) captionText.text = options[v].text;
			}
		}
	}

	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		float pos = 1f;
		public bool vertical { get; set; } = true;
		public float verticalNormalizedPosition { get => pos; set => pos = Mathf.Clamp01(value); }
		/// <summary>
		/// These handlers are empty, so a drag never scrolls, unlike Unity.
		/// </summary>
		public void OnBeginDrag(PointerEventData eventData) { }
		public void OnDrag(PointerEventData eventData) { }
		public void OnEndDrag(PointerEventData eventData) { }
	}
}
