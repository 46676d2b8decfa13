// Stand-ins for the ad networks (Unity Ads, Chartboost, AdColony, AdMob through the Android plug-in).
// No network has an ad to show: they initialise, report what they are asked for to EventLog and
// answer "nothing ready". Only a test's own call (VideoResultForTest) makes a video ready.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		/// <summary>Set only by a test: a video is ready and ends with this result.</summary>
		internal static ShowResult? VideoResultForTest;

		static Advertisement() => Engine.ResetHooks += () => { VideoResultForTest = null; isInitialized = false; };

		public static bool isSupported => true;
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode)
		{
			isInitialized = true;
			EventLog.Report("unity ads: initialize");
		}

		public static bool IsReady() => isInitialized && VideoResultForTest != null;
		/// <summary>
		/// The placement is ignored, so either every placement is ready or none is, whereas Unity
		/// Ads checks each placement.
		/// </summary>
		public static bool IsReady(string placementId) => IsReady();

		/// <summary>
		/// The result callback runs synchronously inside Show, with Failed when no test result is
		/// set. Unity Ads calls it only after the ad closes.
		/// </summary>
		public static void Show(string placementId, ShowOptions options)
		{
			EventLog.Report("unity ads: show " + placementId);
			var result = VideoResultForTest ?? ShowResult.Failed;
			options?.resultCallback?.Invoke(result);
		}
	}
}

namespace ChartboostSDK
{
	public enum CBLocation { Default }
	public enum CBImpressionError { InternetUnavailable, NoAdFound, InvalidLocation }
	public enum CBClickError { }

	public static class Chartboost
	{
		public static event Action<bool> didInitialize;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadMoreApps, didFailToLoadRewardedVideo, didFailToLoadInPlay;
		public static event Action<CBLocation> didDismissInterstitial, didCloseInterstitial, didClickInterstitial, didCacheInterstitial, didDisplayInterstitial,
			didDismissMoreApps, didCloseMoreApps, didClickMoreApps, didCacheMoreApps, didDisplayMoreApps,
			didDismissRewardedVideo, didCloseRewardedVideo, didClickRewardedVideo, didCacheRewardedVideo, didDisplayRewardedVideo,
			didCacheInPlay, willDisplayVideo;
		public static event Func<CBLocation, bool> shouldDisplayInterstitial, shouldDisplayMoreApps, shouldDisplayRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation, CBClickError> didFailToRecordClick;
		public static event Action didPauseClickForConfirmation;

		public static bool isInitialized() => true;
		public static void setAutoCacheAds(bool autoCacheAds) { }
		public static bool hasInterstitial(CBLocation location) => false;
		public static bool hasRewardedVideo(CBLocation location) => false;

		public static void cacheInterstitial(CBLocation location)
		{
			EventLog.Report("chartboost: cache interstitial");
			didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
		}

		/// <summary>
		/// Shows nothing and raises no event, whereas the Chartboost SDK reports the display or a
		/// failure through these events.
		/// </summary>
		public static void showInterstitial(CBLocation location) => EventLog.Report("chartboost: show interstitial");

		public static void cacheRewardedVideo(CBLocation location)
		{
			EventLog.Report("chartboost: cache rewarded video");
			didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound);
		}

		public static void showRewardedVideo(CBLocation location) => EventLog.Report("chartboost: show rewarded video");
	}
}

namespace ADCAdNetwork
{
	/// <summary>The scripts only import this namespace.</summary>
	public static class ADCNamespace { }
}

public static class AdColony
{
	public delegate void VideoStartedDelegate();
	public delegate void VideoFinishedDelegate(bool adWasShown);
	public delegate void V4VCResultDelegate(bool success, string name, int amount);
	public delegate void AdAvailabilityChangeDelegate(bool available, string zoneId);

	public static VideoStartedDelegate OnVideoStarted;
	public static VideoFinishedDelegate OnVideoFinished;
	public static V4VCResultDelegate OnV4VCResult;
	public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;

	static AdColony() => Engine.ResetHooks += () => { OnVideoStarted = null; OnVideoFinished = null; OnV4VCResult = null; OnAdAvailabilityChange = null; };

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		EventLog.Report("adcolony: configure " + string.Join(",", zoneIds));
		foreach (var zone in zoneIds) OnAdAvailabilityChange?.Invoke(false, zone);
	}

	public static bool IsVideoAvailable(string zoneId) => false;
	public static bool IsV4VCAvailable(string zoneId) => false;
	/// <summary>
	/// OnVideoFinished(false) runs synchronously inside these calls, before the caller's next line.
	/// </summary>
	public static void ShowVideoAd(string zoneId) => OnVideoFinished?.Invoke(false);
	public static void ShowV4VC(bool popup, string zoneId) => OnVideoFinished?.Invoke(false);
	public static void OfferV4VC(bool popup, string zoneId) => OnVideoFinished?.Invoke(false);
}

public enum GADBannerSize { SMART_BANNER }

public class GoogleMobileAdBanner
{
	static int nextId;
	public int id { get; } = ++nextId;
	/// <summary>No ad network answers, so a banner never loads.</summary>
	public bool IsLoaded => false;
	public void Show() => EventLog.Report("admob: show banner " + id);
	public void Hide() => EventLog.Report("admob: hide banner " + id);
}

public static class GoogleMobileAd
{
	public static bool IsInited { get; private set; }

	static GoogleMobileAd() => Engine.ResetHooks += () => IsInited = false;

	public static void Init() => IsInited = true;
	public static void AddTestDevice(string deviceId) { }

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		var banner = new GoogleMobileAdBanner();
		EventLog.Report("admob: create banner " + banner.id);
		return banner;
	}

	public static void DestroyBanner(int id) => EventLog.Report("admob: destroy banner " + id);
}
