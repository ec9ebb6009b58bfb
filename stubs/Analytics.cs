// Stand-in for the analytics service (Google Analytics events): the events are recorded in memory.
using System.Collections.Generic;

public static class Analytics
{
	/// <summary>
	/// Every event logged, in order.
	/// </summary>
	public static readonly List<(string Category, string Action, string Label, int Value)> Events = new List<(string Category, string Action, string Label, int Value)>();

	public static void LogEvent(string category, string action, string label, int value)
	{
		Events.Add((category, action, label, value));
	}
}
