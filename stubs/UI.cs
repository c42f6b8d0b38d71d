// Stand-in for Unity's uGUI (UnityEngine.UI.Image, Text, Button): fields kept, and a button's
// onClick that the host invokes when the player presses it. No picture is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public float fillAmount = 1;
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent
		{
			List<Action> calls = new List<Action>();
			public void AddListener(Action call) { calls.Add(call); }
			public void Invoke() { foreach (Action call in calls.ToArray()) call(); }
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
