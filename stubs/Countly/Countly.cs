// Stands in for the Countly analytics SDK: posting an event prints its key.
using System;
using System.Collections.Generic;

public class CountlyEvent
{
	public string Key;
	public int Count;
	public Dictionary<string, string> Segmentation;
}

public class Countly
{
	public static readonly Countly Instance = new Countly();

	public void PostEvent(CountlyEvent evt)
	{
		Console.WriteLine("[analytics] " + evt.Key);
	}
}
