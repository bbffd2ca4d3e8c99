// Stand-in for the Google Analytics plugin (GA.API.Design): design events are recorded and logged.
using System.Collections.Generic;
using UnityEngine;

public static class GA
{
	// Each event as "name" or "name=value".
	public static readonly List<string> events = new List<string>();

	public static class API
	{
		public static class Design
		{
			public static void NewEvent(string eventName, float? eventValue = null)
			{
				string e = eventValue == null ? eventName : eventName + "=" + eventValue;
				GA.events.Add(e);
				Debug.Log("GA event " + e);
			}
		}
	}
}
