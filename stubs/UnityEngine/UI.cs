// Stand-in for the engine's UI components, events and pointer interfaces: each keeps what the scripts
// set (text, colour, sprite, listeners) so the host can show it and press it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public abstract class UnityEventBase
	{
		public abstract void RemoveAllListeners();
	}

	public class UnityEvent : UnityEventBase
	{
		readonly List<Action> listeners = new List<Action>();
		public void AddListener(Action call) => listeners.Add(call);
		public override void RemoveAllListeners() => listeners.Clear();
		public void Invoke()
		{
			foreach (var l in listeners.ToArray()) l();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<Action<T0>> listeners = new List<Action<T0>>();
		public void AddListener(Action<T0> call) => listeners.Add(call);
		public override void RemoveAllListeners() => listeners.Clear();
		public void Invoke(T0 arg)
		{
			foreach (var l in listeners.ToArray()) l(arg);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.Audio
{
	/// <summary>The scripts only import this namespace.</summary>
	public class AudioMixer : Object { }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public TextAnchor alignment;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>What a tap on the button does; a button that is not interactable ignores it.</summary>
		public void Press()
		{
			if (interactable) onClick.Invoke();
		}
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public string text = "";
		public SubmitEvent onEndEdit = new SubmitEvent();
		public void Select() { }
		public void ActivateInputField() { }
		public void DeactivateInputField() { }

		/// <summary>The player types the text and submits it.</summary>
		public void Submit(string value)
		{
			text = value;
			onEndEdit.Invoke(value);
		}
	}
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}
