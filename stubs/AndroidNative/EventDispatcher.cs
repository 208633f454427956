// Stand-in for the Android native plug-in's event dispatcher (UnionAssets.FLE): named events, listeners with or without data.
using System.Collections.Generic;

namespace UnionAssets.FLE
{
	public delegate void EventHandlerFunction();
	public delegate void DataEventHandlerFunction(CEvent e);

	public class CEvent
	{
		public readonly string name;
		public readonly object data;

		public CEvent(string name, object data)
		{
			this.name = name;
			this.data = data;
		}
	}

	public class EventDispatcherBase
	{
		// Both kinds of listener share one list per name, so they run in the order they were added.
		private Dictionary<string, List<System.Delegate>> m_listeners = new Dictionary<string, List<System.Delegate>>();

		public void addEventListener(string eventName, EventHandlerFunction handler)
		{
			Add(eventName, handler);
		}

		public void addEventListener(string eventName, DataEventHandlerFunction handler)
		{
			Add(eventName, handler);
		}

		public void removeEventListener(string eventName, EventHandlerFunction handler)
		{
			Remove(eventName, handler);
		}

		public void removeEventListener(string eventName, DataEventHandlerFunction handler)
		{
			Remove(eventName, handler);
		}

		public void dispatch(string eventName, object data = null)
		{
			List<System.Delegate> list;
			if (!m_listeners.TryGetValue(eventName, out list))
			{
				return;
			}
			// A copy: a handler may remove itself (or add others) while it runs.
			CEvent e = new CEvent(eventName, data);
			foreach (System.Delegate handler in list.ToArray())
			{
				EventHandlerFunction plain = handler as EventHandlerFunction;
				if (plain != null)
				{
					plain();
				}
				else
				{
					((DataEventHandlerFunction)handler)(e);
				}
			}
		}

		private void Add(string eventName, System.Delegate handler)
		{
			if (handler == null)
			{
				return;
			}
			List<System.Delegate> list;
			if (!m_listeners.TryGetValue(eventName, out list))
			{
				list = new List<System.Delegate>();
				m_listeners.Add(eventName, list);
			}
			list.Add(handler);
		}

		private void Remove(string eventName, System.Delegate handler)
		{
			List<System.Delegate> list;
			if (handler != null && m_listeners.TryGetValue(eventName, out list))
			{
				list.Remove(handler);
			}
		}
	}
}
