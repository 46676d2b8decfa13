using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ADCAdNetwork;
using UnityEngine.Advertisements;

using ChartboostSDK;

/// <summary>
/// Persistent singleton that sets up several ad networks and picks one of them to show a rewarded
/// video.
/// </summary>
public class AdManager : MonoBehaviour {
	
	private const string unityAdsRewardedZoneId = "rewardedVideo";
	
	public static AdManager Instance;
	
	//age gate
	bool ageGate = false;
	bool activeAgeGate = false;
	
	//ads flags
	bool showMoreApps = true;
	bool chartboostAdsReady = false;
	
	//unity ads
	private string unityAdsGameId = "YOUR_UNITY_ADS_GAME_ID";
	bool unityAdsTestMode = false;
	bool unityAdsReady = false;
	
	//admob
	GoogleMobileAdBanner admobBanner = null;
	bool admobReady = false;
	
	//adcolony
	private string version = "1.1";
	bool adColonyReady = false;
    private string adColonyAppId = "YOUR_ADCOLONY_APP_ID";
	private Dictionary<string, ADCVideoZone> videoZones = new Dictionary<string, ADCVideoZone>();
	
	//internet connection
	bool userOnline = false;
	
	//chartboost
	bool autocache = true;      // Enable auto-caching
	bool showInterstitial = true;    // Interstitial can be displayed
	bool showRewardedVideo = true;

	//test flags
	bool testUnityAdsReady = true;
	bool testChartboostReady = true;
	bool testAdColonyReady = true;
	
	void Awake(){
		// A second instance, for example from reloading a scene that holds this object, destroys
		// itself so only the first one survives across scenes.
		if (Instance){
			Destroy(gameObject);
			return;
		}
		// Keeps the manager alive across scene loads, so ad state and SDK delegates are not lost.
		DontDestroyOnLoad(gameObject);
		Instance = this;
	}
	
	// Use this for initialization
	void Start () {
		
		// Unity Ads starts only when online here; the other networks start even when offline.
		checkInternetConnection ();
		
		if(userOnline)
		{
			StartCoroutine(initUnityAds());
		}

		StartCoroutine (initAdmob ());
		StartCoroutine (initChartboost ());
		StartCoroutine (initAdColony ());
		
	}
	
	//CHECK INTERNET CONNECTION
	private void checkInternetConnection()
	{
		// Only checks that a network route exists, not that the ad servers can be reached.
		userOnline = !(Application.internetReachability == NetworkReachability.NotReachable);
	}

	/// <summary>
	/// Rebuilds whatever is missing when called again: the banner, Unity Ads initialization and the
	/// Chartboost rewarded video cache. For ad-free players it removes the banner instead.
	/// </summary>
	public void checkAdSystems()
	{
		checkInternetConnection ();

		if(!LevelManager.Instance.isAdFree())
		{
			if( admobReady )
			{
				// A new banner is created when there is none or the current one has not loaded.
				if( admobBanner == null || !admobBanner.IsLoaded )
				{
					if(userOnline)
					{
						destroyAdmobBanner();
						admobBanner = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
					}
				}
			}
		}
		else
		{
			destroyAdmobBanner();
		}

		if(!Advertisement.isInitialized)
		{
			if(userOnline)
			{
				StartCoroutine (initUnityAds());
			}
		}

		//chartboost
		if (userOnline && Chartboost.isInitialized() && !Chartboost.hasRewardedVideo(CBLocation.Default))
		{
			Chartboost.cacheRewardedVideo(CBLocation.Default);
		}
	}

