/*
 * Keeps one persistent object across scenes that holds the game's progress for 200 normal and 12
 * hidden levels, along with player statistics, sound and vibration options, colour settings and ad
 * counters. Awake builds the level and status arrays first. It then either copies saved values
 * into them or writes the defaults, and finally points the current level at the highest unlocked
 * one. Gameplay calls such as addShot, addHit, setPassedForLevel and skipLevel change this
 * in-memory state. Level changes are saved at once, while the shot and hit counters are written by
 * saveShotsHitsInfo, saveHitsInRowInfo and the pause handler. A coroutine adds play time every 30
 * seconds, and totals and records are also sent to leaderboards through PlayStoreManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using DG.Tweening;

public class LevelManager : MonoBehaviour {

	#region ZMIENNE

	public const int MAX_LEVEL = 200;
	/// <summary>
	/// A skip is offered only once the attempt count exceeds this, so from the third attempt on a
	/// level.
	/// </summary>
	private const int SKIP_AFTER_ATTEMPTS = 2;
	public const int MAX_HIDDEN_LEVEL = 12;

	/// <summary>
	/// Set by the first Awake; any later copy of this object destroys itself, so there is one
	/// shared instance.
	/// </summary>
	public static LevelManager Instance;

	public static bool forDevs = true;

	[HideInInspector]
	private Level[] levels = new Level[212];

	/// <summary>
	/// 1-based number of the normal level being played; currMaxLevel is the highest unlocked normal
	/// level, as found by findCurrentLevel.
	/// </summary>
	private ObscuredInt actNumLevel;
	private ObscuredInt currMaxLevel;

	//hidden
	private int actHiddenLevel;
	public bool isHiddenLevel = false;
	//end

	private bool adFree;

	/// <summary>
	/// Parallel to levels: index n - 1 holds the progress of level n; initLevelsStatuses fills
	/// every slot before anything reads it.
	/// </summary>
	private LevelStatus[] levelsStatus = new LevelStatus[212];

	private string setActualLevelMsgError = string.Empty;

	/// <summary>
	/// Stays 5 only when there is no save file; otherwise loadUndoFromSave replaces it.
	/// </summary>
	private ObscuredInt undo = 5;

	private bool music = true;
	private bool soundEffects = true;
	private bool vibra = true;

	private bool defaultColors = true;
	private ColorsPack customColors;
	private SocialShare mySocialShares = new SocialShare();


	private ObscuredInt allShots = 0;
	private ObscuredInt allHits = 0;
	private ObscuredInt mostHitsInRow = 0;
	private ObscuredInt actHitsInRow = 0;
	private ObscuredInt usedUndo = 0;
	private ObscuredInt watchedAds = 0;

	private int globalPlayTime;
	/// <summary>
	/// Seconds counted in this session in 30-second steps. globalPlayTime is only loaded and never
	/// advanced, so every save writes the sum of the two.
	/// </summary>
	private int playTime;
	private const int playTimerFreq = 30; //sec

	/// <summary>
	/// Set when the in-a-row record grows so that saveHitsInRowInfo writes the record to the save
	/// only when it changed.
	/// </summary>
	private bool saveMostHitsInRowFlag = false;

	/// <summary>
	/// Failures counted toward an interstitial ad; showAdAfterFollowFails compares it with
	/// showInterstitialFailsLimit, which resetFollowFailsCounter rerolls.
	/// </summary>
	private int followFails = 0;
	private int showInterstitialFailsLimit = 5;

	private ObscuredInt allSquares = 0;
	private ObscuredInt allCircles = 0;
	private ObscuredInt allTriangles = 0;
	private bool sharedScreenshot;
	private bool sharedStats;

	#endregion


	/// <summary>
	/// 1-based level numbers that initLevels flags IsRank; only these levels yield a best time from
	/// getBestTimeForRankLevel and count in sumRankLevelsImproveBestTime.
	/// </summary>
	private static List<int> ranks = new List<int> {
		21,28,35,43,45,50,
		57,59,63,70,72,
		77,82,86,92,94,
		100,101,104,113,116,
		121,123,127,134,136,
		139,146,150,152,158,
		162,166,171,178,179,
		185,186,189,192,193,
		195,199
	};

	public bool showedPauseTip = false;
	public bool showedHelpWindow = false;

	/// <summary>
	/// One value per hidden level, in order: initLevels copies entry i - MAX_LEVEL into the Secret
	/// of level slot i, and checkSecretCode compares against it.
	/// </summary>
	private static List<long> secrets = new List<long> {
		39399,
		399304461,
		330236,
		2824349,
		20346756,
		1825171,
		127760,
		3506598,
		1929752,
		1803502,
		225436,
		209856
	};


	#region Unity Functions

	void Awake()
	{
		// Re-keys the obscured counters before the singleton check, so this also runs on a
		// duplicate that is about to be destroyed.
		randomizeVars();

		if (Instance) {
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);

		Instance = this;

		// Statuses must exist before loading, because loadLevelsStatusesFromSave copies fields
		// into these objects instead of replacing them.
		initLevelsStatuses();
		initLevels();

		SaveManager saveManager = SaveManager.Instance;
		if (saveManager.existsSaveFile()) {
			loadLevelsStatusesFromSave();
			loadUndoFromSave();
			loadOptionsSettingsFromSave();
			loadAdFreeFromSave();
			loadPlayTimeFromSave();
			loadAllShotsFromSave();
			loadAllHitsFromSave();
			loadMostHitsInRowFromSave();
			loadActHitsInRowFromSave();
			loadAllCirclesFromSave();
			loadAllTrianglesFromSave();
			loadAllSquaresFromSave();
			loadShareStatsFromSave();
			loadShareScreenshotFromSave();
			loadDefaultColorsState();
			loadCustomColors();
			loadShowedHelpFromSave();
			loadWatchedAdsFromSave();
			loadUsedUndoFromSave();
			loadSocialShares();
		} else {
			// With no save file, the defaults (only level 1 available, the starting undo count, an
			// empty share record) are written so the next launch finds a save.
			saveLevelsStatuses();

			saveUndo();
			saveSocialShares();
		}

		// The maximum is found from the loaded availability flags, and then the player starts on
		// it; for example, if levels 1 to 9 are open, play begins at level 9.
		setCurrMaxLevel();
		setActualLevelEqualsMaxLevel();
	}

	void Start() {
		DOTween.Init ();
		// Runs after Awake has set actNumLevel, so the first ad limit already depends on the
		// starting level.
		resetFollowFailsCounter();
		StartCoroutine("playTimer");
	}

	void randomizeVars()
	{
		// Picks a fresh key and re-encrypts each listed ObscuredInt with it, so the stored
		// in-memory bytes differ between launches; usedUndo is not in this list.
		ObscuredInt.SetNewCryptoKey(UnityEngine.Random.Range(100000, 999999));
		undo.ApplyNewCryptoKey();
		allShots.ApplyNewCryptoKey();
		allHits.ApplyNewCryptoKey();
		mostHitsInRow.ApplyNewCryptoKey();
		actHitsInRow.ApplyNewCryptoKey();
		actNumLevel.ApplyNewCryptoKey();
		currMaxLevel.ApplyNewCryptoKey();
		allSquares.ApplyNewCryptoKey();
		allTriangles.ApplyNewCryptoKey();
		allCircles.ApplyNewCryptoKey();

		watchedAds.ApplyNewCryptoKey();
	}

	private IEnumerator playTimer()
	{
		while (true) {
			yield return new WaitForSeconds(playTimerFreq);
			playTime += playTimerFreq;
			//check if user is not in game scene so save data and check adConfig
			if (PlayManager.Instance == null || PlayManager.Instance.gameIsStopped()) {
				savePlayTimeStatus();
				AdManager.Instance.checkAdSystems();
			}
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Called both when the app is paused and when it resumes, since pauseStatus is ignored.
		saveAllOnMinimize();
	}

	#endregion


	#region public functions

	//aktualizujemy maks dostepny poziom
	public void setCurrMaxLevel()
	{
		// Used after any change to availability, so getCurrMaxLevel and the range check in
		// setActualLevelEqualsCustomLevel see the new maximum.
		currMaxLevel = findCurrentLevel();
	}

	//ustawiamy na konkretny poziom
	public bool setActualLevelEqualsCustomLevel(int customLevel)
	{
		// Numbers above MAX_LEVEL are stored as the hidden level and accepted without checking
		// availability; normal levels must lie in 1 to currMaxLevel and be available.
		if (customLevel > MAX_LEVEL) {
			actHiddenLevel = customLevel;
			return true;
		}

		if (customLevel > currMaxLevel || customLevel < 1) {
			setActualLevelMsgError = "Level is out of range [1 - " + currMaxLevel + "]";
			return false;
		}
		else if (!isLevelAvailable(customLevel)) {
			setActualLevelMsgError = "Level unavailable!";
			return false;
		}

		actNumLevel = customLevel;
		return true;
	}

	//ustawiamy na maks dostepny poziom
	public void setActualLevelEqualsMaxLevel()
	{
		actNumLevel = currMaxLevel;
	}

	//ustawiamy na kolejny dostepny poziom
	private void setActualLevelEqualsNextLevel()
	{
		// Moves forward one level only if the next one is unlocked; at MAX_LEVEL, or with a locked
		// next level, actNumLevel stays as it is.
		if (actNumLevel < LevelManager.MAX_LEVEL) {
			int nextLevel = actNumLevel + 1;

			if (!isLevelAvailable(nextLevel)) {
				return;
			}

			actNumLevel = nextLevel;
		}
	}

	//pobieramy aktualny poziom
	public int getActHiddenLevel()
	{
		return actHiddenLevel;
	}

	//pobieramy aktualny poziom
	public int getActNumLevel()
	{
		// An out-of-range value is reported as level 1 instead of being passed on.
		if (actNumLevel >= 1 && actNumLevel <= LevelManager.MAX_LEVEL) {
			return actNumLevel;
		}

		return 1;
	}

	//pobieramy poziom, ktory chcemy
	public Level getLevelPack(int levelNum)
	{
		if (levelNum >= 1 && levelNum <= LevelManager.MAX_LEVEL) {
			return levels[levelNum-1];
		}

		return null;
	}

	//pobieramy poziom aktualny wedlug indeksu (dowolnego)
	public Level getActLevelPack(bool normal = true)
	{
		// The hidden branch indexes with the raw level number stored by
		// setActualLevelEqualsCustomLevel, so hidden level 205 reads slot 204.
		return normal ? levels[actNumLevel - 1] : levels[actHiddenLevel - 1];
	}

	//sprawdzamy czy aktualny poziom przeszedl,ew rozwazenie czy nie przeniesc gdzies indziej  
	public bool isLevelPassed()
	{
		return levelsStatus[actNumLevel - 1].IsPassed;
	}

	//pobieramy najlepszy czas z danego poziomu
	public float getLevelBestTime() {
		return levelsStatus[actNumLevel - 1].BestTime;
	}

	//zapisujemy najlepszy czas z danego poziomu
	public void setLevelBestTime(float newBestTime, bool isNewRecord) {
		if (isNewRecord) {
			levelsStatus[actNumLevel - 1].BestTime = newBestTime;
			levelsStatus[actNumLevel - 1].ImproveBestTimeQuantity++;
		}

		// Seconds become whole milliseconds for the leaderboard, for example 12.3456 becomes
		// 12345; the score is submitted even when it is not a new record.
		long newBestTimeLong = (long)Mathf.Floor(newBestTime * 1000);
		// For level 14 the board id is "leaderboard_level_14_best_times".
		PlayStoreManager.Instance.submitScoreForLeaderboard("leaderboard_level_" + actNumLevel + "_best_times", newBestTimeLong);
	}

	//pobieramy ilość prób dla konkretnego levela
	public int getAttemptsCounterForLevel(int levelNum)
	{
		return levelsStatus[levelNum-1].Attempt;
	}

	//aktualizujemy licznik prob o jeden? na aktualnym poziomie
	public int actualizeAttemptsCounter()
	{
		// Pre-increment returns the new count, so the first attempt on a level returns 1.
		return ++levelsStatus[actNumLevel - 1].Attempt;
	}

	//aktualizujemy licznik prob o jeden? na hidden aktualnym poziomie
	public int actualizeHiddenAttemptsCounter()
	{
		return ++levelsStatus[actHiddenLevel - 1].Attempt;
	}

	//pobieramy aktualny max dostepny poziom
	public int getCurrMaxLevel()
	{
		if (currMaxLevel >= 1 && currMaxLevel <= LevelManager.MAX_LEVEL) {
			return currMaxLevel;
		}

		return 1;
	}

	public bool isDefaultColors() {
		return defaultColors;
	}

	public ColorsPack getCustomColors() {
		return customColors;
	}

	public bool checkAllPassedLevelsFromRange(int rangeNumber) {
		// Range n covers levels 25(n-1)+1 to 25n; for example range 2 checks levels 26 to 50,
		// which are indices 25 to 49.
		int minLevel = (rangeNumber - 1) * 25 + 1;
		int maxLevel = rangeNumber * 25;

		for (int i = minLevel - 1; i < maxLevel; i++) {
			if (!levelsStatus[i].IsPassed) {
				return false;
			}
		}

		return true;
	}

	public void saveGroupLevelsTotalShots(int rangeNumber) {
		// Sums AllShots over the whole 25-level range; passed status is not checked here.
		int totalShoots = countAllShotsFromPassedLevelsFromRange(rangeNumber);

		int minLevel = (rangeNumber - 1) * 25 + 1;
		int maxLevel = rangeNumber * 25;

		// With rangeNumber 3 the leaderboard id ends in "5175", the board the other scripts read.
		string leaderboard = "leaderboard_shots_to_complete_levels_" + minLevel + maxLevel;

		PlayStoreManager.Instance.submitScoreForLeaderboard(leaderboard, totalShoots);
	}

	public int countAllShotsFromPassedLevelsFromRange(int rangeNumber) {
		int sumShots = 0;

		int minLevel = (rangeNumber - 1) * 25 + 1;
		int maxLevel = rangeNumber * 25;

		for (int i = minLevel - 1; i < maxLevel; i++) {
			sumShots += levelsStatus[i].AllShots;
		}

		return sumShots;
	}

	//sprawdzamy aktualny poziom
	private int findCurrentLevel()
	{
		int level = 1;

		// Takes the highest available index rather than the first gap, so with levels 1 to 5 and 9
		// available the result is 9; with nothing available it stays 1.
		for (int i = 0; i < LevelManager.MAX_LEVEL; i++) {
			if (levelsStatus[i].IsAvailable)
				level = i + 1;
		}

		return level;
	}

	public bool isAllLevelsUnlocked()
	{
		for (int i = 0; i < LevelManager.MAX_LEVEL; i++) {
			if (!levelsStatus[i].IsAvailable)
				return false;
		}

		return true;
	}



	public void discoverHiddenLevel(int levelNum)
	{
		// Only levels 201 to 212 can be discovered this way; other numbers are ignored.
		if (levelNum > MAX_LEVEL && levelNum <= 212) {
			levelsStatus[levelNum - 1].IsAvailable = true;
		}
	}

	public int checkSecretCode(long secretCode)
	{
		// Integer division truncates, so for example inputs 190 to 208 all reduce to 5 before
		// being compared with the hidden levels' Secret values.
		long code = (secretCode / 19) - 5;
		int levelNumToReturn = -1;

		for (int i = MAX_LEVEL; i < 212; i++) {
			if (levels[i].Secret == code) {
				if (levelsStatus[i].IsAvailable) {
					// A match returns the level number times ten when the level is already
					// discovered and the plain number when it is not, for example 2040 or 204; -1
					// means no match.
					return ((i + 1) * 10);
				} else {
					return (i + 1);
				}
			}
		}

		return levelNumToReturn;
	}

	public bool isHiddenAvailable(int hiddenLevel)
	{
		if (hiddenLevel >= 1 && hiddenLevel <= LevelManager.MAX_HIDDEN_LEVEL) {
			// Hidden level h, from 1 to 12, is stored at index MAX_LEVEL + h - 1, so hidden level
			// 1 is slot 200.
			var hiddenLevelStatus = levelsStatus[LevelManager.MAX_LEVEL + hiddenLevel - 1];
			if (hiddenLevelStatus != null) {
				return hiddenLevelStatus.IsAvailable;
			}
		}

		return false;
	}

	//sprawdzamy czy dany level jest juz dostepny, wiec mozna na niego przejsc
	public bool isLevelAvailable(int level)
	{
		if (level >= 1 && level <= LevelManager.MAX_LEVEL) {
			var levelStatus = levelsStatus[level - 1];
			if (levelStatus != null) {
				return levelStatus.IsAvailable;
			}
		}

		return false;
	}

	public bool isLevelSkipped(int level)
	{
		if (level >= 1 && level <= LevelManager.MAX_LEVEL) {
			var levelStatus = levelsStatus[level-1];
			if (levelStatus != null) {
				// A level that was skipped and later passed no longer counts as skipped.
				return levelStatus.IsSkipped && !levelStatus.IsPassed;
			}
		}

		return false;
	}



	public bool isLevelSkipable(int level)
	{
		// The upper bound is exclusive, so the last normal level is never skippable.
		if (level >= 1 && level < LevelManager.MAX_LEVEL) {
			var levelStatus = levelsStatus[level-1];

			if (levelStatus != null && !levelStatus.IsSkipped && !levelStatus.IsPassed) {
				return true;
			}
		}
			
		return false;
	}

	public bool skipLevel(int level)
	{
		LevelStatus actLevelStatus = levelsStatus[level-1];
		// Marks the level skipped, unlocks the one after it, and moves actNumLevel forward by one.
		// The move starts from actNumLevel rather than from the level argument.
		if (actLevelStatus != null && !actLevelStatus.IsSkipped) {
			actLevelStatus.IsSkipped = true;

			// For MAX_LEVEL the skip flag is set, but nothing is unlocked or saved, and the call
			// returns false.
			if (level < LevelManager.MAX_LEVEL) {
				LevelStatus nextLevelStatus = levelsStatus[level];
				if (nextLevelStatus != null) {
					nextLevelStatus.IsAvailable = true;
				}

				setActualLevelEqualsNextLevel();
				setCurrMaxLevel();
				saveLevelsStatuses();

				return true;
			}
		}

		return false;
	}



	public void saveLevelsStatusesAfterFail()
	{
		saveLevelsStatuses();
	}

	#region UNDO

	//wczytujemy opcje dzwieku z save managera
	private void loadOptionsSettingsFromSave()
	{
		SaveManager saveManager = SaveManager.Instance;

		music = saveManager.loadMusicSetting();
		soundEffects = saveManager.loadEffectsSetting();
		vibra = saveManager.loadVibraSetting();
	}

	public int getUndo()
	{
		return undo;
	}

	private void loadUndoFromSave()
	{
		// The value from the save gets a random key at once, so the encrypted form differs from
		// the one used while loading.
		undo = SaveManager.Instance.loadUndoQuantity();
		undo.RandomizeCryptoKey();
	}

	private void saveUndo()
	{
		SaveManager.Instance.saveUndoQuantity(undo);
	}

	public void setAdFree()
	{
		adFree = true;
		saveAdFreeStatus();
	}

	public bool isAdFree()
	{
		return adFree;
	}

	private void loadAdFreeFromSave()
	{
		adFree = SaveManager.Instance.loadAdFreeState();
	}

	private void saveAdFreeStatus()
	{
		SaveManager.Instance.saveAdFree(adFree);
	}

	private void loadPlayTimeFromSave()
	{
		globalPlayTime = SaveManager.Instance.loadGlobalPlayTime();
	}

	public bool showShareExclamation() {
		// Before any load or save the share record can be missing, and then no exclamation is
		// shown.
		if (mySocialShares == null)
			return false;

		return mySocialShares.showExclamation();
	}

	public SocialShare getSocialShares() {
		return mySocialShares;
	}



	private void loadSocialShares() {
		mySocialShares = SaveManager.Instance.loadSocialShares();
	}

	public void saveSocialShares() {
		if (mySocialShares != null) {
			SaveManager.Instance.saveSocialShares(mySocialShares);
		}
	}

	private void loadDefaultColorsState() {
		defaultColors = SaveManager.Instance.loadDefaultColorsState();
	}

	private void loadCustomColors() {
		customColors = SaveManager.Instance.loadCustomColors();
	}

	public void setDefaultColors() {
		defaultColors = true;
		// Custom colours are cleared both in memory and in the save, so the next launch starts
		// with the defaults too.
		customColors = null;
		SaveManager.Instance.saveDefaultColorsState(true);
		SaveManager.Instance.resetCustomColors();
	}

	public void setCustomColors(ColorsPack myColors) {
		defaultColors = false;
		customColors = myColors;
		SaveManager.Instance.saveDefaultColorsState(false);
		SaveManager.Instance.saveCustomColors(myColors);
	}

	private void loadAllShotsFromSave() {
		allShots = SaveManager.Instance.loadAllShots();
	}

	private void loadAllHitsFromSave() {
		allHits = SaveManager.Instance.loadAllHits();
	}

	private void loadAllCirclesFromSave() {
		allCircles = SaveManager.Instance.loadAllCircles();
	}

	private void loadAllTrianglesFromSave() {
		allTriangles = SaveManager.Instance.loadAllTriangles();
	}

	private void loadAllSquaresFromSave() {
		allSquares = SaveManager.Instance.loadAllSquares();
	}

	private void loadMostHitsInRowFromSave() {
		mostHitsInRow = SaveManager.Instance.loadMostHitsInRow();
	}

	private void loadActHitsInRowFromSave() {
		actHitsInRow = SaveManager.Instance.loadActHitsInRow();
	}

	private void loadShareStatsFromSave() {
		sharedStats = SaveManager.Instance.loadShareStats();
	}

	private void loadShowedHelpFromSave() {
		showedHelpWindow = SaveManager.Instance.loadShowedHelp();
	}

	private void loadWatchedAdsFromSave() {
		watchedAds = SaveManager.Instance.loadWatchedAds();
	}

	public void setNewWatchedAd() {
		// Each watched ad is saved at once instead of waiting for the pause save.
		watchedAds++;
		SaveManager.Instance.saveWatchedAds(watchedAds);
	}

	private void loadUsedUndoFromSave() {
		usedUndo = SaveManager.Instance.loadUsedUndo();
	}

	public void setNewUsedUndo() {
		usedUndo++;
		SaveManager.Instance.saveUsedUndo(usedUndo);
	}

	public void setShareStats() {
		// The flag only ever goes from false to true here and is saved just on that change;
		// resetGameProgress is the place that clears it.
		if (!sharedStats) {
			sharedStats = true;
			SaveManager.Instance.saveShareStatsState(sharedStats);
		}
	}

	public bool getSharedStats() {
		return sharedStats;
	}

	private void loadShareScreenshotFromSave() {
		sharedScreenshot = SaveManager.Instance.loadShareScreenshot();
	}

	public void setShareScreenshot() {
		if (!sharedScreenshot) {
			sharedScreenshot = true;
			SaveManager.Instance.saveShareScreenshotState(sharedScreenshot);
		}
	}

	public bool getSharedScreenshots() {
		return sharedScreenshot;
	}


	#endregion

	private void savePlayTimeStatus()
	{
		// Writes the total of loaded time and session time without changing either field, so
		// repeated saves do not double count.
		SaveManager.Instance.saveGlobalPlayTime(globalPlayTime + playTime);
	}


	public void saveShotsHitsInfo() {
		SaveManager.Instance.saveAllShots(allShots);
		SaveManager.Instance.saveAllHits(allHits);
		SaveManager.Instance.saveAllCircles(allCircles);
		SaveManager.Instance.saveAllTriangles(allTriangles);
		SaveManager.Instance.saveAllSquares(allSquares);

		PlayStoreManager.Instance.submitScoreForLeaderboard("leaderboard_total_shots", allShots);
		PlayStoreManager.Instance.submitScoreForLeaderboard("leaderboard_total_hits", allHits);
	}

	public void saveHitsInRowInfo() {
		// The record goes to the leaderboard on every call, while the save file is written only
		// when addHitInRow or resetGameProgress set the flag.
		PlayStoreManager.Instance.submitScoreForLeaderboard("leaderboard_most_hits_in_a_row", mostHitsInRow);

		if (saveMostHitsInRowFlag) {
			SaveManager.Instance.saveMostHitsInRow (mostHitsInRow);
			saveMostHitsInRowFlag = false;
		}

		SaveManager.Instance.saveActHitsInRow(actHitsInRow);
	}

	//wyrzucamy co wazne przy minimalizacji
	private void saveAllOnMinimize()
	{
		// Order does not matter between these: each writes its own save entries from the current
		// in-memory values.
		saveShotsHitsInfo();
		saveHitsInRowInfo();
		savePlayTimeStatus();
		saveLevelsStatuses();
	}
		

	//sprawdzamy czy muzyka wlaczona
	public bool musicOn()
	{
		return music;
	}

	//wlaczamy/wylaczamy muzyke
	public void toggleMusicState()
	{
		music = !music;

		// Music is stopped or started right away, and the change is reported to analytics before
		// the new state is saved.
		if (!music) {
			MusicController.Instance.stopBgMusic();
			AnalyticsManager.sendDesignEvent("gui:options:music:off");
		} else {
			MusicController.Instance.playBgMusic();
			AnalyticsManager.sendDesignEvent("gui:options:music:on");
		}

		saveMusicState();
	}

	//sprawdzamy czy efekty dzwiekowe wlaczone
	public bool soundEffectsOn()
	{
		return soundEffects;
	}

	//wlaczamy/wylaczamy efekty dzwiekowe
	public void toggleSoundEffectsState()
	{
		soundEffects = !soundEffects;
		saveEffectsState();

		if (soundEffects) {
			AnalyticsManager.sendDesignEvent("gui:options:effects:on");
		} else {
			AnalyticsManager.sendDesignEvent("gui:options:effects:off");
		}
	}

	//sprawdzamy czy wibracje wlaczone
	public bool vibraOn()
	{
		return vibra;
	}

	//wlaczamy/wylaczamy wibracje
	public void toggleVibraState()
	{
		vibra = !vibra;
		saveVibraState();

		if (vibra) {
			AnalyticsManager.sendDesignEvent("gui:options:vibra:on");
		} else {
			AnalyticsManager.sendDesignEvent("gui:options:vibra:off");
		}
	}

	public void changeUndoQuantity(int undoChangeQuantity)
	{
		// The result is clamped at zero, for example 2 undos with a change of -5 leaves 0; the
		// value is then re-keyed and saved.
		int actUndoVal = undo + undoChangeQuantity;
		if (actUndoVal < 0) {
			actUndoVal = 0;
		}

		undo = actUndoVal;
		ObscuredInt.SetNewCryptoKey(UnityEngine.Random.Range(100000, 999999));
		undo.ApplyNewCryptoKey();

		saveUndo();
	}

	//zapisujemy stan muzyki
	private void saveMusicState()
	{
		SaveManager.Instance.saveMusicSetting(music);
	}

	//zapisujemy stan efektow dzwiekowych
	private void saveEffectsState()
	{
		SaveManager.Instance.saveEffectsSetting(soundEffects);
	}

	//zapisujemy stan wibracji
	private void saveVibraState()
	{
		SaveManager.Instance.saveVibraSetting(vibra);
	}


	//wczytujemy stany poziomow z save managera
	private void loadLevelsStatusesFromSave()
	{
		// A missing save leaves the defaults from initLevelsStatuses. Null entries are skipped,
		// and entries beyond 212 are ignored.
		LevelStatus[] loadedLevels = SaveManager.Instance.loadLevelsStatuses();
		if (loadedLevels == null) {
			return;
		}

		for (int i = 0; i < loadedLevels.Length; i++) {
			var loadedLevel = loadedLevels[i];
			if (loadedLevel == null) {
				continue;
			}

			if (i < 212) {
				levelsStatus[i].IsAvailable = loadedLevels[i].IsAvailable;
				levelsStatus[i].IsPassed = loadedLevels[i].IsPassed;
				levelsStatus[i].IsSkipped = loadedLevels[i].IsSkipped;
				levelsStatus[i].Attempt = loadedLevels[i].Attempt;
				levelsStatus[i].IsPassedFirstTry = loadedLevels[i].IsPassedFirstTry;
				levelsStatus[i].PassedQuantity = loadedLevels[i].PassedQuantity;
				levelsStatus[i].AllShots = loadedLevels[i].AllShots;
				levelsStatus[i].BestTime = loadedLevels[i].BestTime;
				levelsStatus[i].ImproveBestTimeQuantity = loadedLevels[i].ImproveBestTimeQuantity;
			}
		}
	}




	//sprawdzamy czy aktualnie mozemy przeskoczyc dany poziom
	public bool isSkipAvailable()
	{
		// Level 1 and the last level never allow a skip. The current level must be unpassed, must
		// have more than SKIP_AFTER_ATTEMPTS attempts, and its successor must still be locked.
		if (actNumLevel > 1 && actNumLevel < MAX_LEVEL) {
			var actLevelStatus = levelsStatus[actNumLevel - 1];

			if (!actLevelStatus.IsPassed && actLevelStatus.Attempt > SKIP_AFTER_ATTEMPTS) {
				var nextLevelStatus = levelsStatus[actNumLevel];
				if (nextLevelStatus != null && !nextLevelStatus.IsAvailable) {
					return true;
				}
			}
		}

		return false;
	}

	//zapisujemy stany poziomow pod save managerem
	private void saveLevelsStatuses()
	{
		SaveManager.Instance.saveLevelsStatuses(levelsStatus);
	}

	//zwiekszamy globalna ilosc strzalow i strzalow na aktualnym poziomie
	public void addShot(int levelNumber)
	{
		allShots++;
		// The caller passes the level number, so shots can be booked on a level other than
		// actNumLevel.
		levelsStatus[levelNumber - 1].AddShot();
	}

	public void addHit(ShapeType shape)
	{
		allHits++;
		if (shape == ShapeType.CIRCLE) {
			allCircles++;
		} else if (shape == ShapeType.SQUARE) {
			allSquares++;
		} else if (shape == ShapeType.TRIANGLE) {
			allTriangles++;
		}
			

		// Every hit, whatever its shape, extends the current streak; resetActHitInRow ends the
		// streak.
		addHitInRow();
	}

	private void addHitInRow()
	{
		actHitsInRow++;

		if (actHitsInRow > mostHitsInRow) {
			mostHitsInRow = actHitsInRow;
			saveMostHitsInRowFlag = true;
		}
	}

	public void resetActHitInRow()
	{
		actHitsInRow = 0;
	}

	public bool showAdAfterFollowFails() {
		return followFails >= showInterstitialFailsLimit;
	}

	public void addFollowFails() {
		// While ad-free, the counter stops growing, so no new ad threshold is reached.
		if (!adFree) {
			followFails++;
		}
	}

	public void resetFollowFailsCounter() {
		followFails = 0;
		// Random.Range with ints excludes the maximum, so levels up to 25 get a limit of 5 to 7.
		// Level 120, for example, falls in the over-100 band and gets 11 to 15.
		int randLimitMin = 5;
		int randLimitMax = 8;

		if (actNumLevel > 150) {
			randLimitMin = 13;
			randLimitMax = 18;
		} else if (actNumLevel > 100) {
			randLimitMin = 11;
			randLimitMax = 16;
		} else if (actNumLevel > 50) {
			randLimitMin = 9;
			randLimitMax = 14;
		} else if (actNumLevel > 25) {
			randLimitMin = 7;
			randLimitMax = 11;
		}

		showInterstitialFailsLimit = UnityEngine.Random.Range(randLimitMin, randLimitMax);
	}

	//sumujemy wszystkie strzaly z poziomow i z puli
	public int sumShots()
	{
		return allShots;
	}

	public int sumHits()
	{
		return allHits;
	}

	public int getMostHitsInRow() {
		return mostHitsInRow;
	}

	public int getAllCircles() {
		return allCircles;
	}

	public int getAllTriangles() {
		return allTriangles;
	}

	public int getAllSquares() {
		return allSquares;
	}

	public int getWatchedAds() {
		return watchedAds;
	}

	public int getUsedUndo() {
		return usedUndo;
	}

	//podliczamy ile mamy juz przejsc poziomow
	public int sumPassedLevels()
	{
		int sum = 0;

		for (int i = 0; i < LevelManager.MAX_LEVEL; i++) {
			// Only normal levels are counted, and each must be both available and passed.
			if (levelsStatus[i].IsAvailable && levelsStatus[i].IsPassed) {
				sum++;
			}
		}

		return sum;
	}

	//podliczamy sume prob na wszystkich poziomach, tak samo dla wszystkich strzalow i hitow
	public int sumAttempts()
	{
		int sum = 0;

		for (int i = 0; i < LevelManager.MAX_LEVEL; i++) {
			// Attempts on locked levels are left out of the total.
			if (levelsStatus[i].IsAvailable) {
				sum += levelsStatus[i].Attempt;
			}
		}

		return sum;
	}

	//podliczamy ile przeszedlem levelow od razu/ mi w pierwszej porbie
	public int sumLevelsPassedFirstAttempt()
	{
		int sum = 0;

		for (int i = 0; i < LevelManager.MAX_LEVEL; i++) {
			if (levelsStatus[i].IsAvailable && levelsStatus[i].IsPassed && levelsStatus[i].IsPassedFirstTry) {
				sum++;
			}
		}

		return sum;
	}

	public int sumLevelsPassedMoreThanOnce()
	{
		int sum = 0;

		for (int i = 0; i < LevelManager.MAX_LEVEL; i++) {
			if (levelsStatus[i].IsAvailable && levelsStatus[i].IsPassed && levelsStatus[i].PassedQuantity > 1) {
				sum++;
			}
		}

		return sum;
	}

	public int sumRankLevelsImproveBestTime() {
		int sum = 0;

		for (int i = 0; i < LevelManager.MAX_LEVEL; i++) {
			// Counts rank levels whose best time was improved more than once.
			if (levels[i].IsRank && levelsStatus[i].IsAvailable && levelsStatus[i].IsPassed && levelsStatus[i].ImproveBestTimeQuantity > 1) {
				sum++;
			}
		}

		return sum;
	}

	public string getGlobalPlayTime()
	{
		int allPlayTime = globalPlayTime + playTime;

		// playTime holds the seconds of this session not yet folded into globalPlayTime. The sum
		// is shown as whole hours and two-digit minutes, for example 3725 s becomes "1h 02m" and
		// 90000 s becomes "25h 00m".
		int minutes = allPlayTime / 60 % 60;
		int hours = allPlayTime / 3600;
		return hours.ToString() + "h " + minutes.ToString("00") + "m";
	}

	public void showLevelStats(int level)
	{
		LevelStatus stats = levelsStatus[level - 1];
	}

	public bool levelAvailable(int level)
	{
		if (level < 1 || level > LevelManager.MAX_LEVEL) {
			return false;
		}

		return levelsStatus[level - 1].IsAvailable;
	}

	public float getBestTimeForRankLevel(int level)
	{
		if (level < 1 || level > LevelManager.MAX_LEVEL) {
			return -1f;
		}

		if (!levels[level - 1].IsRank) {
			return -1f;
		}

		LevelStatus levelStatus = levelsStatus[level - 1];
		return levelStatus.BestTime;
	}

	public bool isFirstLevelPassed(int levelNum) {
		LevelStatus level = levelsStatus[levelNum - 1];

		// True only on the first pass, when PassedQuantity is exactly 1; later passes return
		// false.
		if (level.PassedQuantity == 1) {
			return true;
		}

		return false;
	}

	public int howManyGiftUndo(int level) {
		// Gifts come only on every fifth level, only on its first pass, and only once at least
		// that many levels are passed. Level 35 gives 1, 125 gives 2, and 50, 100 and 150 give 3,
		// 5 and 7.
		if (level % 5 != 0) {
			return 0;
		}

		LevelStatus levelStatus = levelsStatus[level - 1];
		if (levelStatus.PassedQuantity > 1) {
			return 0;
		}
		if (sumPassedLevels() < level) {
			return 0;
		}

		int giftUndo = 0;
		if (level == 50) {
			giftUndo = 3;
		} else if (level == 100) {
			giftUndo = 5;
		} else if (level == 150) {
			giftUndo = 7;
		} else {
			if (level < 100) {
				giftUndo = 1;
			} else {
				giftUndo = 2;
			}
		}

		return giftUndo;
	}

	public void setPassedForLevel(int level)
	{
		// Hidden levels are accepted too, but only normal levels below MAX_LEVEL unlock a
		// successor and move the current level.
		if (level >= 1 && level <= 212) {
			LevelStatus levelStatus = levelsStatus[level - 1];
			bool saveFlag = true;

			// The count rises on every pass, so the first pass leaves it at 1, which
			// isFirstLevelPassed relies on.
			levelStatus.PassedQuantity ++;

			if (!levelStatus.IsPassed) {
				//first pass
				levelStatus.IsPassed = true;
				// First-try status needs exactly one attempt at the moment of the first pass.
				if (levelStatus.Attempt == 1) {
					levelStatus.IsPassedFirstTry = true;
				}

				if (PlayStoreManager.Instance.isStoreConnected()) {
					int passedLevels = Instance.sumPassedLevels();
					int passedFirstAttempt = Instance.sumLevelsPassedFirstAttempt();

					PlayStoreManager.Instance.submitScoreForLeaderboard("leaderboard_completed_levels", passedLevels);
					PlayStoreManager.Instance.submitScoreForLeaderboard("leaderboard_passed_at_first_attempt", passedFirstAttempt);
				}
			}

			if (level < LevelManager.MAX_LEVEL) {
				if (!levelsStatus[level].IsAvailable) {
					levelsStatus[level].IsAvailable = true;
					saveFlag = true;
				}

				// The unlock comes first, so moving to the next level succeeds when actNumLevel is
				// the level just passed.
				setActualLevelEqualsNextLevel();
				setCurrMaxLevel();
			}

			if (saveFlag) {
				saveLevelsStatuses();
			}
		}
	}



	public void restoreSkipLevels(List<int> skipList)
	{
		int maxSkippedLevelNum = 0;
		
		for (int i = 0; i < skipList.Count; i++) {
			int skippedLevel = skipList[i];
			
			levelsStatus[skippedLevel-1].IsSkipped = true;
			if (skippedLevel > maxSkippedLevelNum) {
				maxSkippedLevelNum = skippedLevel;
			}
		}

		// Capping at 199 keeps the unlock loop within the 200 normal slots.
		if (maxSkippedLevelNum >= LevelManager.MAX_LEVEL) {
			maxSkippedLevelNum = 199;
		}

		int unlockedLevels = 0;

		// Index maxSkippedLevelNum is the level after the highest skipped one, so skips {3, 7}
		// open levels 1 to 8; a cap of 199 opens all 200.
		for (int i = 0; i <= maxSkippedLevelNum; i++) {
			if (!levelsStatus[i].IsAvailable) {
				levelsStatus[i].IsAvailable = true;
				unlockedLevels++;
			}
		}

		if (unlockedLevels > 0) {
			setCurrMaxLevel();
			setActualLevelEqualsMaxLevel();
			saveLevelsStatuses();
		}
	}

	public void unlockAllLevels()
	{
		for (int i = 0; i < LevelManager.MAX_LEVEL; i++) {
			levelsStatus[i].IsAvailable = true;
			// Levels 2 to 199 are flagged skipped, while level 1 and the last level keep their
			// skip flags.
			if (i >= 1 && i < 199) {
				levelsStatus[i].IsSkipped = true;
			}
		}

		setCurrMaxLevel();
		setActualLevelEqualsMaxLevel();
		saveLevelsStatuses();
	}

	#endregion


	#region inne funkcje

	//inicjalizujemy poszczegolne statusy poziomów jako obiekty w random access memory
	private void initLevelsStatuses()
	{
		for (int i = 0; i < 212; ++i) {
			levelsStatus[i] = new LevelStatus();
		}

		// Level 1 is the only level open by default.
		levelsStatus[0].IsAvailable = true;
	}

	public static List<int> getRankLevels() {
		return ranks;
	}

	public int countRankLevels() {
		return ranks.Count;
	}
		
	public int countHiddenLevels()
	{
		return LevelManager.MAX_HIDDEN_LEVEL;
	}

	public int sumDiscoveredHiddenLevels() {
		int sum = 0;

		for (int i = LevelManager.MAX_LEVEL; i < 212; i++) {
			if (levelsStatus[i].IsAvailable) {
				sum++;
			}
		}

		return sum;
	}

	private int findMaxSkippedLevel()
	{
		// Returns a 0-based index over the normal levels, or -1 when nothing is skipped.
		for (int i = 199; i >= 0; i--) {
			if (levelsStatus[i].IsSkipped) {
				return i;
			}
		}

		return -1;
	}

	public void resetGameProgress()
	{
		// Hidden levels lose their discovery and their stats.
		for (int i = LevelManager.MAX_LEVEL; i < 212; i++) {
			levelsStatus[i].IsAvailable = false;
			levelsStatus[i].resetValues();
		}


		int maxSkippedLevel = findMaxSkippedLevel();
		for (int i = 0; i < LevelManager.MAX_LEVEL; i++) {
			levelsStatus[i].resetValues();

			// Levels unlocked by skipping stay open up to one past the highest skipped level. For
			// example, a highest skipped level of 10 (index 9) keeps indices 0 to 10 as they were,
			// and the rest are locked.
			if (i > maxSkippedLevel + 1) {
				levelsStatus[i].IsAvailable = false;
			}
		}

		levelsStatus[0].IsAvailable = true;

		allShots = 0;
		allHits = 0;

		mostHitsInRow = 0;
		actHitsInRow = 0;
		// Forces saveHitsInRowInfo to overwrite the saved record with the zero set above.
		saveMostHitsInRowFlag = true;

		allSquares = 0;
		allCircles = 0;
		allTriangles = 0;

		globalPlayTime = 0;
		playTime = 0;
		usedUndo = 0;
		watchedAds = 0;

		sharedStats = false;
		sharedScreenshot = false;

		SaveManager.Instance.saveUsedUndo(usedUndo);
		SaveManager.Instance.saveWatchedAds(watchedAds);
		SaveManager.Instance.saveShareStatsState(sharedStats);
		SaveManager.Instance.saveShareScreenshotState(sharedScreenshot);

		// Writes the cleared counters, the zeroed play time and the level statuses to the save.
		saveAllOnMinimize();

		// This runs while currMaxLevel still holds its old value, which is always at least 1, so
		// level 1 is accepted.
		setActualLevelEqualsCustomLevel(1);
		setCurrMaxLevel();
	}
	#endregion

	//inicjalizujemy poszczegolne poziomy
	private void initLevels()
	{
		for (int i = 1; i <= 212; ++i) {
			// The level constructor gets the 1-based number, so slot i - 1 holds level i.
			levels[i - 1] = new Level(i, 0.0f);
		}

		for (int i = LevelManager.MAX_LEVEL; i < 212; i++) {
			levels[i].IsHidden = true;
			// Hidden slot i takes secrets entry i - MAX_LEVEL, which ties the list order to levels
			// 201 to 212.
			levels[i].Secret = secrets[i - LevelManager.MAX_LEVEL];
		}

		// These indices are 0-based, so this line configures level 14.
		levels[13].setTimeAvailable(10);
		levels[17].setTimeAvailable(8);
		levels[23].setTimeAvailable(10);
		levels[28].setTimeAvailable(8);
		levels[31].setTimeAvailable(15);
		levels[39].setTimeAvailable(21);
		levels[45].setTimeAvailable(7);
		levels[52].setTimeAvailable(13);
		levels[59].setTimeAvailable(16);
		levels[67].setTimeAvailable(12);
		levels[88].setTimeAvailable(28);
		levels[94].setTimeAvailable(18);
		levels[97].setTimeAvailable(11);
		levels[113].setTimeAvailable(25);
		levels[130].setTimeAvailable(20);
		levels[150].setTimeAvailable(25);
		levels[156].setTimeAvailable(20);
		levels[160].setTimeAvailable(16);
		levels[181].setTimeAvailable(30);

		for (int i = 0; i < ranks.Count; i++) {
			int cur = ranks[i];
			// Ranks holds 1-based numbers, hence the -1.
			levels[cur - 1].IsRank = true;
		}
	}
}
