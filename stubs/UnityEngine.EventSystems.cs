// Plain stand-in for Unity's UnityEngine.EventSystems (not the engine): an EventTrigger holds
// entries whose callbacks the host invokes in place of a touch.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }
	public class EventSystem : MonoBehaviour { }
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class EventTrigger : MonoBehaviour
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> triggers = new List<Entry>();
	}
}
