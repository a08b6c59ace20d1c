// Stand-in for the GameAnalytics SDK, an analytics service that can't be had here: no server. Each
// event is printed and kept in Events, where a test can read it.
using System;
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus { Fail }

	public static class GameAnalytics
	{
		public static readonly List<string> Events = new List<string>();

		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
		{
			Events.Add(progressionStatus + " " + progression01);
			Console.WriteLine("analytics: " + Events[Events.Count - 1]);
		}
	}
}
