// Stand-in for the analytics service (not the service itself): an event is logged and kept.
using System.Collections.Generic;
using UnityEngine;

public static class Metrics
{
	public static readonly List<string> events = new List<string>();

	public static void Event(string eventName)
	{
		Debug.Log("Metrics: " + eventName);
		events.Add(eventName);
	}
}
