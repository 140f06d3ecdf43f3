// Stand-in for UnityEngine.UI (and Canvas, EventSystems.PointerEventData): controls hold their
// values, nothing is drawn or laid out (see README.md).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Adding a Canvas sizes its RectTransform to the screen.
	public class Canvas : Behaviour { }
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }
}

namespace UnityEngine.UI
{
	public abstract class Graphic : Behaviour
	{
		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public abstract class Selectable : Behaviour
	{
		public bool interactable { get; set; } = true;

		public virtual void OnPointerExit(EventSystems.PointerEventData eventData) { }
	}

	public class Button : Selectable
	{
		// Listeners added at run time; a click (the host's or a test's) is onClick.Invoke().
		public class ButtonClickedEvent
		{
			readonly List<Action> m_calls = new List<Action>();

			public void AddListener(Action call) { m_calls.Add(call); }

			public void Invoke()
			{
				foreach (Action call in m_calls.ToArray()) call();
			}
		}

		[NonSerialized] ButtonClickedEvent m_onClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_onClick; } }
	}

	public class Slider : Selectable
	{
		float m_value;

		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;

		public float value
		{
			get { return m_value; }
			set { m_value = Mathf.Clamp(value, minValue, maxValue); }
		}
	}

	public class Dropdown : Selectable
	{
		public int value { get; set; }
	}
}
