// Stand-in for Unity's UI (UnityEngine.UI) and UnityEvent: texts, images, buttons and their
// onClick calls, set as in the editor, kept with the prefab and pointed at the clone by Instantiate.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	/// <summary>
	/// A call set in the editor: a method by name on a target, with an optional argument.
	/// </summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string method;
		public object argument;
	}
	
	[Serializable]
	public class UnityEvent
	{
		public List<PersistentCall> persistentCalls = new List<PersistentCall>();
		public void addPersistentCall(Object target, string method, object argument = null)
		{
			persistentCalls.Add(new PersistentCall { target = target, method = method, argument = argument });
		}
		
		public void Invoke()
		{
			foreach(PersistentCall call in persistentCalls)
			{
				MethodInfo info = call.target.GetType().GetMethod(call.method);
				info.Invoke(call.target, call.argument == null ? null : new[] { call.argument });
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}
	
	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}
	
	public class Button : Behaviour
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}
		
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
