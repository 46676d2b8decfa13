// Stand-in for the GameAnalytics SDK: it keeps every event it is sent, with its values, and reports it.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAResourceFlowType { Source = 1, Sink = 2 }
	public enum GAProgressionStatus { Start = 1, Complete = 2, Fail = 3 }

	public static class GameAnalytics
	{
		public static readonly List<string> Events = new List<string>();

		/// <summary>
		/// The list empties on each Engine.Reset through ResetHooks; the real SDK keeps no such
		/// list and sends events out instead.
		/// </summary>
		static GameAnalytics() => Engine.ResetHooks += Events.Clear;

		static void Send(string e)
		{
			Events.Add(e);
			EventLog.Report("analytics: " + e);
		}

		public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId) =>
			Send($"resource {flowType} {currency} {amount} {itemType} {itemId}");

		public static void NewProgressionEvent(GAProgressionStatus status, string progression01) =>
			Send($"progression {status} {progression01}");

		public static void NewProgressionEvent(GAProgressionStatus status, string progression01, int score) =>
			Send($"progression {status} {progression01} {score}");

		public static void NewDesignEvent(string eventName) => Send("design " + eventName);
		public static void NewDesignEvent(string eventName, float value) => Send($"design {eventName} {value}");
	}
}
