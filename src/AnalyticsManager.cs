/*
 * Static wrappers that forward game events to GameAnalytics. Resource events track the "Undo"
 * currency: each undo use sinks 1, a watched reward video adds 2, and a purchase adds the pack's
 * size. Progression events report level start, completion and failure by level name, and design
 * events pass an event ID with an optional value.
 */
using GameAnalyticsSDK;

public static class AnalyticsManager
{
	//resource events
	public static void sendBackShot(){
		GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Undo", 1, "UseUndo", "BackShot");
	}
	public static void sendBackTime(){
		GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Undo", 1, "UseUndo", "BackTime");
	}
	public static void sendRewardVideo(){
		GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Undo", 2, "Reward", "VideoAd");
	}
	public static void sendPurchasePack(int packQuantity){
		// For a 5-undo pack, this adds 5 with item type "Pack5".
		GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Undo", packQuantity, "Purchase", "Pack"+packQuantity);
	}

	//progress events
	public static void sendStartLevel(string levelName, int attempt){
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, levelName, attempt);
	}
	public static void sendCompleteLevel(string levelName, int attempt){
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, levelName, attempt);
	}
	public static void sendFailLevel(string levelName){
		// Unlike start and complete, no attempt number is sent.
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, levelName);
	}
	
	//design events
	public static void sendDesignEvent(string designEvent){
		GameAnalytics.NewDesignEvent(designEvent);
	}
    public static void sendDesignEvent(string designEvent, float value)
    {
        GameAnalytics.NewDesignEvent(designEvent, value);
    }
}
