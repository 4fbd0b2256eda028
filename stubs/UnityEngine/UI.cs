// Stand-in for Unity's uGUI and events (UnityEngine.UI, UnityEngine.Events): Text, Button.onClick, Toggle,
// UnityAction and UnityEvent. Not rebuilt: nothing is drawn, the host clicks a button through onClick.Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke()
		{
			foreach (var call in listeners.ToArray()) call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Button : MonoBehaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}
}
