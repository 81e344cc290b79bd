// Stand-in for Unity's UI, not Unity itself: the Text, InputField, Button, Image and
// ContentSizeFitter members that the scripts in src/ call. Nothing is drawn: Host prints the screen.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class InputField : Behaviour
	{
		public string text = string.Empty;
		public Text textComponent;
	}

	public class ContentSizeFitter : Behaviour
	{
		public enum FitMode
		{
			Unconstrained,
			PreferredSize
		}

		public FitMode horizontalFit;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			internal List<Action> listeners = new List<Action>();

			public void AddListener(Action call)
			{
				listeners.Add(call);
			}

			internal void Invoke()
			{
				foreach (Action call in listeners.ToArray())
					call();
			}

			// For a copy made by Instantiate: a listener bound to an object that was copied is
			// bound to its copy.
			internal ButtonClickedEvent Copy(Dictionary<Object, Object> copies)
			{
				ButtonClickedEvent copy = new ButtonClickedEvent();
				foreach (Action call in listeners)
					copy.listeners.Add(call.Target is Object target && copies.TryGetValue(target, out Object mapped)
						? (Action)Delegate.CreateDelegate(typeof(Action), mapped, call.Method)
						: call);
				return copy;
			}
		}
	}
}
