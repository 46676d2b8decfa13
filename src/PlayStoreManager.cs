/*
 * Connects the game to Google Play Games through the SA_Singleton GooglePlayConnection and
 * GooglePlayManager singletons. Start subscribes handlers to their static events and then checks
 * the connection. Each connect requests leaderboards and achievements until each has loaded
 * successfully. The load handlers then push local progress up: completed local achievements are
 * unlocked, and stats gathered from LevelManager are submitted wherever they beat the stored
 * score. The loaded flags and _leadResults are the state these handlers share, and one instance
 * persists across scene loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class PlayStoreManager : MonoBehaviour {
	
	/// <summary>
	/// Appended after a single space to every text passed to shareIntent.
	/// </summary>
	private const string gameLink = "https://play.google.com/store/apps/details?id=com.lanvotra.pivoty";
	
	/// <summary>
	/// Reports the connection singleton's own initialization flag; whether a player is signed in is
	/// checked by isStoreConnected instead.
	/// </summary>
	public bool isInitialized {
		get {
			return SA_Singleton<GooglePlayConnection>.Instance.IsInitialized;
		}
	}
	
	public static PlayStoreManager Instance;
	
	private bool gpConnected;
	/// <summary>
	/// Together with achievementsLoaded, this is set only after a successful load, and once true it
	/// stops later connects from loading again.
	/// </summary>
	private bool leaderboardsLoaded;
	private bool achievementsLoaded;

	private List<LeadResult> _leadResults;


	#region Inits

	/// <summary>
	/// The first instance survives scene loads, and any later copy destroys its whole game object.
	/// That copy's OnDestroy then removes handlers it never added, which C# event removal ignores.
	/// </summary>
	void Awake() {
		if (Instance) {
			Destroy(this.gameObject);	
		} else {
			DontDestroyOnLoad(this.gameObject);
			Instance = this;
		}
	}

	// Use this for initialization
 	void Start () {
		GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
		
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
		GooglePlayConnection.ActionConnectionStateChanged += ActionConnectionStateChanged;
		
		GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;
		GooglePlayManager.ActionScoresListLoaded += OnScoreUpdated;
		GooglePlayManager.ActionLeaderboardsLoaded += OnLeaderBoardsLoaded;

		GooglePlayManager.ActionAchievementsLoaded += OnAchievementsLoaded;
		GooglePlayManager.ActionAchievementUpdated += OnAchievementUpdated;
		
		GooglePlayManager.ActionOAuthTokenLoaded += ActionOAuthTokenLoaded;
		
		StartCoroutine(checkStoreConnection());
	}

	#endregion

	public void reconnectGooglePlay() {
		StartCoroutine(checkStoreConnection());
	}

	/// <summary>
	/// When a connection already exists, this calls OnPlayerConnected directly so loading starts
	/// without an event. Otherwise it only requests a connection, and loading is left to the
	/// ActionPlayerConnected handler.
	/// </summary>
	private IEnumerator checkStoreConnection() {
		if (isStoreConnected()) {
			OnPlayerConnected();
		} else {
			SA_Singleton<GooglePlayConnection>.Instance.Connect();			
		}
		yield return null;
	}

	public bool isStoreConnected() {
		return (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED);
	}
	
	#region Public methods
	
	/// <summary>
	/// The console prefix is added here, so "total_shots" opens "leaderboard_total_shots". Without
	/// a connection nothing opens: online players get the not-logged alert plus a reconnect, and
	/// offline players get the offline alert.
	/// </summary>
	public void showLeaderboard(string leaderboard) {
		leaderboard = "leaderboard_" + leaderboard; // add unknown prefix for this app only (when create in google play console)
		if (!isStoreConnected()) {
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				UIManager.Instance.showGooglePlayNotLoggedAlert();
				reconnectGooglePlay();
			} else {
				UIManager.Instance.showOfflineAlert();
			}
			return;
		}
		SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoard(leaderboard);
	}
	
	/// <summary>
	/// The caller must pass the full id with its prefix. Without a connection the score is dropped,
	/// not queued.
	/// </summary>
	public void submitScoreForLeaderboard(string leaderboard, long score) {
		if (!isStoreConnected()) {
			return;
		}
		SA_Singleton<GooglePlayManager>.Instance.SubmitScore(leaderboard, score);
	}

	private void OnScoreSubmited(GP_LeaderboardResult result) {
		string msg = result.Message;

		if(result.IsSucceeded) {
			string id   =  result.Leaderboard.Id;
			string name =  result.Leaderboard.Name;

			long currScore = result.Leaderboard.GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL).LongScore;
		}
		
	}
	
	private void OnScoreUpdated(GooglePlayResult res) {

	}


	private void OnAchievementsLoaded(GooglePlayResult result) {
		// Stays subscribed until a load succeeds, so the reload that OnPlayerConnected starts while
		// achievementsLoaded is false still reaches this handler.
		if(result.IsSucceeded) {
			GooglePlayManager.ActionAchievementsLoaded -= OnAchievementsLoaded;
			achievementsLoaded = true;
			synchronizeAchievements();
		}
	}

	/// <summary>
	/// Each completed local achievement is matched by CategoryName to a loaded Play Games
	/// achievement and unlocked through its AchievNameGP unless the store already shows it
	/// unlocked. Entries with no match are skipped, and a missing AchievManager or list ends the
	/// pass.
	/// </summary>
	private void synchronizeAchievements() {
		if (AchievManager.Instance == null) {
			return;
		}

		List<Achievment> achievList = AchievManager.Instance.getAchievmentsList();
		if (achievList == null) {
			return;
		}

		
		for (int i = 0; i < achievList.Count; i++) {
			Achievment achiev = achievList[i];
			if (achiev.Completed) {
				string catName = achiev.CategoryName;

				GPAchievement gpAchiev = findAchievByName(catName);
				if (gpAchiev == null) {
					continue;
				}

				if (gpAchiev.State != GPAchievementState.STATE_UNLOCKED) {
					unlockAchievement(achiev.AchievNameGP);
				}
			}
		}
	}

	/// <summary>
	/// This is a case-insensitive linear search that returns the first achievement whose Name
	/// matches, or null. nameToFind must not be null.
	/// </summary>
	private GPAchievement findAchievByName(string nameToFind) {
		nameToFind = nameToFind.ToLower ();

		List<GPAchievement> achievments = SA_Singleton<GooglePlayManager>.Instance.Achievements;
		foreach(GPAchievement achiev in achievments) {
			if (achiev.Name.ToLower().Equals(nameToFind)) {
				return achiev;
			}	
		}

		return null;
	}

	private void OnLeaderBoardsLoaded(GooglePlayResult result) {
		// Stays subscribed until a load succeeds, as for achievements; a later reconnect reloads
		// only while leaderboardsLoaded is false.
		if(result.IsSucceeded) {
			GooglePlayManager.ActionLeaderboardsLoaded -= OnLeaderBoardsLoaded;
			leaderboardsLoaded = true;
			updateLeaderboards();
		}
	}

	/// <summary>
	/// The lookup goes by display name, not by id, and returns the player's all-time global score.
	/// It returns -1 when the board or the score is missing, which synchronizeLeaderboards reads as
	/// no stored score.
	/// </summary>
	public long findLeaderboardScoreForName(string leaderboardName) {
		GPLeaderBoard board = SA_Singleton<GooglePlayManager>.Instance.GetLeaderBoardByName(leaderboardName);
		if (board == null) {
			return -1;
		}
		GPScore myScore = board.GetCurrentPlayerScore (GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
		if (myScore == null) {
			return -1;
		}
		
		return myScore.LongScore;
	}




	private void showLeaderboards() {
		List<GPLeaderBoard> leads = SA_Singleton<GooglePlayManager>.Instance.LeaderBoards;
		foreach(GPLeaderBoard board in leads) {
			GPScore myScore = board.GetCurrentPlayerScore (GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);

			if (myScore == null) {
				continue;
			}
			
			long myLongScore = myScore.LongScore;
		}
	}
	
	public void showAllLeaderboards() {
		SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();	
	}
	
	public void showAllAchievements() {
		SA_Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();	
	}

	/// <summary>
	/// Callers pass the bare name, which gets the "achievement_" prefix. No connection check is
	/// made here.
	/// </summary>
	public void unlockAchievement(string achievName) {
		achievName = "achievement_" + achievName; // add unknown prefix for this app only (when create in google play console)
		SA_Singleton<GooglePlayManager>.Instance.UnlockAchievement(achievName);
	}
	
	
	
	
	
	/// <summary>
	/// Each group of handlers is removed only while its SA_Singleton reports that it is not
	/// destroyed.
	/// </summary>
	private void OnDestroy() {

		if(!SA_Singleton<GooglePlayConnection>.IsDestroyed) {
			GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
			GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
			
			GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
			GooglePlayConnection.ActionConnectionStateChanged -= ActionConnectionStateChanged;
		}
		
		if(!SA_Singleton<GooglePlayManager>.IsDestroyed) {
			GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;
			GooglePlayManager.ActionScoresListLoaded -= OnScoreUpdated;
			GooglePlayManager.ActionLeaderboardsLoaded -= OnLeaderBoardsLoaded;

			GooglePlayManager.ActionAchievementsLoaded -= OnAchievementsLoaded;
			GooglePlayManager.ActionAchievementUpdated -= OnAchievementUpdated;
			
			GooglePlayManager.ActionOAuthTokenLoaded -= ActionOAuthTokenLoaded;
		}
	}
	#endregion
	
	#region Actions listners
	
	private void OnPlayerDisconnected() {
		gpConnected = false;
	}

	/// <summary>
	/// This runs on every connect event and from checkStoreConnection. gpConnected is set only when
	/// a player object exists. The else branches only read the current counts.
	/// </summary>
	private void OnPlayerConnected() {
		string currentAccount = SA_Singleton<GooglePlayManager>.Instance.currentAccount;
		
		GooglePlayerTemplate player = SA_Singleton<GooglePlayManager>.Instance.player;
		if(player != null) {		
			gpConnected = true;
		}

		if(!leaderboardsLoaded) {
			SA_Singleton<GooglePlayManager>.Instance.LoadLeaderBoards();
		} else {
			int count = SA_Singleton<GooglePlayManager>.Instance.LeaderBoards.Count;
			
		}

		if(!achievementsLoaded) {
			SA_Singleton<GooglePlayManager>.Instance.loadAchievements();
		} else {
			int count = SA_Singleton<GooglePlayManager>.Instance.Achievements.Count;
			
		}
	}
	
	private void ActionConnectionStateChanged(GPConnectionState myState) {
	}
	
	/// <summary>
	/// Background music starts on any connection result, whether it succeeded or failed.
	/// </summary>
	private void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
		MusicController.Instance.initBgMusic();
	}
	
	private void ActionOAuthTokenLoaded(string token) {
	}
	
	private void showDeviceUsers() {
		SA_Singleton<GooglePlayManager>.Instance.RetrieveDeviceGoogleAccounts();
	}
	
	private void OnAchievementUpdated(GP_AchievementResult result) {
	}
	
	#endregion
	
	#region methods

	public void shareIntent(string shareText, Texture2D shareImage) {
		shareText = shareText + " " + gameLink;
		AndroidSocialGate.StartShareIntent("Pivoty Share", shareText, shareImage, string.Empty);
	}

	#endregion
	
	#region Specific task object
	  

	/// <summary>
	/// A live connection and at least 50 loaded leaderboards are required; otherwise nothing is
	/// submitted. The list must be allocated before loadLeadResultList fills it, and filled before
	/// synchronizeLeaderboards reads it.
	/// </summary>
	public void updateLeaderboards() {
		if (!isStoreConnected()) {
			return;
		}
		
		List<GPLeaderBoard> leaderList = SA_Singleton<GooglePlayManager>.Instance.LeaderBoards;

		if (leaderList.Count < 50) {
			return;
		}
		
		
		_leadResults = new List<LeadResult>();

		loadLeadResultList();

		synchronizeLeaderboards();
	}

	/// <summary>
	/// A local value is submitted when the store has no score (-1) or the local value is better.
	/// With moreIsBetter, stored 40 and local 55 submits 55, while stored 60 submits nothing. With
	/// lower-is-better, stored 120 and local 100 submits 100. Equal values are never resent.
	/// </summary>
	private void synchronizeLeaderboards() {
		for (int i = 0; i < _leadResults.Count; i++) {
			LeadResult leadResult = _leadResults[i];

			long gpValue = findLeaderboardScoreForName(leadResult.leaderboardName);

			if (gpValue == -1 || gpValue != leadResult.value) {
				if (leadResult.moreIsBetter) {
					if (gpValue == -1 || gpValue < leadResult.value) {
						submitScoreForLeaderboard("leaderboard_" + leadResult.leaderboardGP, leadResult.value);
						continue;
					}
				} 

				if (!leadResult.moreIsBetter) {
					if (gpValue == -1 || gpValue > leadResult.value) {
						submitScoreForLeaderboard("leaderboard_" + leadResult.leaderboardGP, leadResult.value);
						continue;
					}
				}
			}
		}
	}

	/// <summary>
	/// Five totals are added only when above zero. Each 25-level range that is fully passed adds a
	/// lower-is-better shot count. Each available rank level with a positive best time adds a
	/// lower-is-better time.
	/// </summary>
	private void loadLeadResultList() {
		int value = getValueToShow(0);
		if (value > 0) {
			_leadResults.Add( new LeadResult("Completed levels", "completed_levels", true, value));
		}

		value = getValueToShow(1);
		if (value > 0) {
			_leadResults.Add( new LeadResult("Total shots", "total_shots", true, value));
		}

		value = getValueToShow(2);
		if (value > 0) {
			_leadResults.Add( new LeadResult("Total hits", "total_hits", true, value));
		}

		value = getValueToShow(3);
		if (value > 0) {
			_leadResults.Add( new LeadResult("Most hits in a row", "most_hits_in_a_row", true, value));
		}

		value = getValueToShow(4);
		if (value > 0) {
			_leadResults.Add( new LeadResult("Passed at first attempt", "passed_at_first_attempt", true, value));
		}

		for (int i = 1; i <= 8; i++) {
			
			// The id joins the two bounds with no separator, while the name uses a dash. For
			// example, i = 2 gives "shots_to_complete_levels_2650" and "Shots to complete levels
			// 26-50".
			string gpLeaderboardID = "shots_to_complete_levels_" + ((i-1)*25 + 1) + (i*25);
			string leaderboardName = "Shots to complete levels " + ((i-1)*25 + 1) + "-" + i*25;

			bool groupPassedCompleteLevels = LevelManager.Instance.checkAllPassedLevelsFromRange(i);

			if (groupPassedCompleteLevels) {
				int groupShots = LevelManager.Instance.countAllShotsFromPassedLevelsFromRange(i);

				_leadResults.Add (new LeadResult (leaderboardName, gpLeaderboardID, false, groupShots));
			}
		}

		List<int> rankLevels = LevelManager.getRankLevels();
		for (int i = 0; i < rankLevels.Count; i++) {
			int rankLevel = rankLevels[i];
			bool available = LevelManager.Instance.levelAvailable(rankLevel);
			if (!available) {
				continue;
			}

			float time = LevelManager.Instance.getBestTimeForRankLevel(rankLevel);
			
			// Seconds become whole milliseconds, so 12.75 s gives 12750.
			long bestTimeMillis = (long) Mathf.Floor(time * 1000);
			if (time > 0) {
				_leadResults.Add(new LeadResult("Level "+ rankLevel + " best times","level_" + rankLevel + "_best_times",false,bestTimeMillis));
			}
		}
	}

	/// <summary>
	/// Indexes 0 to 4 map onto LevelManager totals. Any other index returns 0, which
	/// loadLeadResultList treats as nothing to submit.
	/// </summary>
	private int getValueToShow(int idx) {
		if (idx == 0) {
			return LevelManager.Instance.sumPassedLevels();
		}

		if (idx == 1) {
			return LevelManager.Instance.sumShots();
		}

		if (idx == 2) {
			return LevelManager.Instance.sumHits();
		}

		if (idx == 3) {
			return LevelManager.Instance.getMostHitsInRow();

		}

		if (idx == 4) {
			return LevelManager.Instance.sumLevelsPassedFirstAttempt();
		}
		return 0;
	}
	#endregion
	#region private classes

	/// <summary>
	/// One leaderboard to sync: leaderboardName is used for lookup, leaderboardGP is the bare
	/// id used for submitting.
	/// </summary>
	private class LeadResult {

		public string leaderboardName = string.Empty;
		public string leaderboardGP = string.Empty;
		public bool moreIsBetter = true;
		/// <summary>
		/// This is compared against the store's value: times are in milliseconds, and every other
		/// entry is a raw count.
		/// </summary>
		public long value;

		public LeadResult(string name,
		                  string leadGP,
		                  bool moreBetter,
		                  long val) {

			leaderboardName = name;
			leaderboardGP = leadGP;
			moreIsBetter = moreBetter;
			value = val;
		} 
	}
	#endregion
}
