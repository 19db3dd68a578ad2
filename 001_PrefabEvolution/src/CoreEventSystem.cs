using System;
using System.Collections.Generic;

/// <summary>
/// Global events by type name. Listeners take the event object or nothing; they are called in the
/// order they were added, and a listener added or removed during a dispatch takes effect with the
/// next one.
/// </summary>
public static class CoreEventSystem
{
	static Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

	public static void AddEventListener(string type, Action<CoreEvent> listener)
	{
		Add(type, listener);
	}

	public static void AddEventListener(string type, Action listener)
	{
		Add(type, listener);
	}

	static void Add(string type, Delegate listener)
	{
		List<Delegate> list;
		if (!listeners.TryGetValue(type, out list))
		{
			list = new List<Delegate>();
			listeners[type] = list;
		}
		list.Add(listener);
	}

	/// <summary>
	/// Removes the listener once, or every time it was added when removeAll is set.
	/// </summary>
	public static void RemoveEventListener(string type, Action<CoreEvent> listener, bool removeAll = false)
	{
		Remove(type, listener, removeAll);
	}

	public static void RemoveEventListener(string type, Action listener, bool removeAll = false)
	{
		Remove(type, listener, removeAll);
	}

	static void Remove(string type, Delegate listener, bool removeAll)
	{
		List<Delegate> list;
		if (listeners.TryGetValue(type, out list))
		{
			if (removeAll)
			{
				list.RemoveAll(l => l.Equals(listener));
			}
			else
			{
				list.Remove(listener);
			}
		}
	}

	public static void DispatchEvent(string type)
	{
		DispatchEvent(new CoreEvent(type, null));
	}

	public static void DispatchEvent(CoreEvent coreEvent)
	{
		List<Delegate> list;
		if (!listeners.TryGetValue(coreEvent.type, out list))
		{
			return;
		}
		foreach (Delegate listener in list.ToArray())
		{
			if (listener is Action<CoreEvent>)
			{
				((Action<CoreEvent>)listener)(coreEvent);
			}
			else
			{
				((Action)listener)();
			}
		}
	}
}
