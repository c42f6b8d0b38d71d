/*
 * On click, sends message_name with the integer values to target, and skips the call silently if
 * target has no matching method.
 */
using System;
using UnityEngine;

[Serializable]
public class ui_message : MonoBehaviour
{
		public GameObject target;
		public string message_name;
		public int values;
		
		public virtual void OnClick ()
		{
				target.SendMessage(message_name, values, SendMessageOptions.DontRequireReceiver);
		}
		
		public virtual void Main ()
		{
		}
}