	/// <summary>
	/// Tries Unity Ads first, then Chartboost, then AdColony, and shows at most one rewarded video
	/// per call.
	/// </summary>
	public void mediateRewardAd()
	{
		checkInternetConnection ();
		
		if(!userOnline)
		{
			UIManager.Instance.showOfflineMsg();
			return;
		}

		bool isAvailable = false;

		if((Advertisement.IsReady(unityAdsRewardedZoneId)) && testUnityAdsReady)
		{
			isAvailable = true;
			// Music is paused before Show so it is silent while the video plays; the result
			// callback unpauses it.
			MusicController.Instance.pauseBgMusic();
			ShowOptions showOptions = new ShowOptions();
			showOptions.resultCallback = handleUnityAdsShowResult;
			Advertisement.Show(unityAdsRewardedZoneId, showOptions);
			
		}else{
			
			if (Chartboost.isInitialized() && testChartboostReady)
			{
				if(Chartboost.hasRewardedVideo(CBLocation.Default))
				{
					isAvailable = true;
					MusicController.Instance.pauseBgMusic();
					Chartboost.showRewardedVideo(CBLocation.Default);
				}else{
					// When Chartboost has no video, this only starts caching. isAvailable stays
					// false, so AdColony is tried next.
					Chartboost.cacheRewardedVideo(CBLocation.Default);
				}
			}
		}
		
		// adColonyReady reflects the most recent availability change for any zone, not only the
		// rewarded zone.
		if(!isAvailable && adColonyReady && testAdColonyReady)
		{
			ADCVideoZone zoneAndType = GetVideoZoneObjectByKey("Rewarded");
			if(zoneAndType != null)
			{
				string zoneId = zoneAndType.zoneId;

				// The rewarded key is registered as V4VC, so in practice only the second branch
				// matches it.
				if (zoneAndType.zoneType == ADCVideoZoneType.Interstitial && AdColony.IsVideoAvailable(zoneId))
				{
					isAvailable = true;
					AdColony.ShowVideoAd(zoneId);
				}
				else if (zoneAndType.zoneType == ADCVideoZoneType.V4VC && AdColony.IsV4VCAvailable(zoneId))
				{
					isAvailable = true;
					AdColony.ShowV4VC(false, zoneId);
				}
			}
		}

		//not available
		if(!isAvailable)
		{
			UIManager.Instance.showNoVideoMsg();
		}
	}
	
	
	/// <summary>
	/// Polls up to 10 times at 0.5 s intervals, about 5 seconds in all, then gives up. Ad-free
	/// players never initialize AdMob.
	/// </summary>
	IEnumerator initAdmob()
	{
		if (LevelManager.Instance.isAdFree()) {
			yield break;
		}

		GoogleMobileAd.Init();
		GoogleMobileAd.AddTestDevice("TEST_DEVICE_ID_1");
		GoogleMobileAd.AddTestDevice("TEST_DEVICE_ID_2");
		GoogleMobileAd.AddTestDevice("TEST_DEVICE_ID_3");
		int loop = 1;
		while(loop <= 10 && !GoogleMobileAd.IsInited)
		{
			yield return new WaitForSeconds(0.5f);
			loop++;
		}
		admobReady = GoogleMobileAd.IsInited;
		if(admobReady)
		{
			admobBanner = GoogleMobileAd.CreateAdBanner (TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
		}
	}

	public void showAdmobBanner()
	{
		if (LevelManager.Instance.isAdFree()) {
			return;
		}

		// Show is skipped until the banner has loaded; the call does not wait or retry.
		if (admobReady && admobBanner != null && admobBanner.IsLoaded) {
			admobBanner.Show ();
		}
	}

	public void hideAdmobBanner()
	{
		if (admobReady && admobBanner != null && admobBanner.IsLoaded) {
			admobBanner.Hide ();
		}
	}

	public void destroyAdmobBanner()
	{
		// Clearing the reference lets checkAdSystems create a new banner later.
		if(admobBanner != null && admobReady)
		{
			GoogleMobileAd.DestroyBanner(admobBanner.id);
			admobBanner = null;
		}
	}

	/// <summary>
	/// Runs as a coroutine only to match the other init calls; configuration is done before the
	/// first yield.
	/// </summary>
	IEnumerator initAdColony () 
	{
		ConfigureADCPlugin ();
		yield return null;
	}
	
	// Configures ADCPlugin
	public void ConfigureADCPlugin()
	{
		// Zones must be added before Configure, because Configure receives the zone IDs read from
		// the dictionary.
		ConfigureZones();		// Adds zone keys to ADCAdManager's zones dictionary
		
		// Adds the delegates available in AdColony, these are used for watching to see if a video has been viewed and offer a reward for V4VC videos
		SetupAdcolonyDelegates();
		AdColony.Configure(
			version,                 // Version of your app 
			adColonyAppId,					// ADC App Id 
			GetVideoZoneIdsAsStringArray()                 // Array of zoneIds from the ADCAdManager object
			);
		
	}
	
	// Adds zones and their type to an ADCAdManager component
	private void ConfigureZones()
	{
		// AddZoneToManager("Zone Key", "Zone Id", Zone Type (can be Interstitial or V4VC)
		AddZoneToManager("Interstitial", "YOUR_ADCOLONY_INTERSTITIAL_ZONE_ID", ADCVideoZoneType.Interstitial);
		AddZoneToManager("Rewarded", "YOUR_ADCOLONY_REWARDED_ZONE_ID", ADCVideoZoneType.V4VC);
	}
	
	// setups listeners for recieving ads status from the SDK
	private void SetupAdcolonyDelegates()
	{
		AdColony.OnVideoStarted += onVideoStarted;               // V4VC and Interstitial - called when user attepts to play a video ad
		AdColony.OnVideoFinished += onVideoFinished;             // V4VC and Interstitial - called when user finishes watching or attempts to watch an interstitial ad
		AdColony.OnV4VCResult += onV4VCResult;                   // V4VC - called when user has finished watching a V4VC video 
		AdColony.OnAdAvailabilityChange += onAdAvailabilityChange;
	}
	
	// V4VC and Interstitial - called when user attepts to play a video ad
	private void onVideoStarted()
	{
		MusicController.Instance.pauseBgMusic();
	}
	
	// V4VC and Interstitial - called when user finishes watching or attempts to watch an interstitial ad
	// in adWasShown, if it is false, the user attempted to play an ad but an ad was not avilable
	// if it is true, the user finished watching an ad.
	private void onVideoFinished(bool adWasShown)
	{
		MusicController.Instance.unPauseBgMusic();

		if(!adWasShown)
		{
			UIManager.Instance.showNoVideoMsg();
		}
	}
	
	// V4VC - called when user has finished watching a V4VC video
	// success - was the video successfully played and the user rewarded
	// name & amount - the currency name and amount awarded for this video - this amount has already been awarded by the AdColony api
	private void onV4VCResult(bool success, string name, int amount)
	{
		if(success){
			UIManager.Instance.watchedRewardedVideo();
		}else{
			UIManager.Instance.showNoVideoMsg();
		}
		MusicController.Instance.unPauseBgMusic();
	}
	
	// notification when zone is updated. If avail is false then no video is available for that zone. Will also be called before first AdColony.Configure
	// and then after every query for new ads.
	private void onAdAvailabilityChange(bool avail, string zoneId)
	{
		// A single flag shared by all zones, so the last zone to report decides readiness.
		adColonyReady = avail;
	}
	
	// Removes all zones from internal zones dictionary. This method should probably only be used before you re-add zones from a zone dictionary or
	// if you other code to handle what zones an ADCAdManager object should hold
	public void ResetADCAdManagerZones()
	{
		this.GetVideoZonesDictionary().Clear();
	}
	
	// Adds a zone to an ADCAdManager object's zones dictionary. Zone keys are stored as lowercase characters, using uppercase in this method's
	// zoneKey argument will still work since it is lowercased before trying to be added. The zone keys do not need to match zone names you've 
	// set up in the control panel, but they can.
	public void AddZoneToManager(string zoneKey, string zoneId, ADCVideoZoneType videoZoneType)
	{
		// Keys are stored in lowercase so lookups ignore case. Adding a key that already exists
		// does nothing and keeps the old zone.
		zoneKey = zoneKey.ToLower();
		
		if(ContainsZoneKey(zoneKey)){
		}else{
			GetVideoZonesDictionary().Add(zoneKey, new ADCVideoZone(zoneId, videoZoneType));
		}
	}
	
	// Gets the ADCVideoZone object based on its zone key
	public ADCVideoZone GetVideoZoneObjectByKey (string key)
	{
		// lowercases for safety
		key = key.ToLower ();
		
		if (ContainsZoneKey (key)) {
			// Returns null for an unknown key, and callers must check for it.
			return GetVideoZonesDictionary () [key];
		}
		
		return null;
	}
	
	// Gets the zoneId of an ADCVideoZone object based on its key
	public string GetZoneIdByKey (string key)
	{
		// lowercases for safety
		key = key.ToLower ();
		
		if (ContainsZoneKey (key)) {
			return GetVideoZonesDictionary () [key].zoneId;
		}

		// An unknown key returns an empty string rather than null.
		return string.Empty;
	}
	
	// Determines if an ADCVideoZone object exists in the ADCAdManager's zones dictionnary based on a string key. This key is the video zone object's key, and
	// not the zone id from AdColony. The key can be the same, but does not need to be.
	public bool ContainsZoneKey (string key)
	{
		// lowercases for safety
		key = key.ToLower ();
		
		// check if dictionary contains the zone
		if (GetVideoZonesDictionary ().ContainsKey (key)) {
			return true;
		}

		return false;
	}
	
	// Removes a video zone from the ADCManager by the zones key
	public void RemoveZoneFromManager (string zoneKey)
	{
		zoneKey = zoneKey.ToLower ();
		
		GetVideoZonesDictionary ().Remove (zoneKey);
	}
	
	// Returns an array containing zoneIds for each ADCVideoZone object stored in the ADCManager
	public string[] GetVideoZoneIdsAsStringArray()
	{
		Dictionary<string, ADCVideoZone> zonesDictionary = GetVideoZonesDictionary();

		// The array follows dictionary enumeration order, which is not guaranteed to match
		// insertion order.
		string[] zoneStringArray = new string[GetVideoZonesDictionary().Count];
		
		int localCounter = 0;
		foreach(KeyValuePair<string, ADCVideoZone> zone in zonesDictionary)
		{
			zoneStringArray[localCounter] = zone.Value.zoneId;
			localCounter++;
		}
		return zoneStringArray;
	}
	
	// Returns the videoZones dictionary
	public Dictionary<string, ADCVideoZone> GetVideoZonesDictionary()
	{
		return videoZones;
	}
	
	// Plays a video by the zone key. V4VC videos can be offered before playing
	// and can show a popup after playing
	public void ShowVideoAdByZoneKey(string zoneIdKey, bool offerV4VCBeforePlay = false, bool showPopUpAfter = false)
	{
		ADCVideoZone zoneAndType = GetVideoZoneObjectByKey(zoneIdKey);
		string zoneId = GetZoneIdByKey(zoneIdKey);
		// An unknown key makes zoneAndType null, and this line then throws.
		if (zoneAndType.zoneType == ADCVideoZoneType.Interstitial && AdColony.IsVideoAvailable(zoneId))
		{
			AdColony.ShowVideoAd(zoneId);
		}
		else if (zoneAndType.zoneType == ADCVideoZoneType.V4VC && AdColony.IsV4VCAvailable(zoneId))
		{
			if(offerV4VCBeforePlay)
			{
				AdColony.OfferV4VC(showPopUpAfter, zoneId);
			}
			else
			{
				AdColony.ShowV4VC(showPopUpAfter, zoneId);
			}
		}
	}

	/// <summary>
	/// Waits up to about 5 seconds, 10 polls at 0.5 s, for initialization and for any placement to
	/// be ready.
	/// </summary>
	IEnumerator initUnityAds()
	{
		if(Advertisement.isSupported)
        {
            Advertisement.Initialize(unityAdsGameId, unityAdsTestMode);
		}           
		
		int loop = 1;
		// If the platform is not supported, Initialize is skipped and the loop simply runs out.
		while(loop <= 10 && (!Advertisement.isInitialized || !Advertisement.IsReady()))
		{
			yield return new WaitForSeconds(0.5f);
			loop++;
		}

		unityAdsReady = (Advertisement.isInitialized && Advertisement.IsReady());
	}

	/// <summary>
	/// Callback for Unity Ads rewarded videos. Only a finished view grants the reward; a skip shows
	/// nothing.
	/// </summary>
	private void handleUnityAdsShowResult(ShowResult result)
	{
		MusicController.Instance.unPauseBgMusic();

		switch (result)
		{
		case ShowResult.Finished:
			UIManager.Instance.watchedRewardedVideo();
			return;
		case ShowResult.Skipped:
			return;
		case ShowResult.Failed:
			UIManager.Instance.showNoVideoMsg();
			return;
		}

	}
	
	//INIT CHARTBOOST
	IEnumerator initChartboost()
	{
		// Waits up to about 5 seconds for Chartboost to report itself initialized. Delegates are
		// attached only if it does, so no callbacks arrive otherwise.
		int loop = 1;
		while(loop <= 10 && !Chartboost.isInitialized())
		{
			yield return new WaitForSeconds(0.5f);
			loop++;
		}
		chartboostAdsReady = Chartboost.isInitialized();
		if(chartboostAdsReady){
			Chartboost.setAutoCacheAds (autocache);
			SetupChartboostDelegates();
		}
	}
	
	/// <summary>
	/// Shows a cached interstitial if one exists. Otherwise it only requests one, so the first call
	/// may show nothing.
	/// </summary>
	public void openChartboostInterstitialAd()
	{
		if (LevelManager.Instance.isAdFree()) {
			return;
		}

		if (!Chartboost.isInitialized()) {
			return;
		}

		if(Chartboost.hasInterstitial(CBLocation.Default))
		{
			Chartboost.showInterstitial(CBLocation.Default);
		}else{
			Chartboost.cacheInterstitial(CBLocation.Default);
		}
	}

	//CHARTBOOST
	private void SetupChartboostDelegates()
	{
		// Assign new delegates
		Chartboost.didInitialize += didInitialize;
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
		Chartboost.didDismissMoreApps += didDismissMoreApps;
		Chartboost.didCloseMoreApps += didCloseMoreApps;
		Chartboost.didClickMoreApps += didClickMoreApps;
		Chartboost.didCacheMoreApps += didCacheMoreApps;
		Chartboost.shouldDisplayMoreApps += shouldDisplayMoreApps;
		Chartboost.didDisplayMoreApps += didDisplayMoreApps;
		Chartboost.didFailToRecordClick += didFailToRecordClick;
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		Chartboost.didCacheInPlay += didCacheInPlay;
		Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;
		Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;
		Chartboost.willDisplayVideo += willDisplayVideo;
	}
	
	/// <summary>
	/// Empty logging hook; all the Chartboost callbacks below route their messages here.
	/// </summary>
	void AddLog(string text) {
	}
	
	// Called after the Chartboost session has been initialized.
	void didInitialize(bool status)
	{
		AddLog (string.Format ("didInitialize: {0}", status));
	}
	
	// Called after an interstitial has failed to load.
	// Error types:
	// - CBImpressionError.InvalidLocation
	// - CBImpressionError.NoAdFound
	// - CBImpressionError.InternetUnavailable
	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
	{
		AddLog (string.Format ("didFailToLoadInterstitial: {0} at location {1}", error, location)); 
	}
	
	// Called after an interstitial has been dismissed. 
	void didDismissInterstitial(CBLocation location)
	{
		AddLog ("didDismissInterstitial: "+location);
	}
	
	// Called after an interstitial has been closed.
	void didCloseInterstitial(CBLocation location)
	{
		AddLog ("didCloseInterstitial: "+location);
	}
	
	// Called after an interstitial has been clicked.
	void didClickInterstitial(CBLocation location)
	{
		AddLog ("didClickInterstitial: "+location);
	}
	
	// Called after an interstitial has been loaded from the Chartboost API
	// servers and cached locally.
	void didCacheInterstitial(CBLocation location)
	{
		AddLog ("didCacheInterstitial: "+location);
	}
	
	// Called right before interstitial is displayed. You can conditionally 
	// return "false" if you there is another interstitial currently being displayed.
	// 
	// If you return "false", showInterstitial WILL NOT CONTINUE. You will have to
	// manually call showInterstitial again once shouldDisplayInterstitial returns
	// "true" to display the interstitial.
	bool shouldDisplayInterstitial(CBLocation location)
	{
		AddLog ("shouldDisplayInterstitial @"+location+" : "+showInterstitial);
		return showInterstitial;
	}
	
	// Called after an interstitial has been displayed on the screen.
	void didDisplayInterstitial(CBLocation location)
	{
		// Showing an interstitial resets the level manager's counter of consecutive fails.
		LevelManager.Instance.resetFollowFailsCounter();
		AddLog ("didDisplayInterstitial: "+location);
	}
	
	// Called after a more apps page has failed to load.
	// Error types:
	// - CBImpressionError.InvalidLocation
	// - CBImpressionError.NoAdFound
	// - CBImpressionError.InternetUnavailable
	void didFailToLoadMoreApps(CBLocation location, CBImpressionError error)
	{
		AddLog (string.Format ("didFailToLoadMoreApps: {0} at location: {1}", error, location));
	}

	// Called after the more apps page has been dismissed.
	void didDismissMoreApps(CBLocation location)
	{
		AddLog (string.Format ("didDismissMoreApps at location: {0}", location));
	}
	
	// Called after the more apps page has been closed.
	void didCloseMoreApps(CBLocation location)
	{
		AddLog (string.Format ("didCloseMoreApps at location: {0}", location));
	}
	
	// Called after the more apps page has been clicked.
	void didClickMoreApps(CBLocation location)
	{
		AddLog (string.Format ("didClickMoreApps at location: {0}", location));
	}
	
	// Called after the more apps have been loaded from the Chartboost API
	// servers and cached locally.
	void didCacheMoreApps(CBLocation location)
	{
		AddLog (string.Format ("didCacheMoreApps at location: {0}", location));
	}

	// Called right before the more apps page will be displayed. You can 
	// conditionally return "false" if a particular location doesn't work for you.
	bool shouldDisplayMoreApps(CBLocation location)
	{
		AddLog (string.Format ("shouldDisplayMoreApps at location: {0}: {1}", location, showMoreApps));
		
		return showMoreApps;
	}

	// Called after the more apps page has been displayed on the screen.
	void didDisplayMoreApps(CBLocation location)
	{
		AddLog ("didDisplayMoreApps: "+location);
	}

	// Called after a click is registered, but the user is not redirected to the app store, possibly due to network error. 
	void didFailToRecordClick(CBLocation location, CBClickError error)
	{
		AddLog (string.Format ("didFailToRecordClick: {0} at location: {1}", error, location)); 
	}
	
	// Called after a rewarded video has failed to load.
	// Error types:
	// - CBImpressionError.InvalidLocation
	// - CBImpressionError.NoAdFound
	// - CBImpressionError.InternetUnavailable
	void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
	{
		// Unpauses music in case a show was attempted before the load failed.
		MusicController.Instance.unPauseBgMusic();
		AddLog (string.Format ("didFailToLoadRewardedVideo: {0} at location {1}", error, location)); 
	}

	// Called after a rewarded video has been dismissed.
	void didDismissRewardedVideo(CBLocation location)
	{
		// A dismissed rewarded video counts as not watched and shows the no-video message.
		UIManager.Instance.showNoVideoMsg();
		MusicController.Instance.unPauseBgMusic();
		AddLog ("didDismissRewardedVideo: "+location);
	}

	// Called after a rewarded video has been closed.
	void didCloseRewardedVideo(CBLocation location)
	{
		MusicController.Instance.unPauseBgMusic();
		AddLog ("didCloseRewardedVideo: "+location);
	}
	
	// Called after a video is rewarded and the user left the app
	void didClickRewardedVideo(CBLocation location)
	{
		AddLog ("didClickRewardedVideo: "+location); 
	}
	
	// Called after a rewarded video has been loaded from the Chartboost API
	// servers and cached locally.
	void didCacheRewardedVideo(CBLocation location)
	{
		AddLog ("didCacheRewardedVideo: "+location);
	}
	
	// Called right before a rewarded video will be displayed. You can 
	// return "false" here if you have another rewarded video currently being displayed.
	// If "false" is returned, showRewardedVideo WILL NOT CONTINUE, and you are 
	// responsible for calling showRewardedVideo again to display the video.
	bool shouldDisplayRewardedVideo(CBLocation location)
	{
		AddLog ("shouldDisplayRewardedVideo @"+location+" : "+showRewardedVideo);
		return showRewardedVideo;
	}

	// Called after a video has completed and the user should be rewarded. 
	// You can query "reward" for the amount and name of the item.
	void didCompleteRewardedVideo(CBLocation location, int reward)
	{
		MusicController.Instance.unPauseBgMusic();
		// The reward is granted only here for Chartboost, not on close or dismiss.
		UIManager.Instance.watchedRewardedVideo();
		
		AddLog (string.Format ("didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
	}
	
	// Called after a rewarded video has been viewed completely and the user is 
	// eligible for the reward.
	void didDisplayRewardedVideo(CBLocation location)
	{
		AddLog ("didDisplayRewardedVideo: "+location);
	}
	
	// Called after a inPlay ad has been loaded from the Chartboost API
	// servers and cached locally.
	void didCacheInPlay(CBLocation location)
	{
		AddLog ("didCacheInPlay called: "+location);
	}
	
	// Called after a inPlay creative has failed to load
	// Error types:
	// - CBImpressionError.InvalidLocation
	// - CBImpressionError.NoAdFound
	// - CBImpressionError.InternetUnavailable
	void didFailToLoadInPlay(CBLocation location, CBImpressionError error)
	{
		AddLog (string.Format ("didFailToLoadInPlay: {0} at location: {1}", error, location)); 
	}
	
	// Can be used as an indicator that the app went to the background without displaying the ad. 
	void didPauseClickForConfirmation()
	{
		AddLog ("didPauseClickForConfirmation called");
		// Sets the age gate flag when Chartboost pauses a click for confirmation.
		activeAgeGate = true;
	}
	
	// Called before a video trailer is displayed in fullscreen form.
	void willDisplayVideo(CBLocation location)
	{
		AddLog ("willDisplayVideo: "+location);
	}

}
