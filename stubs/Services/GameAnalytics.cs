// Stand-in for the GameAnalytics SDK: it keeps every event it is sent, with its values.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAResourceFlowType { Source = 1, Sink = 2 }
	public enum GAProgressionStatus { Start = 1, Complete = 2, Fail = 3 }

	public static class GameAnalytics
	{
		public static readonly List<string> Events = new List<string>();

		static GameAnalytics() => Engine.ResetHooks += Events.Clear;

		public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId) =>
			Events.Add($"resource {flowType} {currency} {amount} {itemType} {itemId}");

		public static void NewProgressionEvent(GAProgressionStatus status, string progression01) =>
			Events.Add($"progression {status} {progression01}");

		public static void NewProgressionEvent(GAProgressionStatus status, string progression01, int score) =>
			Events.Add($"progression {status} {progression01} {score}");

		public static void NewDesignEvent(string eventName) => Events.Add("design " + eventName);
		public static void NewDesignEvent(string eventName, float value) => Events.Add($"design {eventName} {value}");
	}
}
