using System;
using System.Collections.Generic;

/// <summary>
/// Game-wide event bus: listeners per event type, called in the order they were added.
/// </summary>
public static class EventAggregator
{
	private static Dictionary<ESlotEvent, List<Action<EventMessage>>> listeners = new Dictionary<ESlotEvent, List<Action<EventMessage>>>();

	public static void InitEventAggregator()
	{
		listeners.Clear();
	}

	public static void AddListener(ESlotEvent eventType, Action<EventMessage> listener)
	{
		List<Action<EventMessage>> list;
		if (!listeners.TryGetValue(eventType, out list))
		{
			list = new List<Action<EventMessage>>();
			listeners.Add(eventType, list);
		}
		list.Add(listener);
	}

	// A method group makes a new delegate each time; delegates of the same method and target are equal.
	public static void RemoveListener(ESlotEvent eventType, Action<EventMessage> listener)
	{
		List<Action<EventMessage>> list;
		if (listeners.TryGetValue(eventType, out list))
		{
			list.Remove(listener);
		}
	}

	/// <summary>
	/// Calls over a copy, so listeners may add or remove listeners while the event runs.
	/// </summary>
	public static void CallEvent(ESlotEvent eventType, EventMessage message = null)
	{
		List<Action<EventMessage>> list;
		if (!listeners.TryGetValue(eventType, out list))
		{
			return;
		}
		foreach (Action<EventMessage> listener in list.ToArray())
		{
			listener(message);
		}
	}
}
