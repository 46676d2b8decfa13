/*
 * Drives the main menu scene as a singleton MonoBehaviour. Awake caches UI objects by name or tag
 * and hides the badges, settings buttons and windows. Start then fills the level number, undo
 * count, progress bar, shield bars, badge counters and share marker from LevelManager and
 * AchievManager. Button handlers play a click sound, flip settings stored in LevelManager, open or
 * close the rate, about and options windows, load other scenes, or start purchases through
 * IAPManager. Share and rate actions store a start time, a time bound and a type code in shared
 * fields, which a delayed approveSocialAction call reads to mark, save and reward the action.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using AssemblyCSharp;

public class MenuManager : MonoBehaviour {

	/// <summary>
	/// Opened directly by rateGame, and appended to the share texts in shareAndroid and in the
	/// Facebook, Twitter, Google and Instagram share calls.
	/// </summary>
	private const string gameLink = "https://play.google.com/store/apps/details?id=com.belvoragames.pivoty";
	private const string shareGeneralText = "Look! This game is awesome #pivoty #belvoragames ";
	
	/// <summary>
	/// Set by the first instance's Awake; any later instance destroys its own GameObject instead of
	/// replacing it.
	/// </summary>
	public static MenuManager Instance;
	private Text actLevelText;
	private Text undoQuantityLabel;
	/// <summary>
	/// Image passed to the share intents and to the Instagram post.
	/// </summary>
	[SerializeField] private Texture2D myShareImg = null;
	
	//button holder for settings buttons
	private GameObject buttonHolder;
	/// <summary>
	/// Kept in step with buttonHolder's active state and the settings sprite by
	/// toggleSettingsButtonsView and hideSettingsButtonsView.
	/// </summary>
	private bool showSettingsPanel;
	private GameObject rateWindow;
	private GameObject aboutWindow;
	private GameObject optionsWindow;
	
	//level buttons
	private GameObject otherLevelButton;
	private GameObject skipLevelButton;
	private EnergyBar levelEnergyBar;
	//signalization
	private GameObject timeImage;
	private GameObject rankImage;
	
	//energy bars
	[SerializeField] private EnergyBar[] shieldsBar = new EnergyBar[7];
	
	//settings buttons
	private Image musicButtonImage;
	private Image effectsButtonImage;
	private Image vibraButtonImage;
	private Image settingsPanelImage;
	
	public Sprite musicOn;
	public Sprite musicOff;
	public Sprite effectsOn;
	public Sprite effectsOff;
	public Sprite vibraOn;
	public Sprite vibraOff;
	public Sprite settingsOn;
	public Sprite settingsOff;
	
	//colors Section
	public int actShieldID = 1;
	public ShieldType actShieldType;
	
	[SerializeField] private GameObject closePanel = null;
	
	//fresh panels
	private GameObject[] freshPanels = new GameObject[7];
	private Text[] freshCounters = new Text[7];
	
	//socialPanels
	[SerializeField] private GameObject socialSharePanel = null;
	/// <summary>
	/// Indices 0 to 5 mark Facebook like, Facebook share, Twitter, Google, Instagram and rate, in
	/// that order, so the array needs at least six entries.
	/// </summary>
	[SerializeField] private GameObject[] socialApproves = null;
	
	public bool runHelpFromMenu = true;
	
	/// <summary>
	/// One-shot flag so the close panel is hidden only once, 0.3 seconds after Start.
	/// </summary>
	private bool hiddenClosePanel;
	
	private float startTime;
	
	//for social share
	private float startShareTime;
	private float boundShareTime;
	private int shareType;
	
	void Awake () {
		if (Instance != null) {
			Destroy(gameObject);
			return;
		}
		
		Instance = this;
		
		// Stops every running tween without completing it, so tweens left over from the previous
		// scene don't run on.
		DOTween.KillAll(false);
		
		// GameObject.Find only returns active objects, so every lookup here must run before
		// anything it looks for is deactivated; that is why each window is found first and hidden
		// right after.
		actLevelText = GameObject.Find("ActLevelText").GetComponent<Text>();
		
		rankImage = GameObject.Find("RankImage");
		timeImage = GameObject.Find("TimeImage");
		
		if (rankImage != null) {
			rankImage.SetActive(false);
		}
		
		if (timeImage != null) {
			timeImage.SetActive(false);
		}
		
		otherLevelButton = GameObject.Find("OtherLevelButton");
		skipLevelButton = GameObject.Find("SkipLevelButton");
		undoQuantityLabel = GameObject.Find("UndoQuantityText").GetComponent<Text>();
		
		musicButtonImage = GameObject.Find("MusicImage").GetComponent<Image>();
		effectsButtonImage = GameObject.Find("SoundImage").GetComponent<Image>();
		vibraButtonImage = GameObject.Find("VibraImage").GetComponent<Image>();
		settingsPanelImage = GameObject.Find("SettingsPanel").GetComponent<Image>();
		
		GameObject myLevelProgressBar = GameObject.Find ("LevelProgressBar");
		if (myLevelProgressBar != null) {
			levelEnergyBar = myLevelProgressBar.GetComponent<EnergyBar>();
		}
		
		// The panel and counter arrays must be filled before hideAllFreshPanels walks them.
		setFreshPanels();
		hideAllFreshPanels();
				
		setHandleForUIPanels();
		
		// Shows the stored music, effects and vibration states before any toggle is pressed.
		setSettingsButtonsView();
		
		buttonHolder = GameObject.Find("ButtonHolder");
		if (buttonHolder != null) {
			buttonHolder.SetActive(false);
		}
		
		rateWindow = GameObject.Find("RateWindow");
		if (rateWindow != null) {
			rateWindow.SetActive(false);
		}
		
		aboutWindow = GameObject.Find("AboutWindow");
		if (aboutWindow != null) {
			aboutWindow.SetActive(false);
		}
		
		optionsWindow = GameObject.Find("OptionsWindow");
		if (optionsWindow != null) {
			optionsWindow.SetActive(false);
		}

	}
	
	/// <summary>
	/// Takes the category number from each object's name after a fixed prefix (10 characters for
	/// panels, 12 for counters). A parsed 3 goes to index 2. A name that doesn't parse is skipped.
	/// A number outside 1 to 7 falls outside the seven-slot arrays and throws.
	/// </summary>
	private void setFreshPanels () {
		
		GameObject[] freshObjs = GameObject.FindGameObjectsWithTag("FreshPanel");
		foreach (GameObject obj in freshObjs) {
			string name = obj.name.Substring(10);
			int categoryNum = 0;
			if(int.TryParse(name, out categoryNum)) {
				freshPanels[categoryNum-1] = obj;
			}
		}
		
		GameObject[] freshCounterObjs = GameObject.FindGameObjectsWithTag ("FreshCounter");
		for (int i = 0; i < freshCounterObjs.Length; i++) {
			string name = freshCounterObjs[i].name.Substring (12);
			int categoryNum = 0;
			if (int.TryParse (name, out categoryNum)) {
				Text freshCounter = freshCounterObjs[i].GetComponent<Text>();
				if (freshCounter != null) {
					freshCounters[categoryNum-1] = freshCounter;
				}
			}
		}
	}

	/// <summary>
	/// Expects all seven panel slots to have been filled by setFreshPanels.
	/// </summary>
	private void hideAllFreshPanels () {
		for (int i = 0; i < freshPanels.Length; i++) {
			freshPanels[i].SetActive(false);
		}
	}
	
	private void refreshSocialShares () {
		// The marker panel is visible while LevelManager reports that share rewards are still
		// open.
		bool showExclamation = LevelManager.Instance.showShareExclamation();
		socialSharePanel.SetActive(showExclamation);
	}
	
	//update all freshPanels
	private void refreshFreshPanels () {
		// Shows a counter badge only for categories with at least one newly completed achievement.
		// For example, a count of 2 in category 4 sets freshCounters[3] to "2" and shows
		// freshPanels[3].
		for (int i = 0; i <= 6; i++) {
			int count = AchievManager.Instance.countFreshCompletedByCategory (i+1);
			if (count >= 1) {
				freshCounters[i].text = count.ToString ();
				freshPanels[i].SetActive (true);
			} else {
				freshPanels[i].SetActive (false);
			}
		}
	}
	
	private void setHandleForUIPanels () {
		
		Button getUndoButton = GameObject.Find("GetUndo").GetComponent<Button>();
		if (getUndoButton != null) {
			// Removing existing listeners first keeps one click from opening the undo window
			// twice.
			getUndoButton.onClick.RemoveAllListeners();
			getUndoButton.onClick.AddListener(openGetUndoWindow);
		}
		
		Button undoPanelButton = GameObject.Find("UndoPanel").GetComponent<Button>();
		if (undoPanelButton != null) {
			undoPanelButton.onClick.RemoveAllListeners();
			undoPanelButton.onClick.AddListener(openGetUndoWindow);
		}
	}

	
	
	// Use this for initialization
	void Start () {
		
		// Runs after Awake has cached the UI references these refreshes use.
		refreshUndoQuantityLabels();
		refreshLevelButtonsLabels();
		refreshLevelsProgressBar();
		refreshShields();
		refreshFreshPanels();
		refreshSocialShares();
		
		startTime = Time.time;
		
		AdManager.Instance.showAdmobBanner();
	}
	
	void Update () {
		if (!hiddenClosePanel) {
			// Time.time is measured from startTime, so the panel hides on the first frame more
			// than 0.3 seconds after Start.
			if (Time.time - startTime > 0.3f) {
				hiddenClosePanel = true;
				hideClosePanel ();
			} 
		}
	}
	
	public void showRewardedVideoAd () {
		hideSettingsButtonsView();
		
		if (AdManager.Instance != null) {
			AdManager.Instance.mediateRewardAd();
		}
	}
	
	private void openGetUndoWindow () {
		hideSettingsButtonsView();
		
		UIManager.Instance.openGetUndoWindow ();
	}
	
	private void refreshShields () {
		for (int i = 0; i <= 6; i++) {
			int shieldLevel = AchievManager.Instance.getShieldLevelByCategory (i+1);
			// The bar shows the category's shield level, e.g. category 1's level goes to
			// shieldsBar[0].
			shieldsBar[i].valueCurrent = shieldLevel;
		}
	}
	
	private void refreshLevelsProgressBar () {
		if (levelEnergyBar != null) {
			levelEnergyBar.valueCurrent = LevelManager.Instance.sumPassedLevels();
		}
	}
	
	public void refreshUndoQuantityLabels () {
		if (undoQuantityLabel != null) {
			undoQuantityLabel.text = LevelManager.Instance.getUndo ().ToString ();
		}
	}
	
	/// <summary>
	/// Reads the current level, its pack flags and skip availability. The time marker shows only
	/// when the pack has a positive time limit. With no pack, both markers keep their previous
	/// state.
	/// </summary>
	public void refreshLevelButtonsLabels () {
		
		int actLevel = LevelManager.Instance.getActNumLevel();
		
		Level actLevelPack = LevelManager.Instance.getActLevelPack (true);
		if (actLevelPack != null) {
			timeImage.SetActive (actLevelPack.TimeAvailable > 0);
			rankImage.SetActive (actLevelPack.IsRank);
		}
		
	
		bool actSkipAvalaible = LevelManager.Instance.isSkipAvailable ();
		
		actLevelText.text = actLevel.ToString ();
		skipLevelButton.SetActive (actSkipAvalaible);
	}
	
	public void runSelectedLevel () {
		MusicController.Instance.playClickClip ();
		int actLevel = LevelManager.Instance.getActNumLevel();
		// Levels above 1 load by name. Level 1 may open the tutorial first. For a level number
		// below 1, no scene is loaded.
		if (actLevel > 1) {
			 // Zero-pads to three digits: level 12 loads "Level012".
			 string lvlName = "Level" + actLevel.ToString("000");
			 Application.LoadLevel(lvlName);
		} else if (actLevel == 1) {
			// The tutorial opens automatically only if it hasn't been shown and level 1 has no
			// recorded attempts. runHelpFromMenu is set to false to mark that it was opened this
			// way.
			if(!LevelManager.Instance.showedHelpWindow && LevelManager.Instance.getAttemptsCounterForLevel(1) == 0) {
				runHelpFromMenu = false;
				Application.LoadLevel ("HowToPlayNew");
			} else {
				Application.LoadLevel ("Level001");
			}
		}
	}
	
	/// <summary>
	/// Flips the holder's visibility and switches the settings sprite to match.
	/// </summary>
	public void toggleSettingsButtonsView () {
		
		MusicController.Instance.playClickClip ();
		
		showSettingsPanel = !showSettingsPanel;
		buttonHolder.SetActive (showSettingsPanel);
		if (showSettingsPanel) {
			settingsPanelImage.sprite = settingsOn;
		} else {
			settingsPanelImage.sprite = settingsOff;
		}
		
	}
	
	private void hideSettingsButtonsView () {
		// Returns early if the holder is already closed, so callers can invoke it freely.
		if (showSettingsPanel == false) return;
		
		showSettingsPanel = false;
		buttonHolder.SetActive (false);
		settingsPanelImage.sprite = settingsOff;
	}
	
	public void toggleMusicButton () {
		MusicController.Instance.playClickClip ();
		
		// The state is flipped in LevelManager first, and setSettingsButtonsView then reads it
		// back, so the sprites show what was stored.
		LevelManager.Instance.toggleMusicState ();
		
		setSettingsButtonsView ();
	}
	
	public void toggleEffectsButton () {
		MusicController.Instance.playClickClip ();
		
		LevelManager.Instance.toggleSoundEffectsState ();
		
		setSettingsButtonsView ();
	}
	
	public void toggleVibraButton () {
		MusicController.Instance.playClickClip ();
		
		LevelManager.Instance.toggleVibraState ();
		
		setSettingsButtonsView ();
	}
	
	private void setSettingsButtonsView () {
		if (LevelManager.Instance.musicOn ()) {
			musicButtonImage.sprite = musicOn;
		} else {
			musicButtonImage.sprite = musicOff;
		}
		
		if (LevelManager.Instance.soundEffectsOn ()) {
			effectsButtonImage.sprite = effectsOn;
		} else {
			effectsButtonImage.sprite =	effectsOff;
		}
		
		if (LevelManager.Instance.vibraOn ()) {
			vibraButtonImage.sprite = vibraOn;
		} else {
			vibraButtonImage.sprite = vibraOff;
		}
	}
	
	/// <summary>
	/// When the device reports no network, shows the offline alert and returns false so the calling
	/// action stops.
	/// </summary>
	private bool checkInternetConnection () {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			UIManager.Instance.showOfflineAlert ();
			return false;
		}
		
		return true;
	}
	
	//Rate window
	public void rateGame () {
		if(!checkInternetConnection ()) return;
		
		startShareTime = Time.realtimeSinceStartup;
		// Rating needs 8 seconds of real time between opening the store and the check. The
		// Facebook, Twitter, Google and Instagram shares need 7.
		boundShareTime = 8f;
		shareType = 6;
		
		Application.OpenURL(gameLink);
		
		// The approval check is scheduled only while this action is not yet marked done.
		if (!LevelManager.Instance.getSocialShares ().RateUs) {
			Invoke ("approveSocialAction", 1f);
		}
	}
	
	/// <summary>
	/// Runs once per Invoke and is never rescheduled. If less than boundShareTime of real time has
	/// passed since startShareTime, it returns without approving. For example, started at 100.0
	/// with a bound of 8: a check at 105.0 gives 5 &lt; 8 and nothing is granted, while a check at
	/// 109.0 marks, saves and rewards the action.
	/// </summary>
	private void approveSocialAction () {
		
		float passedShareTime = Time.realtimeSinceStartup;
		
		if (passedShareTime - startShareTime < boundShareTime) {
			return;
		} 
		
		// Sets the flag for the pending shareType on LevelManager's shares object, which
		// saveSocialShares then stores.
		setShareType ();
		
		LevelManager.Instance.saveSocialShares ();
		
		MusicController.Instance.playShotSuccessClip ();
	
		refreshSocialApproves ();
		
		if (UIManager.Instance != null) {
			UIManager.Instance.rewardSocialAction ();
		}
		
	}
	
	private void setShareType () {
		// Codes 1 to 6 come from the share and rate methods; any other value sets no flag.
		switch (shareType) {
			case 1:
				LevelManager.Instance.getSocialShares ().FacebookLike = true;
				break;
			case 2:
				LevelManager.Instance.getSocialShares ().FacebookShare = true;
				break;
			case 3:
				LevelManager.Instance.getSocialShares ().TwitterShare = true;
				break;
			case 4:
				LevelManager.Instance.getSocialShares ().GoogleShare = true;
				break;
			case 5:
				LevelManager.Instance.getSocialShares ().InstagramShare = true;
				break;
			case 6:
				LevelManager.Instance.getSocialShares ().RateUs = true;
				break;
		}
	}
	
	/// <summary>
	/// Builds a plain-text ACTION_SEND intent with a subject and the share text plus the store
	/// link, and starts it from Unity's current activity. The phone shows its share chooser.
	/// </summary>
	public void shareAndroid () {
		MusicController.Instance.playClickClip ();
		
		//SHOW SHARE CHOOSER ON THE PHONE
		
		string subjectStr = "Play Pivoty - hardest game ever!";
		string shareText = "Play Pivoty awesome game. Get it on the Playstore at link: ";
		
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subjectStr);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText + gameLink);
		
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
	} 
	
	private void refreshSocialApproves () {
		
		// With no shares object, the markers keep their current state.
		SocialShare ss = LevelManager.Instance.getSocialShares (); 
		if (ss == null) return;
		
		bool fbLikeApproved = ss.FacebookLike;
		bool fbShareApproved = ss.FacebookShare;
		bool twitterApproved = ss.TwitterShare;
		bool googleApproved = ss.GoogleShare;
		bool instaApproved = ss.InstagramShare;
		bool rateUsApproved = ss.RateUs;
			
		socialApproves[0].SetActive (fbLikeApproved);
		socialApproves[1].SetActive (fbShareApproved);
		socialApproves[2].SetActive (twitterApproved);
		socialApproves[3].SetActive (googleApproved);
		socialApproves[4].SetActive (instaApproved);
		socialApproves[5].SetActive (rateUsApproved);
	}

	
	/// <summary>
	/// Refreshes the approval markers before showing the window so they match saved state.
	/// </summary>
	public void openRateWindow () {
		hideSettingsButtonsView();
		
		MusicController.Instance.playClickClip ();
		
		refreshSocialApproves ();
		rateWindow.SetActive (true);
		
		if (UIManager.Instance != null) {
			// Makes UIManager's back action close this window; each close method clears it again.
			UIManager.Instance.backFunc = this.closeRateWindow;
		}
		
		AnalyticsManager.sendDesignEvent ("gui:rate");
	}
	
	public void closeRateWindow () {
		if (UIManager.Instance != null) {
			UIManager.Instance.backFunc = null;
		}
		
		hideSettingsButtonsView();
		refreshSocialShares ();
		
		MusicController.Instance.playClickClip ();
		
		rateWindow.SetActive (false);
	}
	
	//About Window
	public void openAboutWindow () {
		// Reopening an already open window is ignored, so no click sound, analytics event or back
		// action is repeated.
		if (aboutWindow.activeSelf) {
			return;
		}
		
		// Closes the other menu windows and UIManager's windows so only this one stays open.
		closeOtherWindows();
		hideSettingsButtonsView();
		
		MusicController.Instance.playClickClip ();
		
		
		aboutWindow.SetActive (true);
		
		if (UIManager.Instance != null) {
			UIManager.Instance.backFunc = this.closeAboutWindow;
		}
		
		AnalyticsManager.sendDesignEvent ("gui:about");
	}
	
	public void closeAboutWindow () {
		if (UIManager.Instance != null) {
			UIManager.Instance.backFunc = null;
		}
		
		hideSettingsButtonsView();
		
		MusicController.Instance.playClickClip ();
		
		aboutWindow.SetActive (false);
		
	}
	
	//Options Window
	public void openOptionsWindow () {
		if (optionsWindow.activeSelf) {
			return;
		}
		
		closeOtherWindows();
		hideSettingsButtonsView();
		
		MusicController.Instance.playClickClip ();
		
		optionsWindow.SetActive (true);
		
		if (UIManager.Instance != null) {
			UIManager.Instance.backFunc = this.closeOptionsWindow;
		}
		
		AnalyticsManager.sendDesignEvent ("gui:options");
	}
	
	public void closeOptionsWindow () {
		if (UIManager.Instance != null) {
			UIManager.Instance.backFunc = null;
		}
		
		hideSettingsButtonsView();
		MusicController.Instance.playClickClip ();
		
		optionsWindow.SetActive (false);
	}
	
	public void openChooseLevelWindow () {
		MusicController.Instance.playClickClip ();
		
		Application.LoadLevel("ChooseLevels");
	}
	
	public void openHowToPlayScene () {
		MusicController.Instance.playClickClip ();
		
		runHelpFromMenu = true;
		Application.LoadLevel("HowToPlayNew");

	}
	
	public void openChooseColorsWindow () {
		MusicController.Instance.playClickClip ();
		
		Application.LoadLevel("CustomColors2");
	}
	
	public void openStatsWindow () {
		MusicController.Instance.playClickClip ();
		
		Application.LoadLevel("Stats");
	}
	
	public void openLeaderBoardWindow () {
		MusicController.Instance.playClickClip ();
		
		Application.LoadLevel("LeaderBoard");
	}
	
	//open IN APP THINGS
	
	public void buySkipActualLevel (){
		
		int actLevel = LevelManager.Instance.getActNumLevel();
		IAPManager.Instance.afterBuyFunc = skipActualLevel;
		// The product id includes the level number: level 12 gives "skip_12".
		IAPManager.Instance.purchase ("skip_" + actLevel.ToString());
	}
	
	public void skipActualLevel () {
		// Clears the callback first so a later purchase doesn't skip a level again.
		IAPManager.Instance.afterBuyFunc = null;
		
		hideSettingsButtonsView();
		
		int actLevel = LevelManager.Instance.getActNumLevel();
		
		// The labels are redrawn only when LevelManager reports the skip succeeded. The analytics
		// event is sent either way.
		bool result = LevelManager.Instance.skipLevel (actLevel);
		if (result) {
			refreshLevelButtonsLabels ();
		}
		
		AnalyticsManager.sendDesignEvent ("skip:Level" + actLevel);
	}
	
	public void setActShield (ShieldType shieldType, int shieldID) {
		actShieldType = shieldType;
		actShieldID = shieldID;	
	}
	
	/// <summary>
	/// Resets both managers, then redraws only the level labels and progress bar.
	/// </summary>
	public void resetGameProgress () {
		LevelManager.Instance.resetGameProgress();
		AchievManager.Instance.resetGameProgress();
		
		refreshLevelButtonsLabels ();
		refreshLevelsProgressBar();
		
		AnalyticsManager.sendDesignEvent ("gui:options:resetProgress");
	}
	
	public void restorePurchases () {
		if (IAPManager.Instance != null) {
			IAPManager.Instance.restorePurchases ();
			
			Instance.refreshLevelButtonsLabels ();
			Instance.refreshUndoQuantityLabels ();
		}
	}
	
	public void preventClicks () {
		//for nothing
	}
	
	//private methods
	
	private void hideClosePanel () {
		if (closePanel != null ){
			closePanel.SetActive(false);
		}
	}
	
	/// <summary>
	/// Closes each menu window that exists and is open, then asks UIManager to close its own
	/// windows. The rate window also refreshes the share marker as it closes.
	/// </summary>
	public void closeOtherWindows () {
		if (rateWindow != null && rateWindow.activeSelf) {
			refreshSocialShares ();
			rateWindow.SetActive (false);
		} 
		
		if (optionsWindow != null && optionsWindow.activeSelf) {
			optionsWindow.SetActive (false);
		}
		
		if (aboutWindow != null && aboutWindow.activeSelf) {
			aboutWindow.SetActive(false);
		}
		
		if (UIManager.Instance != null) {
			UIManager.Instance.closeOtherWindows ();
		}
	}
	
	
	/// <summary>
	/// Opens the Facebook app by URL scheme when a package matching its name is installed,
	/// otherwise the web page.
	/// </summary>
	private void openBelvoRaFacebook () {
		if(checkPackageAppIsPresent ("com.facebook.katana")) {
			Application.OpenURL ("fb://page/000000000000000");
		} else {
			Application.OpenURL("https://www.facebook.com/belvoragames/");
		}
	}
	
	public void openTwitterPage () {
		if(!checkInternetConnection ()) return;
		
		// Same app-or-web choice as the Facebook page, keyed on the Twitter package.
		if (checkPackageAppIsPresent ("com.twitter.android")) {
			Application.OpenURL("twitter://user?screen_name=BelvoRaGames");
		} else {
			Application.OpenURL("https://twitter.com/BelvoRaGames");
		}
	}
	
	public void openYouTubeChannel () {
		if(!checkInternetConnection ()) return;
		
		Application.OpenURL("https://www.youtube.com/channel/YOUTUBE_CHANNEL_ID");
	}
		
	public void openFacebookPage () {
		if(!checkInternetConnection ()) return;
		
		openBelvoRaFacebook();
	}
	
	public void openFacebookForLikeUs () {
		//set time for social Share
		if(!checkInternetConnection ()) return;
		
		// Shares the approval timing of rateGame (8-second bound, check after 1 second) but with
		// code 1.
		startShareTime = Time.realtimeSinceStartup;
		boundShareTime = 8f;
		shareType = 1;
		
		openBelvoRaFacebook();
		
		if (!LevelManager.Instance.getSocialShares ().FacebookLike) {
			Invoke ("approveSocialAction", 1f);
		}
	}
	
	public void shareFacebook () {
		if(!checkInternetConnection ()) return;

		startShareTime = Time.realtimeSinceStartup;
		boundShareTime = 7f;
		shareType = 2;
		
		// The approval check is scheduled 3 seconds after the share intent starts.
		AndroidSocialGate.StartShareIntent("Pivoty Share", shareGeneralText + gameLink, myShareImg, "facebook.katana");
		
		
		if (!LevelManager.Instance.getSocialShares ().FacebookShare) {
			Invoke ("approveSocialAction", 3f);
		}
	}
	
	public void shareInstagram () {
		if(!checkInternetConnection ()) return;
		
		// Without the Instagram app installed, shows a message and stops before any timing or
		// subscription is set up.
		if(!checkPackageAppIsPresent ("com.instagram.android")) {
			UIManager.Instance.showLackInstagramMsg();
			return;
		}
		
		// Subscribes before posting so the result reaches OnPostingCompleteAction, which
		// unsubscribes itself.
		AndroidInstagramManager.OnPostingCompleteAction += OnPostingCompleteAction;

		startShareTime = Time.realtimeSinceStartup;
		boundShareTime = 7f;
		// No approval is scheduled here; it waits for the posting result.
		shareType = 5;

		AndroidInstagramManager.instance.Share(myShareImg, shareGeneralText + gameLink);
	}
	
	public void shareTweeter () {
		if(!checkInternetConnection ()) return;
		
		startShareTime = Time.realtimeSinceStartup;
		boundShareTime = 7f;
		shareType = 3;
		
		AndroidSocialGate.StartShareIntent("Pivoty Share", shareGeneralText + gameLink, myShareImg, "twi");
		
		
		if (!LevelManager.Instance.getSocialShares ().TwitterShare) {
			Invoke ("approveSocialAction", 3f);
		}
	}
	
	public void shareGooglePlus () {
		if(!checkInternetConnection ()) return;
		
		startShareTime = Time.realtimeSinceStartup;
		boundShareTime = 7f;
		shareType = 4;
		
		AndroidSocialGate.StartShareIntent("Pivoty Share", shareGeneralText + gameLink, myShareImg, "com.google.android.apps.plus");
		
		if (!LevelManager.Instance.getSocialShares ().GoogleShare) {
			Invoke ("approveSocialAction", 3f);
		}
	}
	
	/// <summary>
	/// Unsubscribes as soon as a result arrives. Only an Ok result schedules the approval check,
	/// and only while the Instagram share is not yet marked.
	/// </summary>
	private void OnPostingCompleteAction(InstagramPostResult result){
		AndroidInstagramManager.OnPostingCompleteAction -= OnPostingCompleteAction;
		
		if(result == InstagramPostResult.Ok){
			if (!LevelManager.Instance.getSocialShares ().InstagramShare) {
				Invoke ("approveSocialAction", 1f);
			}
		}
		
	}
	
	//riskFunctions
	
	private bool checkHKR () {
		if (checkPackageAppIsPresent ("com.dimonvideo.luckypatcher")) {
			return true;
		}
		
		if (checkPackageAppIsPresent ("com.chelpus.lackypatch")) {
			return true;
		}
		
		if (checkPackageAppIsPresent ("com.android.vending.billing.InAppBillingService.LUCK")) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Asks the Android package manager for installed packages through JNI and walks them one by
	/// one.
	/// </summary>
	private bool checkPackageAppIsPresent(string package)
	{
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject pm = ca.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject packages = pm.Call<AndroidJavaObject>("getInstalledPackages",0);
		
		int size = packages.Call<int>("size");
		
		for(int i = 0; i< size; i++)
		{
			AndroidJavaObject appInfo = packages.Call<AndroidJavaObject>("get",i);
			string packageName = appInfo.Get<string>("packageName");
			
			// Contains is a substring test, so any installed package whose name includes the
			// argument counts as a match.
			if(packageName.Contains(package))
			{
				return true;
			}
		}
		return false;
	}
	
	private void showInstallPackages()
	{
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject pm = ca.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject packages = pm.Call<AndroidJavaObject>("getInstalledPackages",0);
		
		int size = packages.Call<int>("size");
		
		for(int i = 0; i< size; i++)
		{
			AndroidJavaObject appInfo = packages.Call<AndroidJavaObject>("get",i);
			string packageName = appInfo.Get<string>("packageName");
		}
	}
	
}
