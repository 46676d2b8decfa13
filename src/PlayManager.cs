/*
 * Runs one shooting level from scene load to its result. Awake finds the scene's UI by name,
 * creates the fail, success, lack-undo and pause windows, reads the current Level from
 * LevelManager and sets up the timed, ranked, hidden and final-level variants; Start may hold play
 * behind a tip panel. Each frame Update advances the rank or countdown timer and, on a press,
 * calls makeShot, which raycasts at the sights and attaches a green bullet to a hit target or a
 * red one on a miss. A miss or a timeout goes through setGameStopped to the fail window, where
 * useUndo or useBackTime spends an undo to resume; hitting as many targets as there are "AimElem"
 * children starts the success flow with screenshot, record, achievements and sliding panels. The
 * gameStopped and isPaused flags gate input and timers, and UIManager.backFunc is rewired as
 * windows open and close.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using CodeStage.AntiCheat.Detectors;
using Com.LuisPedroFonseca.ProCamera2D;

/// <summary>
/// One per scene, reached through the static Instance by other scripts and by the UI buttons wired
/// below.
/// </summary>
public class PlayManager : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake; a later copy destroys its own GameObject there.
	/// </summary>
	public static PlayManager Instance;

	// for speedhacking test
	private bool speedHack = false;
	/// <summary>
	/// Gates both loading the FPS label and starting the FPS coroutine; while false, fpsCounterText
	/// stays unassigned.
	/// </summary>
	private bool showFPS = false;

	/// <summary>
	/// actFailReason is set to one of these two before setGameStopped, and showFailWindow compares
	/// it with missedShotText to offer rewind-shot or rewind-time.
	/// </summary>
	private const string missedShotText = "MISSED SHOT"; 
	private const string timeEndedText = "TIME'S UP"; 

	private string actFailReason = string.Empty;

	/// <summary>
	/// Wanted bullet size before parent scaling; makeShot divides it by the hit target's local
	/// scale times the pack's world scale, so with local scale 2 and pack scale 0.5 the bullet gets
	/// local scale 1 / (2 * 0.5) = 1.
	/// </summary>
	private float BULLET_SIZE = 1f;

	/// <summary>
	/// Instantiated in instantiateUIWindows and parented to "UI Canvas"; the private fields below
	/// hold the live copies.
	/// </summary>
	public GameObject failWindowPrefab;
	public GameObject successWindowPrefab;
	public GameObject lackUndoWindowPrefab;
	private GameObject failWindow;
	private GameObject successWindow;
	private GameObject lackUndoWindow;

	public GameObject watermarkPrefab;
	private GameObject watermark;
	private RectTransform watermarkRectTrans;
	/// <summary>
	/// Holds the watermark's offsetMin.y in x and offsetMax.y in y, captured once the watermark is
	/// on the canvas.
	/// </summary>
	private Vector2 watermarkVec;

	/// <summary>
	/// After this many hits, each further hit activates the next showOrder object two seconds
	/// later; 0 turns the reveal off.
	/// </summary>
	[SerializeField] private int firstShowAfterHits;
	/// <summary>
	/// Revealed in array order; with firstShowAfterHits 3, hit 3 shows index 0 and hit 4 shows
	/// index 1, until the array ends or the last target is hit.
	/// </summary>
	[SerializeField] private GameObject[] showOrder;

	private int levelNumber;
	private float levelTime;

	/// <summary>
	/// levelInitShots is the number of "AimElem" children and so both the shot budget and the hit
	/// count needed to win; globalShots counts down per shot and back up on undo; numHits counts
	/// accepted hits.
	/// </summary>
	private int levelInitShots;
	private int globalShots;
	private int numHits;

	[SerializeField] private GameObject bulletGreen;
	[SerializeField] private GameObject bulletRed;

	/// <summary>
	/// The "TargetPack" transform that parents every target and every red miss bullet.
	/// </summary>
	private Transform targetTransform;

	// UI Labels visible in play mode
	private Text remainShotsText;
	private Text remainTimeText;
	private Text levelNumberText;
	private Text retryLevelNumberText;
	private Text nextLevelNumberText;
	private Text failReasonText;
	private Text bestTimeText;

	private GameObject timeInfoImage;
	private GameObject rankInfoImage;

	private GameObject attemptCounter;
	private Text attemptCounterText;

	private GameObject fpsCounter;
	private Text fpsCounterText;
	/// <summary>
	/// Sampling interval in seconds for the FPS coroutine.
	/// </summary>
	private float frequency = 0.5f;

	// UI Labels hide or visible
	private GameObject timeImage;
	private GameObject remainTime;
	private GameObject rankImage;
	private GameObject pauseWindow;

	// movable UI elements
	private RectTransform failWindowRectTrans;
	private RectTransform successWindowRectTrans;
	private RectTransform pauseWindowRectTrans;
	private GameObject newRecordPanel;
	private RectTransform newRecordPanelRectTrans;
	private Text newRecordText;
	private Button compareRecordButton;
	private GameObject achievsPanel;
	private RectTransform achievsPanelRectTrans;
	private Text achievsCounterText;
	private Text achievsDescText;
	private GameObject achievsPanelFail;
	private RectTransform achievsPanelFailRectTrans;
	private Text achievsCounterFailText;
	private Text achievsDescFailText;
	private GameObject giftUndoPanel;
	private RectTransform giftUndoPanelRectTrans;
	private Text giftUndoCounterText;
	private GameObject groupCompletePanel;
	private RectTransform groupCompletePanelRectTrans;
	private Text levelsRangeText;
	private Text completeShotsText;
	private Button leaderboardsButton;
	/// <summary>
	/// Picks what slideDownWindow does around the slide: success panels, the fail achievement panel
	/// and undo bounce, or nothing extra.
	/// </summary>
	private enum SlideType { SUCCESS_AND_PANELS, FAIL_AND_PANELS, ONLY_SUCCESS_WINDOW };

	private GameObject infoPanel;
	private GameObject infoPanelFail;

	private GameObject skipLevelButton;

	// button for closing tip panel
	private GameObject tapAreaButton;

	private Button backTimeButton;
	private Button undoShotButton;
	private GameObject undoInfoPanel;
	private RectTransform undoInfoPanelRectTrans;
	private Vector2 undoInfoPanelVec;
	private Text undoInfoText;
	private Text undoQuantityText;
	private Text undoQuantityBackTimeText;

	// boolean values
	private bool gameStopped = false;
	/// <summary>
	/// The marker of the latest miss, destroyed by useUndo so the rewound shot leaves no trace.
	/// </summary>
	private GameObject lastFailShotRedBullet;

	/// <summary>
	/// World scale of the target pack captured in Awake, used by makeShot to cancel parent scaling
	/// on green bullets.
	/// </summary>
	private Vector2 targetPackScale;
	/// <summary>
	/// When true, setFailWindowOnClicks makes both undo buttons non-interactable.
	/// </summary>
	private bool undoForbidden = false;

	// time count for rank and time levels
	private float startTime; 

	// time levels
	private bool timeLevel;
	/// <summary>
	/// Tracks whether the fast timer clip is playing, so Update switches clips once per crossing
	/// and changePauseState can resume the right clip.
	/// </summary>
	private bool fastTimerTurnOn; 
	/// <summary>
	/// The level's full TimeAvailable, restored by useBackTime and by useUndo when no good shot has
	/// been recorded yet.
	/// </summary>
	private float initLevelTime;

	// time for grenn colored shoots (undo)
	private float timerForLastGoodShot;

	// rank levels
	private bool rankLevel;
	/// <summary>
	/// 0 means the player has no best time yet; initControlsForRankLevels and Update then skip the
	/// fast-clip logic.
	/// </summary>
	private float lastRankRecord;
	/// <summary>
	/// rankTime grows by scaled frame time while play runs; actIntRankTime is the last whole second
	/// written to the label.
	/// </summary>
	private float rankTime;
	private bool isNewRecord;
	private int actIntRankTime;

	// hidden level
	private bool hiddenLevel;
	/// <summary>
	/// Hidden level ids are shown as letters through index levelNumber - 201, so 201 shows "A" and
	/// 212 shows "L".
	/// </summary>
	private string[] hiddenLetters = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L" };

	// hide/show remain time
	private int actIntRemainTime;

	// pause
	private bool isPaused;

	// attempt counter
	private int attemptForLevel;

	// TipPanel for level
	private GameObject tipPanel;
	/// <summary>
	/// iShowTipPanel is true on the first attempt only; iShowAttempt makes Update show the attempt
	/// label once, on the first running frame.
	/// </summary>
	private bool iShowTipPanel;
	private bool iShowAttempt;

	// screenshot
	private GameObject myShotPanel;
	private GameObject myShotUpPanel;
	private GameObject myShotObject;
	private RawImage myShotImage;
	/// <summary>
	/// Screenshot captured by MakeGamePlayShot; shareScreenShot does nothing while it is null.
	/// </summary>
	private Texture2D tex;

	// check new achievements and Undo gift
	private int newAchievs;
	/// <summary>
	/// newAchievs is refreshed on both success and fail; newGiftUndo is set only on success of a
	/// regular level.
	/// </summary>
	private int newGiftUndo;

	/// <summary>
	/// Decide which success panels are activated and sequenced; showGroupCompletePanel is set in
	/// makeShot, the others in showSuccessWindow, and showAchievsPanel is reused by the fail flow.
	/// </summary>
	private bool showRecordPanel;
	private bool showAchievsPanel;
	private bool showGiftUndoPanel;
	private bool showGroupCompletePanel;

	// image levels
	private static List<int> imageLevels = new List<int> { 
		17, 31, 47, 67, 87, 105, 141, 154, 175, 188 
	};

	/// <summary>
	/// On these levels a miss or timeout still shakes the camera but skips the red background
	/// flash.
	/// </summary>
	private static List<int> notBlinkLevels = new List<int> {
		25, 50, 75, 100, 125, 150, 175, 87, 132
	};

	// final level elements
	private bool showLeftPlayer = true;
	/// <summary>
	/// Flips on each reveal so the two final-level players take turns being shown.
	/// </summary>
	private GameObject playerLeft;
	private GameObject playerRight;
	private GameObject congratLine;

	/// <summary>
	/// Order matters here: all GameObject.Find and button wiring runs while the created windows are
	/// still active, since Find returns only active objects, and the windows are hidden only
	/// afterwards.
	/// </summary>
	void Awake () {
		if (Instance) {
			Destroy(gameObject);
		} else {
			Instance = this;
		}

		// Clears every running tween, including infinite loops such as the undo bounce, before
		// this scene's objects are set up.
		DOTween.KillAll ();

		targetTransform = GameObject.Find ("TargetPack").transform;

		if (targetTransform != null) {
			// Kept so makeShot can size bullets against the pack's world scale.
			targetPackScale = new Vector2(targetTransform.lossyScale.x, targetTransform.lossyScale.y);
			// add z a little negative, because some shapes has z ~ 0.0018
			targetTransform.position = new Vector3(targetTransform.position.x,
				targetTransform.position.y, -0.1f);
		}

		// A scene name starting with "Hidden" selects hidden mode, which is mirrored into
		// LevelManager for its own use.
		if (Application.loadedLevelName.StartsWith("Hidden")) {
			hiddenLevel = true;
			LevelManager.Instance.isHiddenLevel = true;
		} else {
			hiddenLevel = false;
			LevelManager.Instance.isHiddenLevel = false;
		}

		// Must come before the Find calls below that look for labels and buttons inside these
		// windows.
		instantiateUIWindows ();

		// Initialize UI Labels
		remainShotsText = GameObject.Find ("RemainShots").GetComponent<Text> ();
		levelNumberText = GameObject.Find ("LevelText").GetComponent<Text> ();
		remainTimeText = GameObject.Find ("RemainTime").GetComponent<Text> ();

		bestTimeText = GameObject.Find ("BestTime").GetComponent<Text> ();

		nextLevelNumberText = GameObject.Find ("NextLevelNumberText").GetComponent<Text> ();
		retryLevelNumberText = GameObject.Find ("RetryLevelNumberText").GetComponent<Text> ();
		failReasonText = GameObject.Find ("FailReason").GetComponent<Text>();

		rankInfoImage = GameObject.Find ("RankInfoImage");
		timeInfoImage = GameObject.Find ("TimeInfoImage");

		myShotPanel = GameObject.Find ("ShotPanel");
		myShotUpPanel = GameObject.Find ("PhoneUp");
		myShotObject = GameObject.Find ("ShotImage");

		if (myShotObject != null) {
			myShotImage = myShotObject.GetComponent<RawImage> ();
		}

		if (rankInfoImage != null) {
			rankInfoImage.SetActive(false);
		}

		if (timeInfoImage != null) {
			timeInfoImage.SetActive(false);
		}

		// Adds the camera and shake components at runtime; makeShot and Update call
		// ProCamera2DShake.Instance on misses and timeouts.
		addShakeEffectToCamera ();
		checkPhantom ();

		// initialize button - Skip Level
		skipLevelButton = GameObject.Find ("SkipLevelButton");

		newRecordPanel = GameObject.Find ("NewRecordPanel");
		if (newRecordPanel != null) {
			newRecordPanelRectTrans = newRecordPanel.GetComponent<RectTransform> ();
			newRecordText = GameObject.Find ("NewRecordText").GetComponent<Text> ();
			compareRecordButton = GameObject.Find ("CompareLink").GetComponent<Button>();
			if (compareRecordButton != null) {
				// Removing listeners first leaves exactly one handler even if this wiring runs
				// again on the same button.
				compareRecordButton.onClick.RemoveAllListeners();
				compareRecordButton.onClick.AddListener(showTimeRecordLeaderboard);
			}
		}

		achievsPanel = GameObject.Find ("AchievsPanel");
		if (achievsPanel != null) {
			achievsPanelRectTrans = achievsPanel.GetComponent<RectTransform> ();
			achievsCounterText = GameObject.Find ("AchievsCounter").GetComponent<Text> ();
			achievsDescText = GameObject.Find ("AchievsDesc").GetComponent<Text> ();
		}

		// achievements panel on fail window
		achievsPanelFail = GameObject.Find ("AchievsPanelFail");
		if (achievsPanelFail != null) {
			achievsPanelFailRectTrans = achievsPanelFail.GetComponent<RectTransform> ();
			achievsCounterFailText = GameObject.Find ("AchievsCounterFail").GetComponent<Text> ();
			achievsDescFailText = GameObject.Find ("AchievsDescFail").GetComponent<Text> ();
		}

		giftUndoPanel = GameObject.Find ("GiftUndoPanel");
		if (giftUndoPanel != null) {
			giftUndoPanelRectTrans = giftUndoPanel.GetComponent<RectTransform> ();
			giftUndoCounterText = GameObject.Find ("GiftUndoCounter").GetComponent<Text> ();
		}

		groupCompletePanel = GameObject.Find ("GroupCompletePanel");
		if (groupCompletePanel != null) {
			groupCompletePanelRectTrans = groupCompletePanel.GetComponent<RectTransform> ();
			levelsRangeText = GameObject.Find ("LevelsRangeText").GetComponent<Text> ();
			completeShotsText = GameObject.Find ("CompleteShotsText").GetComponent<Text> ();
			leaderboardsButton = GameObject.Find ("LeaderboardsLink").GetComponent<Button>();
			if (leaderboardsButton != null) {
				leaderboardsButton.onClick.RemoveAllListeners();
				leaderboardsButton.onClick.AddListener(showGroupLevelsLeaderboard);
			}
		}

		infoPanel = GameObject.Find ("InfoPanel");
		infoPanelFail = GameObject.Find ("InfoPanelFail");

		// Initialize Visible and hide UI Labels
		// initialize pause window, failWindow and sucessWindow
		loadPauseWindowResource();

		// Time and rank icons and the countdown label start hidden and are shown by setInitTime or
		// setRankTime when the level needs them.
		timeImage = GameObject.Find ("TimeImage");
		remainTime = GameObject.Find ("RemainTime");
		rankImage = GameObject.Find ("RankImage");

		// Both labels show the same undo count and are refreshed together by
		// refreshUndoQuantityLabels.
		undoQuantityText = GameObject.Find ("UndoQuantityText").GetComponent<Text>();
		undoQuantityBackTimeText = GameObject.Find ("UndoQuantityBackTimeText").GetComponent<Text>();

		undoInfoPanel = GameObject.Find ("UndoInfoPanel");
		undoInfoText = GameObject.Find ("UndoInfoText").GetComponent<Text> ();

		//Initialize tween references
		saveUndoInfoPanelPos();

		// set OnClick events for some UI buttons
		setHandleForUIPanels();
		// These wiring calls rely on the windows still being active, and setHandleForUIPanels on
		// skipLevelButton already being found.
		setFailWindowOnClicks ();
		setSuccessWindowOnClicks ();
		setLackUndoWindowOnClicks ();
		setPauseWindowOnClicks ();
		// ----

		//Update Quantity of undo in Labels and Buttons
		refreshUndoQuantityLabels ();

		// Only now are the windows hidden, after every lookup inside them is done.
		if (pauseWindow != null) {
			pauseWindowRectTrans = pauseWindow.GetComponent<RectTransform> ();
			pauseWindow.SetActive (false);
		}

		if (failWindow != null) {
			failWindowRectTrans = failWindow.GetComponent<RectTransform> ();
			failWindow.SetActive (false);
		}

		if (successWindow != null) {
			successWindowRectTrans = successWindow.GetComponent<RectTransform> ();
			successWindow.SetActive (false);
		}

		if (lackUndoWindow != null) {
			lackUndoWindow.SetActive (false);
		}

		timeImage.SetActive (false);
		remainTime.SetActive (false);
		rankImage.SetActive (false);

		// A null level sends the player to the menu and ends Awake early, leaving the level fields
		// unset.
		Level actLevel = LevelManager.Instance.getActLevelPack(!hiddenLevel); 
			
		if (actLevel == null) {
			backToMenu();
			return;
		}

		// Hidden and regular levels keep separate attempt counters; a value above 1 hides the tip
		// panel, so it appears only on the first attempt.
		attemptForLevel = hiddenLevel ? LevelManager.Instance.actualizeHiddenAttemptsCounter() : LevelManager.Instance.actualizeAttemptsCounter ();
			
		tipPanel = GameObject.Find ("TipPanel");
		if (tipPanel != null) {
			if (attemptForLevel > 1) {
				tipPanel.SetActive (false);
				iShowTipPanel = false;
			} else {
				tipPanel.SetActive (true);
				iShowTipPanel = true;
			}
		}

		loadAttemptCounterResource();

		if (showFPS) {
			loadFPSCounterResource();
		}

		levelNumber = actLevel.Id;

		// Regular levels show their number and hidden ones a letter, e.g. id 203 shows "C".
		levelNumberText.text = !hiddenLevel ? levelNumber.ToString () : hiddenLetters[levelNumber - 201];
		retryLevelNumberText.text = !hiddenLevel ? levelNumber.ToString () : hiddenLetters[levelNumber - 201];
		AnalyticsManager.sendStartLevel ( Application.loadedLevelName, attemptForLevel );

		// One shot per "AimElem" child, so the shot budget equals the number of targets and any
		// miss ends the attempt.
		levelInitShots = countElemsToHit ();

		globalShots = levelInitShots; 

		levelTime = actLevel.TimeAvailable;

		// A positive TimeAvailable makes this a countdown level; 9.5 s starts the label at
		// Ceil(9.5) = 10 after the first Update tick.
		if (levelTime > 0) {
			timeLevel = true;
			initLevelTime = levelTime;
			actIntRemainTime = (int) Mathf.Ceil (levelTime);
			setInitTime ();
		}

		// Rank levels count up from zero and compare against the stored best time.
		if (actLevel.IsRank) {
			rankLevel = true;
			lastRankRecord = LevelManager.Instance.getLevelBestTime ();
			setRankTime ();
		}

		// Background music is lowered on timer levels so the timer clips stand out.
		if (timeLevel || rankLevel) {
			MusicController.Instance.setVolumeBgMusic (0.2f);
		} else {
			MusicController.Instance.setVolumeBgMusic (0.6f);
		}

		// Levels that accept custom colors use the player's pack unless it is the default; other
		// levels copy the scene's own label and icon colors.
		if (CustomColorsManager.isColorizeForLevel (levelNumber)) {
			if (!LevelManager.Instance.isDefaultColors ()) {
				setCustomColorsForGamePlay (LevelManager.Instance.getCustomColors ());
			}
		} else {
			// if level has fixed image
			// set white color for game elements
			setColorsForFixedLevels ();
		}

		// The final level starts with both players and the congratulation line hidden; makeShot
		// reveals them later.
		if (levelNumber == LevelManager.MAX_LEVEL) {
			playerLeft = GameObject.Find ("PlayerLeft");
			playerRight = GameObject.Find ("PlayerRight");
			congratLine = GameObject.Find ("CongratLine");
			hideAllFinalLevelElems();
		}

		setRemainShots ();
	}

	/// <summary>
	/// With the tip panel up, play is stopped, back does nothing and the timer clips wait for
	/// closeTipPanel; otherwise play and clips start here.
	/// </summary>
	void Start () {

		if (iShowTipPanel) {
			stopGame ();
			StartCoroutine(addCloseButtonForTipPanel());
			doNothingWhenBackButton ();
		} else {
			setPauseWhenBackButton ();
		}

		calculateShotImageSize ();

		if (showFPS) {
			StartCoroutine(FPS());
		}

		if (timeLevel && !iShowTipPanel) {
			initControlsForTimeLevels();
		}

		if (rankLevel && !iShowTipPanel) {
			initControlsForRankLevels();
		}

		// Starts the anti-cheat speed check, with onSpeedHackDetected as the callback.
		SpeedHackDetector.StartDetection( onSpeedHackDetected, 1.5f, 5, 60 );
		startTime = Time.time;
	}

	/// <summary>
	/// Shows the cheating message and returns to the menu after 3 s; Invoke runs on scaled time, so
	/// it waits while timeScale is 0.
	/// </summary>
	void onSpeedHackDetected() {
		speedHack = true;
		if (UIManager.Instance != null) {
			UIManager.Instance.showCheatingMsg ();
		}
		Invoke ("backToMenu", 3f);
	}

	/// <summary>
	/// Back opens pause; turnPause itself ignores the call when play is stopped or already paused.
	/// </summary>
	public void setPauseWhenBackButton() {
		if (UIManager.Instance != null) {
			// not pause on top of pause window
			UIManager.Instance.backFunc = turnPause;
		}
	}

	/// <summary>
	/// Used while the tip panel blocks play, so back cannot pause underneath it.
	/// </summary>
	public void doNothingWhenBackButton() {
		if (UIManager.Instance != null) {
			UIManager.Instance.backFunc = doNothing;
		}
	}

	/// <summary>
	/// The tip panel cannot be dismissed for its first 4 seconds; then its button closes it and
	/// every child, inactive ones included, is switched on.
	/// </summary>
	private IEnumerator addCloseButtonForTipPanel() {
		yield return new WaitForSeconds (4f);
		if (tipPanel != null) {
			Button tipPanelButton = tipPanel.GetComponent<Button> (); 
			if (tipPanelButton != null) {
				tipPanelButton.onClick.RemoveAllListeners ();
				tipPanelButton.onClick.AddListener (closeTipPanel);
			}
			RectTransform[] children = tipPanel.GetComponentsInChildren<RectTransform> (true);
			for (int i = 0; i < children.Length; i++) {
				children[i].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// If "UI Canvas" is missing the windows stay unparented and watermarkRectTrans stays null, so
	/// the watermark tweens do nothing.
	/// </summary>
	private void instantiateUIWindows() {
		failWindow = Instantiate (failWindowPrefab);
		successWindow = Instantiate (successWindowPrefab);
		lackUndoWindow = Instantiate (lackUndoWindowPrefab);

		watermark = Instantiate (watermarkPrefab);

		GameObject uiCanvas = GameObject.Find ("UI Canvas");
		if (uiCanvas != null) {
			failWindow.transform.SetParent (uiCanvas.transform, false);
			successWindow.transform.SetParent (uiCanvas.transform, false);
			lackUndoWindow.transform.SetParent (uiCanvas.transform, false);
			watermark.transform.SetParent (uiCanvas.transform, false);
			watermarkRectTrans = watermark.GetComponent<RectTransform>();
			saveWatermarkPos ();
		}
	}

	/// <summary>
	/// At 6 s or more the normal clip plays, below that the fast one; Update switches to fast once
	/// at 5 s, so 5.5 s left starts normal and turns fast half a second later.
	/// </summary>
	private void initControlsForTimeLevels() {
		if (levelTime >= 6) {			
			fastTimerTurnOn = false;
			MusicController.Instance.playTimerNormalClip ();
		} else {
			fastTimerTurnOn = true;
			MusicController.Instance.playTimerFastClip ();
		}
	}

	/// <summary>
	/// With no record the one-second clip plays; otherwise the fast clip plays inside the 5 s
	/// before the record, so with a 20 s record 16 s gets fast and 12 s or 21 s gets one-second.
	/// </summary>
	private void initControlsForRankLevels() {
		if (lastRankRecord == 0) {
			MusicController.Instance.playRankOneSecondClip ();
		} else if (lastRankRecord > 0) {
			if (rankTime + 5 >= lastRankRecord && rankTime <= lastRankRecord) {
				fastTimerTurnOn = true;
				MusicController.Instance.playTimerFastClip ();
			} else {
				fastTimerTurnOn = false;
				MusicController.Instance.playRankOneSecondClip ();
			}
		}
	}

	/// <summary>
	/// Loaded from Resources rather than a serialized prefab, then parented to the canvas like the
	/// other windows.
	/// </summary>
	private void loadPauseWindowResource() {
		// add the Window on top
		pauseWindow = Instantiate(Resources.Load("PauseWindow")) as GameObject;

		// add canvas as parent
		GameObject uiCanvas = GameObject.Find ("UI Canvas");
		if (uiCanvas != null) {
			pauseWindow.transform.SetParent (uiCanvas.transform, false);
		}
	}

	/// <summary>
	/// attemptCounterText stays null if the canvas is missing, which every user of it checks.
	/// </summary>
	private void loadAttemptCounterResource() {
		attemptCounter = Instantiate(Resources.Load("AttemptCounter")) as GameObject;

		// add canvas as parent
		GameObject uiCanvas = GameObject.Find ("UI Canvas");
		if (uiCanvas != null) {
			attemptCounter.transform.SetParent (uiCanvas.transform, false);
			attemptCounterText = attemptCounter.GetComponent<Text>();
		}
	}

	private void loadFPSCounterResource() {
		fpsCounter = Instantiate(Resources.Load("FPSCounter")) as GameObject;

		// add canvas as parent
		GameObject uiCanvas = GameObject.Find ("UI Canvas");
		if (uiCanvas != null) {
			fpsCounter.transform.SetParent (uiCanvas.transform, false);
			fpsCounterText = fpsCounter.GetComponent<Text>();
		}
	}

	/// <summary>
	/// These must exist before any miss or timeout calls ProCamera2DShake.Instance.
	/// </summary>
	private void addShakeEffectToCamera() {
		Camera.main.gameObject.AddComponent<ProCamera2D> ();
		Camera.main.gameObject.AddComponent<ProCamera2DShake> ();
	}

	private void checkPhantom() {
		GameObject phantom = GameObject.Find ("Phantom");

		if (phantom != null) {
			Destroy (phantom);
		}
	}
		
	/// <summary>
	/// Pauses for an exit prompt without the pause window; a stopped or already paused game is left
	/// alone.
	/// </summary>
	public void pauseGameWhenExitWindow() {
		if ( !gameStopped && !isPaused ) {
			changePauseState ();
		}
	}

	/// <summary>
	/// Undoes pauseGameWhenExitWindow only when play is paused and not stopped.
	/// </summary>
	public void restartGameAfterExitWindow() {
		if ( !gameStopped && isPaused ) {
			changePauseState ();
		}
	}

	/// <summary>
	/// Wires every button tagged "GetUndoButton" to UIManager's get-undo window, the level-number
	/// badge to pause, and the skip button to a purchase, hiding that button on hidden levels.
	/// </summary>
	private void setHandleForUIPanels() {
		// set OnClick for Grey Plus (get undo) buttons
		GameObject[] greyPlusButtons = GameObject.FindGameObjectsWithTag("GetUndoButton");
		for (int i = 0; i < greyPlusButtons.Length; i++) {
			Button greyButton = greyPlusButtons [i].GetComponent <Button>();
			if (greyButton != null) {
				greyButton.onClick.RemoveAllListeners();
				if (UIManager.Instance != null) {
					greyButton.onClick.AddListener (UIManager.Instance.openGetUndoWindow);
				}
			}
		}
			
		GameObject successScreen = GameObject.Find ("LevelNumber");
		if (successScreen != null) {
			Button levelButton = successScreen.GetComponent<Button> ();
			if (levelButton != null) {
				levelButton.onClick.RemoveAllListeners ();
				levelButton.onClick.AddListener (turnPause);
			}
		}

		Button skipLevel = skipLevelButton.GetComponent<Button>();
		if (skipLevel != null) {
			// clicking the skip level button matters in non-hidden levels
			if (!hiddenLevel) {
				skipLevel.onClick.RemoveAllListeners ();
				skipLevel.onClick.AddListener (buySkipActualLevel);
			} else {
				skipLevel.gameObject.SetActive(false);
			}
		}

	}

	/// <summary>
	/// Order matters: restore back-to-pause, start the timer clips, then clear gameStopped so
	/// Update starts counting.
	/// </summary>
	public void closeTipPanel() {
		if (tipPanel != null) {
			tipPanel.SetActive (false);
		}
		setPauseWhenBackButton ();
		if (timeLevel) {
			initControlsForTimeLevels();
		}
		if (rankLevel) {
			initControlsForRankLevels();
		}
		runGame ();
	}

	/// <summary>
	/// Shows the raw TimeAvailable, such as "12.5", until Update writes the first rounded-up whole
	/// second.
	/// </summary>
	private void setInitTime() {
		remainTimeText.text = levelTime.ToString ();
		timeImage.SetActive (true);
		remainTime.SetActive (true);
	}

	/// <summary>
	/// The best time is shown with three decimals, or dashes when no record exists.
	/// </summary>
	private void setRankTime() {
		remainTimeText.text = "0";
		rankImage.SetActive (true);
		remainTime.SetActive (true);
		if (lastRankRecord > 0) {
			bestTimeText.text = "BEST: " + lastRankRecord.ToString("F3");
		} else {
			bestTimeText.text = "BEST: -----";
		}

		bestTimeText.alignment = TextAnchor.UpperLeft;
	}

	private void showRemainTime() {
		if (remainTimeText != null) {
			remainTimeText.text = actIntRemainTime.ToString ();
		}
	}

	/// <summary>
	/// The label clears itself 2 seconds later through Invoke.
	/// </summary>
	private void showAttemptCounter() {
		if (attemptCounterText != null) {
			attemptCounterText.text = "ATTEMPT " + attemptForLevel;
		}
		Invoke("hideAttemptCounter", 2f);
	}

	private void hideAttemptCounter() {
		if (attemptCounterText != null) {
			attemptCounterText.text = string.Empty;
		}
	}

	/// <summary>
	/// Shows the final time with three decimals, and either "NEW RECORD" or the old best.
	/// </summary>
	private void showFinalRankTime() {
		if (remainTimeText != null) {
			remainTimeText.text = rankTime.ToString("F3");
			if (isNewRecord) {
				bestTimeText.text = "NEW RECORD";
				bestTimeText.alignment = TextAnchor.UpperRight;
			} else {
				bestTimeText.text = "BEST: " + lastRankRecord.ToString("F3");
				bestTimeText.alignment = TextAnchor.UpperLeft;
			}
		}
	}

	private void showRankTime() {
		if (remainTimeText != null) {
			remainTimeText.text = actIntRankTime.ToString ();
		}
	}

	/// <summary>
	/// stopGame and runGame only flip gameStopped and, on rank levels, hide or show the best-time
	/// label.
	/// </summary>
	public void stopGame() {
		gameStopped = true;
		if (rankLevel) {
			hideBestTimeInfo ();
		}
	}

	public void runGame() {
		gameStopped = false;
		if (rankLevel) {
			showBestTimeInfo ();
		}
	}

	public bool gameIsStopped() {
		return gameStopped;
	}

	/// <summary>
	/// Counts only direct children tagged "AimElem"; nested objects and other tags do not count
	/// toward the goal.
	/// </summary>
	private int countElemsToHit() {
		int numElems = targetTransform.childCount;
		int countAimElems = 0;  

		for (int i = 0; i < numElems; i++) {

			// count elems with "AimElem" tag
			if (targetTransform.GetChild (i).gameObject.tag.Equals ("AimElem")) {
				countAimElems++;
			}
		}

		return countAimElems;
	}

	/// <summary>
	/// Nothing runs while stopped or paused; pause also sets timeScale to 0, so the timers would
	/// not move anyway.
	/// </summary>
	void Update () {
		if (gameStopped || isPaused) {
			return;
		}

		// The attempt label appears half a second after play first runs and clears itself 2
		// seconds after that.
		if (!iShowAttempt) {
			iShowAttempt = true;
			Invoke ("showAttemptCounter", 0.5f);
		}

		// The label changes only when the floored time passes a new whole second, e.g. 2.97 to
		// 3.01 writes "3".
		if (rankLevel) {
			rankTime += Time.deltaTime;
			int tmpCounter = (int) Mathf.Floor (rankTime);
			if (tmpCounter > actIntRankTime) {
				actIntRankTime = tmpCounter;
				showRankTime ();
			}

			// With a 12.4 s record the fast clip plays from 7.4 s until 12.4 s, then the
			// one-second clip returns once the record is passed.
			if (lastRankRecord > 0) {


				if (!fastTimerTurnOn && rankTime + 5 >= lastRankRecord && rankTime <= lastRankRecord) {
					fastTimerTurnOn = true;
					MusicController.Instance.playTimerFastClip ();
				} 

				if (fastTimerTurnOn && rankTime > lastRankRecord) {
					fastTimerTurnOn = false;
					MusicController.Instance.playRankOneSecondClip ();
				}
			}
		}

		// The countdown is clamped at zero and shown rounded up, so 3.2 s left shows "4"; the
		// label changes only when that number drops.
		if (timeLevel) {
			levelTime -= Time.deltaTime;

			if (levelTime < 0) {
				levelTime = 0;
			}

			int tmpCounter = (int) Mathf.Ceil (levelTime);
			if (tmpCounter < actIntRemainTime) {
				actIntRemainTime = tmpCounter;
				showRemainTime ();
			}

			// Timeout shakes, flashes unless the level is listed in notBlinkLevels, and fails the
			// attempt; returning here skips shot handling for this frame.
			if (levelTime <= 0 ) {
				actFailReason = timeEndedText;
				ProCamera2DShake.Instance.Shake(0.6f, new Vector2(3.5f, 2), 8, 0.3f, -1, default(Vector3), 0.1f);
				if (!notBlinkLevels.Contains (levelNumber)) {
					Camera.main.DOColor (new Color (1.0f, 0.36f, 0.32f), 0.8f).SetEase (Ease.Flash, 16, 1);
				}
				setGameStopped ();
				return;
			}

			// The fast clip starts once when 5 s or less remain.
			if (levelTime <= 5 && !fastTimerTurnOn) {
				fastTimerTurnOn = true;
				MusicController.Instance.playTimerFastClip ();
			}
		}

		// Any touch that begins in the top tenth of the screen cancels the shot; Unity's y runs up
		// from the bottom, so on a 1920 px screen that means y above 1728.
		if (Input.GetMouseButtonDown (0)) {
			// cancel shooting if press on the pause button
			for (int i = 0; i < Input.touchCount; i++) {
				Touch touch = Input.GetTouch(i);
				if (touch.phase == TouchPhase.Began){
					if (touch.position.y > Screen.height * 0.9f ){
						// mouse was pressed in UI area
						return;
					}
				}
			}
			makeShot ();
		}
	}

	/// <summary>
	/// Public and checks gameStopped itself; LevelManager counts the shot before the raycast
	/// decides hit or miss.
	/// </summary>
	public void makeShot() {
		if (gameStopped) {
			return;
		}
			
		bool bulletWasSet = false;

		// The sights' world position is the single point the shot tests.
		float horizPos = SightsMove.Instance.getHorizPos ();
		float vertPos = SightsMove.Instance.getVertPos ();

		LevelManager.Instance.addShot (levelNumber);

		// report +1 Level shot

		RaycastHit2D hit = Physics2D.Raycast (new Vector3(horizPos, vertPos, 0.0f), Vector2.zero);

		// A zero-direction raycast tests only the colliders under that point; a collider without
		// the "AimElem" tag is treated as a miss.
		if (hit.collider != null) {					

			// Physics work incorrect only in first phones. So need to check tags explicitly
			if (hit.collider.CompareTag ("AimElem")) {
				ElemStatus elemStatus = hit.collider.gameObject.GetComponent<ElemStatus> ();

				// If trySelectElem returns false the shot falls through to the miss branch and
				// ends the attempt.
				if (elemStatus != null && elemStatus.trySelectElem ()) {
					Vector3 localCollisionPoint = hit.collider.transform.InverseTransformPoint (new Vector3 (horizPos, vertPos, -0.1f));
					bulletWasSet = true; 
					// Remembers the time left so useUndo can rewind to this hit.
					timerForLastGoodShot = levelTime;
					LevelManager.Instance.addHit (elemStatus.shape);

					// get new bullet on top
					GameObject greenBullet = (GameObject) Instantiate (bulletGreen, bulletGreen.transform.position, Quaternion.Euler(0,0,0));
					// The bullet is parented to the hit target so it follows it, then placed at
					// the hit point in the target's local space at z -0.1 to draw in front.
					greenBullet.transform.parent = hit.collider.transform;
					greenBullet.transform.localRotation = Quaternion.Euler (0, 0, 0);	
					greenBullet.transform.localPosition = localCollisionPoint;

					// refresh new bullet size after parent changing
					float xForBullet = BULLET_SIZE / (hit.collider.transform.localScale.x * targetPackScale.x);
					float yForBullet = BULLET_SIZE / (hit.collider.transform.localScale.y * targetPackScale.y);
					greenBullet.transform.localScale = new Vector3 (xForBullet, yForBullet, 1.0f);

					if (LevelManager.Instance.vibraOn()) {
						Vibration.Vibrate (100);
					}

					MusicController.Instance.playShotSuccessClip ();
				}
			}
		}

		// A miss leaves a red marker under the target pack at the hit point, kept in
		// lastFailShotRedBullet for undo.
		if (!bulletWasSet) {

			Vector3 localGlobalCollisionPoint = targetTransform.InverseTransformPoint (new Vector3 (horizPos, vertPos, -0.1f));

			GameObject redBullet = (GameObject) Instantiate (bulletRed, bulletRed.transform.position, bulletRed.transform.rotation);
			redBullet.transform.parent = targetTransform;
			redBullet.transform.localPosition = localGlobalCollisionPoint;

			// save last bullet and remove it if shot will be undoed
			lastFailShotRedBullet = redBullet;

			MusicController.Instance.playShotFailClip ();

			// red blink effect when missing
			ProCamera2DShake.Instance.Shake(0.6f, new Vector2(3.5f, 2), 8, 0.3f, -1, default(Vector3), 0.1f);
			if (!notBlinkLevels.Contains (levelNumber)) {
				Camera.main.DOColor (new Color (1.0f, 0.36f, 0.32f), 0.8f).SetEase (Ease.Flash, 16, 1);
			}

		}

		// Every shot, hit or miss, uses one shot from the budget; useUndo gives it back.
		globalShots--;
		setRemainShots ();

		// Any miss ends the attempt.
		if (!bulletWasSet) {
			actFailReason = missedShotText;
			setGameStopped ();
			return;
		} 

		numHits++;

		// The final hit reveals nothing, since numHits must stay below levelInitShots; the
		// flipping flag alternates which final-level player is shown.
		if (firstShowAfterHits > 0 && numHits >= firstShowAfterHits && numHits < levelInitShots) {
			int displayIndex = numHits - firstShowAfterHits;
			if (displayIndex < showOrder.Length) {
				showHidePlayerLeft (showLeftPlayer);
				showHidePlayerRight (!showLeftPlayer);
				showLeftPlayer = !showLeftPlayer;
				StartCoroutine(showElem (showOrder [displayIndex], 2.0f));
			} 
		} 

		// Success: rank times are rounded to 3 decimals before comparing, e.g. 12.34567 becomes
		// 12.346, and count as a record when none exists or the new time is strictly lower.
		if (numHits == levelInitShots) {
			float spentTime = Time.time - startTime;
			gameStopped = true;
			float waitToShowSuccessWindow = 2.0f;
			if (rankLevel) {
				rankTime = (float) Math.Round(rankTime, 3);
				if (lastRankRecord == 0 || lastRankRecord > rankTime) {
					// newer result is better
					isNewRecord = true;
				}
				LevelManager.Instance.setLevelBestTime (rankTime, isNewRecord);
				showFinalRankTime ();
			}

			if (timeLevel || rankLevel) {
				MusicController.Instance.stopTimerEffects ();
			}
			MusicController.Instance.playLevelSuccessClip ();
			LevelManager.Instance.setPassedForLevel (levelNumber);

			// On the final level, with every level passed, the congratulation line appears and the
			// success window waits 4 s instead of 2.
			if (levelNumber == LevelManager.MAX_LEVEL) {
				if (LevelManager.Instance.sumPassedLevels() == LevelManager.MAX_LEVEL){
					showHideCongratLine(true);
					waitToShowSuccessWindow = 4.0f;
				}
			}

			// The success window is first pushed above the screen so slideDownWindow can bring it
			// down after the wait, while the screenshot is captured meanwhile.
			StartCoroutine(MakeGamePlayShot ());
			moveWindowOutOfView(successWindowRectTrans);
			Invoke ("showSuccessWindow", waitToShowSuccessWindow);

			// analytics
			AnalyticsManager.sendCompleteLevel ( Application.loadedLevelName, attemptForLevel );

			LevelManager.Instance.saveShotsHitsInfo ();
			LevelManager.Instance.saveHitsInRowInfo ();
			newAchievs = AchievManager.Instance.actualizeAchievments (false);

			// Gift undos and group completion apply to regular levels only; every 25th level
			// checks its range, e.g. level 75 is range 3, and the panel shows when
			// isFirstLevelPassed reports true and the whole range is passed.
			if (!hiddenLevel) {
				newGiftUndo = LevelManager.Instance.howManyGiftUndo (levelNumber);
				if (newGiftUndo > 0) {
					LevelManager.Instance.changeUndoQuantity (newGiftUndo);
				} 
					
				showGroupCompletePanel = false;
				if (levelNumber % 25 == 0) {
					if (LevelManager.Instance.isFirstLevelPassed (levelNumber)) {
						int levelsRange = levelNumber / 25;
						if (LevelManager.Instance.checkAllPassedLevelsFromRange (levelsRange)) {
							showGroupCompletePanel = true;
							LevelManager.Instance.saveGroupLevelsTotalShots (levelsRange);
						}
					}
				}
			}
		}
	}

	private void setCameraColor(Color myColor) {
		Camera.main.backgroundColor = myColor;
	}

	/// <summary>
	/// Activates the given object after the delay, used for the staged reveals in makeShot.
	/// </summary>
	private IEnumerator showElem ( GameObject elemToShow, float waitTime ) { 
		yield return new WaitForSeconds (waitTime);
		elemToShow.SetActive(true); 
	} 

	/// <summary>
	/// Shared fail path for misses and timeouts; callers must set actFailReason first because it is
	/// copied to the label here.
	/// </summary>
	private void setGameStopped() {
		gameStopped = true;

		MusicController.Instance.pauseBgMusic ();
		failReasonText.text = actFailReason;

		if (timeLevel || rankLevel) {
			MusicController.Instance.stopTimerEffects ();
		}
		MusicController.Instance.playLevelFailClip ();

		moveWindowOutOfView (failWindowRectTrans);
		// The window is pushed above the screen, then showFailWindow slides it down 1.2 s later.
		Invoke ("showFailWindow", 1.2f);

		// analytics
		AnalyticsManager.sendFailLevel ( Application.loadedLevelName );

		LevelManager.Instance.resetActHitInRow ();
		LevelManager.Instance.addFollowFails ();
		LevelManager.Instance.saveShotsHitsInfo ();
		LevelManager.Instance.saveHitsInRowInfo ();

		LevelManager.Instance.saveLevelsStatusesAfterFail();

		newAchievs = AchievManager.Instance.actualizeAchievments (false);
	}

	/// <summary>
	/// A miss offers rewind-shot, a timeout offers rewind-time.
	/// </summary>
	private void showFailWindow() {
		if (actFailReason.Equals (missedShotText)) {
			// remove back time button and leave undo shot button
			backTimeButton.gameObject.SetActive (false);
			undoShotButton.gameObject.SetActive (true);
			undoInfoText.text = "REWIND SHOT";
		} else {
			// remove undo button and leave back time
			backTimeButton.gameObject.SetActive (true);
			undoShotButton.gameObject.SetActive (false);
			undoInfoText.text = "REWIND TIME";
		}

		hideBestTimeInfo ();
		hideAttemptCounter ();
		refreshLevelButtonsLabels ();

		infoPanelFail.SetActive (false);
		achievsPanelFail.SetActive (false);

		showAchievsPanel = newAchievs > 0;
		if (showAchievsPanel) {
			setAchievsPanelFail ();
		} else {
			infoPanelFail.SetActive (true);
		}

		// Restores the undo info panel's saved offsets, since hideFailWindow stops its bounce
		// without completing it and may leave it mid-move.
		undoInfoPanelRectTrans.offsetMin = new Vector2(undoInfoPanelRectTrans.offsetMin.x, undoInfoPanelVec.x); 
		undoInfoPanelRectTrans.offsetMax = new Vector2(undoInfoPanelRectTrans.offsetMax.x, undoInfoPanelVec.y);

		failWindow.gameObject.SetActive (true);

		slideDownWindow (failWindowRectTrans, SlideType.FAIL_AND_PANELS);

		if (UIManager.Instance != null) {
			// Clears the back handler used during play while the fail window is up.
			UIManager.Instance.backFunc = null;
		}
	}

	/// <summary>
	/// Places a window one screen height up in 0.1 s so slideDownWindow can bring it down to 0.
	/// </summary>
	private void moveWindowOutOfView(RectTransform myRectTrans) {
		if (myRectTrans != null) {
			myRectTrans.DOAnchorPosY (Screen.height, 0.1f);	
		}
	}

	/// <summary>
	/// Parks every success panel two screen widths to the left as the start point of the slide-in
	/// sequence.
	/// </summary>
	private void movePanelsOutOfView() {
		if (achievsPanelRectTrans != null) {
			achievsPanelRectTrans.DOAnchorPosX (-2 * Screen.width, 0.1f);	
		}

		if (newRecordPanelRectTrans != null) {
			newRecordPanelRectTrans.DOAnchorPosX (-2 * Screen.width, 0.1f);	
		}

		if (giftUndoPanelRectTrans != null) {
			giftUndoPanelRectTrans.DOAnchorPosX (-2 * Screen.width, 0.1f);	
		}

		if (groupCompletePanelRectTrans != null) {
			groupCompletePanelRectTrans.DOAnchorPosX (-2 * Screen.width, 0.1f);	
		}
	}

	/// <summary>
	/// Same parking for the only panel on the fail window.
	/// </summary>
	private void moveFailPanelsOutOfView() {
		if (achievsPanelFailRectTrans != null) {
			achievsPanelFailRectTrans.DOAnchorPosX (-2 * Screen.width, 0.1f);	
		}
	}

	private void showSuccessPanels() {
		// Each panel is active only when its flag is set, so panels left out of the sequence stay
		// hidden.
		newRecordPanel.SetActive(showRecordPanel);
		achievsPanel.SetActive (showAchievsPanel);
		giftUndoPanel.SetActive (showGiftUndoPanel);
		groupCompletePanel.SetActive (showGroupCompletePanel);

		// Up to three success panels slide in one after another, in this fixed priority order. The
		// group-complete panel is appended last by the sequence itself, or slides in alone when it
		// is the only panel.
		if (showAchievsPanel && showRecordPanel && showGiftUndoPanel) {
			prepareSuccessPanelSequence (achievsPanelRectTrans, giftUndoPanelRectTrans, newRecordPanelRectTrans);
		} else if (showAchievsPanel && showRecordPanel) {
			prepareSuccessPanelSequence (achievsPanelRectTrans, newRecordPanelRectTrans, null);
		} else if (showAchievsPanel && showGiftUndoPanel) {
			prepareSuccessPanelSequence (achievsPanelRectTrans, giftUndoPanelRectTrans, null);
		} else if (showGiftUndoPanel && showRecordPanel) {
			prepareSuccessPanelSequence (giftUndoPanelRectTrans, newRecordPanelRectTrans, null);
		} else if (showGiftUndoPanel) {
			prepareSuccessPanelSequence (giftUndoPanelRectTrans, null, null);
		} else if (showRecordPanel) {
			prepareSuccessPanelSequence (newRecordPanelRectTrans, null, null);
		} else if (showAchievsPanel) {
			prepareSuccessPanelSequence (achievsPanelRectTrans, null, null);
		} else if (showGroupCompletePanel) {
			// The group panel alone slides straight in; in every other case the sequence appends
			// it.
			groupCompletePanelRectTrans.DOAnchorPosX (0, 0.7f).SetEase (Ease.OutBack);
		}
	}

	/// <summary>
	/// Builds one timeline: each panel slides in for 0.7 s, holds 2.5 s, slides out, then the next
	/// slides in; with three panels plus the group panel the last one arrives at 12.4 s. A non-null
	/// third panel requires a non-null second one, which every caller provides.
	/// </summary>
	private void prepareSuccessPanelSequence( RectTransform firstRectTrans, RectTransform secondRectTrans, RectTransform thirdRectTrans) {
		Sequence seq = DOTween.Sequence ();
		Tween tween = firstRectTrans.DOAnchorPosX (0, 0.7f).SetEase (Ease.OutBack);
		seq.Append (tween);

		RectTransform lastRectTrans = firstRectTrans;

		if (secondRectTrans != null) {
			seq.AppendInterval (2.5f);
			Tween tween1 = firstRectTrans.DOAnchorPosX (-2 * Screen.width, 0.7f).SetEase (Ease.OutBack);
			seq.Append (tween1);
			Tween tween2 = secondRectTrans.DOAnchorPosX (0, 0.7f).SetEase (Ease.OutBack);
			seq.Append (tween2);
			lastRectTrans = secondRectTrans;
		}

		if (thirdRectTrans != null) {
			seq.AppendInterval (2.5f);
			Tween tween1 = secondRectTrans.DOAnchorPosX (-2 * Screen.width, 0.7f).SetEase (Ease.OutBack);
			seq.Append (tween1);
			Tween tween2 = thirdRectTrans.DOAnchorPosX (0, 0.7f).SetEase (Ease.OutBack);
			seq.Append (tween2);
			lastRectTrans = thirdRectTrans;
		}

		if (showGroupCompletePanel) {
			seq.AppendInterval (2.5f);
			Tween tween1 = lastRectTrans.DOAnchorPosX (-2 * Screen.width, 0.7f).SetEase (Ease.OutBack);
			seq.Append (tween1);
			Tween tween2 = groupCompletePanelRectTrans.DOAnchorPosX (0, 0.7f).SetEase (Ease.OutBack);
			seq.Append (tween2);
		}
	}

	/// <summary>
	/// Runs when the fail window finishes sliding: shows the achievement panel if needed, starts
	/// the undo bounce and may show an ad after repeated fails.
	/// </summary>
	private void showFailPanels() {
		if (showAchievsPanel) {
			achievsPanelFail.SetActive (true);
			achievsPanelFailRectTrans.DOAnchorPosX (0.0f, 0.7f).SetEase(Ease.OutBack);
		}

		runUndoInfoTween ();

		if (LevelManager.Instance.showAdAfterFollowFails ()) {
			AdManager.Instance.openChartboostInterstitialAd ();
		}
	}

	/// <summary>
	/// Success slides take 0.7 s and fail slides 0.4 s; OnStart parks the panels off screen and
	/// OnComplete brings them in.
	/// </summary>
	private void slideDownWindow(RectTransform myRectTrans, SlideType slideType) {
		if (myRectTrans != null) {
			if (slideType == SlideType.SUCCESS_AND_PANELS) {
				myRectTrans.DOAnchorPosY(0.0f, 0.7f).SetEase(Ease.OutBack).OnStart(movePanelsOutOfView).OnComplete(showSuccessPanels); 
			} else if (slideType == SlideType.FAIL_AND_PANELS) {
				myRectTrans.DOAnchorPosY(0.0f, 0.4f).SetEase(Ease.OutBack).OnStart(moveFailPanelsOutOfView).OnComplete(showFailPanels); 
			} else {
				myRectTrans.DOAnchorPosY(0.0f, 0.7f).SetEase(Ease.OutBack); 
			}
		}
	}

	/// <summary>
	/// Stops the bounce by its "undotween" id without jumping to its end, resumes music and gives
	/// back its pause role.
	/// </summary>
	private void hideFailWindow() {
		DOTween.Kill ("undotween", false);
		failWindow.gameObject.SetActive (false);
		MusicController.Instance.unPauseBgMusic ();
		setPauseWhenBackButton ();
	}

	/// <summary>
	/// Also hides the rank and attempt labels and clears the back handler while the pause window is
	/// open.
	/// </summary>
	private void showPauseWindow() {
		if (pauseWindow != null) {	
			hideBestTimeInfo ();
			hideAttemptCounter ();
			pauseWindow.gameObject.SetActive (true);
			if (UIManager.Instance != null) {
				UIManager.Instance.backFunc = null;
			}
		}
	}

	private void hidePauseWindow() {
		if (pauseWindow != null) {	
			showBestTimeInfo ();
			pauseWindow.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Every rank level gets the record panel, with or without a new record; the info panel shows
	/// only when no other panel does.
	/// </summary>
	private void showSuccessWindow() {
		hideAttemptCounter ();

		newRecordPanel.SetActive(false);
		infoPanel.SetActive (false);
		achievsPanel.SetActive (false);
		giftUndoPanel.SetActive (false);
		groupCompletePanel.SetActive (false);

		showRecordPanel = rankLevel;
		showAchievsPanel = newAchievs > 0;
		showGiftUndoPanel = newGiftUndo > 0;

		if (showRecordPanel) {
			hideBestTimeInfo ();
			setRecordPanel ();
		}
		if (showAchievsPanel) {
			setAchievsPanel ();
		}
		if (showGiftUndoPanel) {
			setGiftUndoPanel ();
		}
		if (showGroupCompletePanel) {
			setGroupCompletePanel ();
		}
			
		bool showAnyPanel = showRecordPanel || showAchievsPanel || showGiftUndoPanel || showGroupCompletePanel;

		if (!showAnyPanel) {
			infoPanel.SetActive (true);
		}

		nextLevelNumberText.text = LevelManager.Instance.getActNumLevel ().ToString ();

		// The time and rank icons describe the level that getActLevelPack(true) returns at this
		// point.
		Level actLevel = LevelManager.Instance.getActLevelPack (true); 
		if (actLevel != null) {
			timeInfoImage.SetActive (actLevel.TimeAvailable > 0.0f);
			rankInfoImage.SetActive (actLevel.IsRank);
		}

		if (successWindow != null) {
			successWindow.gameObject.SetActive (true);
		}

		if (showAnyPanel) {
			slideDownWindow (successWindowRectTrans, SlideType.SUCCESS_AND_PANELS);
		} else {
			slideDownWindow (successWindowRectTrans, SlideType.ONLY_SUCCESS_WINDOW);
		}

		if (UIManager.Instance != null) {
			UIManager.Instance.backFunc = null;
		}
	}

	/// <summary>
	/// Three decimals, e.g. "NEW RECORD: 12.346s !".
	/// </summary>
	private void setRecordPanel() {
		if (newRecordPanel != null) {	
			if (isNewRecord) {
				newRecordText.text = "NEW RECORD: " + rankTime.ToString ("F3") + "s !";
			} else {
				newRecordText.text = "YOUR TIME: " + rankTime.ToString ("F3") + "s";
			}
		}
	}

	private void setGiftUndoPanel() {
		if (giftUndoPanel != null) {	
			giftUndoCounterText.text = "+" + newGiftUndo.ToString () + " UNDO";
		}
	}

	/// <summary>
	/// Level 50 shows "LEVELS 26 - 50" and totals shots for range 50 / 25 = 2.
	/// </summary>
	private void setGroupCompletePanel() {
		if (groupCompletePanel != null) {	
			levelsRangeText.text = "LEVELS " + (levelNumber - 24) + " - " + levelNumber;
			int levelsRange = levelNumber / 25;
			int completeShots = LevelManager.Instance.countAllShotsFromPassedLevelsFromRange (levelsRange);
			completeShotsText.text = completeShots.ToString ();
		}
	}

	/// <summary>
	/// A count of 1 reads "ACHIEVEMENT", 2 or more "ACHIEVEMENTS".
	/// </summary>
	private void setAchievsPanel() {
		if (achievsPanel != null) {	
			achievsCounterText.text = newAchievs.ToString();
			if (newAchievs > 1) {
				achievsDescText.text = "ACHIEVEMENTS";
			} else {
				achievsDescText.text = "ACHIEVEMENT";
			}
		}
	}

	private void setAchievsPanelFail() {
		if (achievsPanelFail != null) {	
			achievsCounterFailText.text = newAchievs.ToString();
			if (newAchievs > 1) {
				achievsDescFailText.text = "ACHIEVEMENTS";
			} else {
				achievsDescFailText.text = "ACHIEVEMENT";
			}
		}
	}

	/// <summary>
	/// The best-time label is toggled on rank levels only; on other levels it is left as it is.
	/// </summary>
	private void showBestTimeInfo() {
		if (bestTimeText != null) {
			if (rankLevel) {	
				bestTimeText.gameObject.SetActive(true); 
			}
		}
	}

	private void hideBestTimeInfo() {
		if (bestTimeText != null) {
			if (rankLevel) {
				bestTimeText.gameObject.SetActive(false);
			}
		}
	}

	private void hideSuccessWindow() {
		if (successWindow != null) {
			successWindow.gameObject.SetActive (false);
		}
	}

	private void setRemainShots() {
		if (remainShotsText != null) {
			remainShotsText.text = globalShots.ToString();
		}
	}

	/// <summary>
	/// timeScale persists across scene loads, so it is reset in case the reload comes from the
	/// pause window.
	/// </summary>
	private void reloadLevel() {
		Time.timeScale = 1; // if Reload after Pause
		MusicController.Instance.unPauseBgMusic ();
		Application.LoadLevel(Application.loadedLevelName);	
	}

	/// <summary>
	/// The next scene name pads the number to three digits, so level 7 loads "Level007".
	/// </summary>
	private void loadNextLevel() {
		string nameOfNextLevel = "Level" + LevelManager.Instance.getActNumLevel().ToString("000");
		Application.LoadLevel(nameOfNextLevel);	
	}
		
	/// <summary>
	/// Points LevelManager's actual level back at this one before reloading the scene.
	/// </summary>
	private void loadAgainActLevel() {
		LevelManager.Instance.setActualLevelEqualsCustomLevel ( levelNumber );
		Application.LoadLevel(Application.loadedLevelName);	
	}

	/// <summary>
	/// Resets timeScale only when paused, and restores music volume before loading "MainMenu".
	/// </summary>
	public void backToMenu() {		
		if (isPaused) {
			Time.timeScale = 1;
		}
		MusicController.Instance.unPauseBgMusic ();
		MusicController.Instance.setVolumeBgMusic (0.6f);
		Application.LoadLevel("MainMenu");	
	}

	/// <summary>
	/// Hides the window, unpauses, then gives back its pause role.
	/// </summary>
	public void resumeAfterPause() {
		hidePauseWindow ();
		changePauseState ();
		setPauseWhenBackButton ();
	}

	/// <summary>
	/// Offered only on a timeout, which only time levels reach; with no undo left it opens the
	/// lack-undo window instead.
	/// </summary>
	public void useBackTime(){
		if (LevelManager.Instance.getUndo () == 0) {
			openLackUndoWindow ();
			return;
		}
		AnalyticsManager.sendBackTime ();

		LevelManager.Instance.setNewUsedUndo ();

		LevelManager.Instance.changeUndoQuantity (-1);
		refreshUndoQuantityLabels ();

		MusicController.Instance.playUseUndoClip ();

		// hide failWindow
		hideFailWindow ();

		// return to intial time for timelevels
		levelTime = initLevelTime;
		// Cleared so a later useUndo falls back to the full time rather than a hit from before
		// this rewind.
		timerForLastGoodShot = 0.0f;
		actIntRemainTime = (int) Mathf.Ceil (levelTime);
		showRemainTime ();
		initControlsForTimeLevels ();

		// Clearing the flag last makes Update resume counting down from the restored time.
		gameStopped = false;
	}

	/// <summary>
	/// Gives back the missed shot, removes its red marker and resumes; rank time keeps its value,
	/// so the clock continues from the miss.
	/// </summary>
	public void useUndo(){
		if (LevelManager.Instance.getUndo () == 0) {
			openLackUndoWindow ();
			return;
		}
		AnalyticsManager.sendBackShot ();

		LevelManager.Instance.setNewUsedUndo ();

		LevelManager.Instance.changeUndoQuantity (-1);
		refreshUndoQuantityLabels ();

		MusicController.Instance.playUseUndoClip ();

		globalShots++;
		setRemainShots ();

		Destroy (lastFailShotRedBullet);

		// one more time for time levels or ranks
		if (timeLevel) {
			// With no accepted hit yet the value is 0 and the full time is restored instead.
			if (timerForLastGoodShot > 0){
				levelTime = timerForLastGoodShot;
			} else {
				levelTime = initLevelTime;
			}
			actIntRemainTime = (int) Mathf.Ceil (levelTime);
			showRemainTime ();
			initControlsForTimeLevels ();
		}

		hideFailWindow ();

		if (rankLevel) {
			showBestTimeInfo ();
			initControlsForRankLevels ();
		}

		gameStopped = false;
	}

	/// <summary>
	/// These Finds work only while the pause window is active, which Awake keeps it until wiring is
	/// done.
	/// </summary>
	private void setPauseWindowOnClicks() {
		if (pauseWindow == null) {
			return;
		}

		Button resumeButton = GameObject.Find ("ResumeButton").GetComponent<Button> (); 
		resumeButton.onClick.RemoveAllListeners();
		resumeButton.onClick.AddListener (resumeAfterPause);

		Button backToMenuPauseButton = GameObject.Find ("BackToMenuPause").GetComponent<Button> (); 
		backToMenuPauseButton.onClick.RemoveAllListeners();
		backToMenuPauseButton.onClick.AddListener (backToMenu);

		Button restartButton = GameObject.Find ("RestartButton").GetComponent<Button> (); 
		restartButton.onClick.RemoveAllListeners();
		restartButton.onClick.AddListener (reloadLevel);
	}

	private void setLackUndoWindowOnClicks() {
		if (lackUndoWindow == null) {
			return;
		}

		Button lackUndoCloseButton = GameObject.Find ("LackUndoCloseButton").GetComponent<Button> (); 
		if (lackUndoCloseButton != null) {
			lackUndoCloseButton.onClick.RemoveAllListeners ();
			lackUndoCloseButton.onClick.AddListener (closeLackUndoWindow);
		}
	}

	/// <summary>
	/// The two undo buttons are kept in fields because showFailWindow switches between them on
	/// every fail.
	/// </summary>
	private void setFailWindowOnClicks() {
		if (failWindow == null) {
			return;
		}

		undoShotButton = GameObject.Find ("UndoButton").GetComponent<Button> ();
		if (undoShotButton != null) {
			undoShotButton.onClick.RemoveAllListeners ();
			undoShotButton.onClick.AddListener (useUndo);
			if (undoForbidden) {
				undoShotButton.interactable = false;
			}
		}

		backTimeButton = GameObject.Find ("BackTimeButton").GetComponent<Button> ();
		if (backTimeButton != null) {
			backTimeButton.onClick.RemoveAllListeners ();
			backTimeButton.onClick.AddListener (useBackTime);
			if (undoForbidden) {
				backTimeButton.interactable = false;
			}
		}

		Button backToMenuButton = GameObject.Find ("BackToMenu").GetComponent<Button> (); 
		backToMenuButton.onClick.RemoveAllListeners();
		backToMenuButton.onClick.AddListener (backToMenu);

		Button retryLevelButton = GameObject.Find ("RetryLevelButton").GetComponent<Button>();  
		retryLevelButton.onClick.RemoveAllListeners();
		retryLevelButton.onClick.AddListener(reloadLevel);

		// call a video ad to gain an Undo
		GameObject videoAdButtonObj = GameObject.Find("VideoAdButton");
		// The video-ad button is wired only when the ad manager exists; otherwise its old
		// listeners are removed and nothing is added.
		if (videoAdButtonObj != null) {
			Button videoAdButton = videoAdButtonObj.GetComponent<Button>();  
			videoAdButton.onClick.RemoveAllListeners ();
			if (AdManager.Instance != null) {
				videoAdButton.onClick.AddListener (AdManager.Instance.mediateRewardAd);
			}
		}
	}

	/// <summary>
	/// Public so other scripts can refresh both undo labels after the undo count changes.
	/// </summary>
	public void refreshUndoQuantityLabels () {
		int undoQuantity = LevelManager.Instance.getUndo ();
		if (undoQuantityText != null) {
			undoQuantityText.text = undoQuantity.ToString ();
		}
		if (undoQuantityBackTimeText != null) {
			undoQuantityBackTimeText.text = undoQuantity.ToString ();
		}
	}

	/// <summary>
	/// Shows the skip button only when LevelManager allows a skip; hidden levels keep it hidden.
	/// </summary>
	public void refreshLevelButtonsLabels () {
		if (hiddenLevel) {
			return;
		}

		bool skipLevel = LevelManager.Instance.isSkipAvailable ();

		skipLevelButton.SetActive (skipLevel);
	}

	/// <summary>
	/// Hidden levels hide the next-level button; the screenshot panel doubles as the share button.
	/// </summary>
	private void setSuccessWindowOnClicks() {
		if (successWindow == null) {
			return;
		}

		Button backToMenuSuccButton = GameObject.Find ("BackToMenuSucc").GetComponent<Button> (); 
		backToMenuSuccButton.onClick.RemoveAllListeners();
		backToMenuSuccButton.onClick.AddListener(backToMenu);

		Button nextLevelButton = GameObject.Find ("NextLevelButton").GetComponent<Button>();  
		if (hiddenLevel) {
			nextLevelButton.interactable = false; 
			nextLevelButton.gameObject.SetActive (false);
		} else {
			nextLevelButton.onClick.RemoveAllListeners();
			nextLevelButton.onClick.AddListener(loadNextLevel);
		}

		Button againActLevelButton = GameObject.Find ("AgainActLevelButton").GetComponent<Button>();  
		againActLevelButton.onClick.RemoveAllListeners ();
		againActLevelButton.onClick.AddListener(loadAgainActLevel);

		Button shareShotButton = myShotPanel.GetComponent<Button>();  
		if (shareShotButton != null) {
			shareShotButton.onClick.RemoveAllListeners();
			shareShotButton.onClick.AddListener(shareScreenShot);
		}
	}


	/// <summary>
	/// While open, back closes this window.
	/// </summary>
	private void openLackUndoWindow() {
		if (lackUndoWindow != null) {			
			lackUndoWindow.SetActive (true);
			if (UIManager.Instance != null) {
				UIManager.Instance.backFunc = closeLackUndoWindow;
			} 
		}
	}

	/// <summary>
	/// Acts only when the window is open, then clears the back handler it set.
	/// </summary>
	public void closeLackUndoWindow() {
		if (lackUndoWindow != null && lackUndoWindow.activeSelf) {			
			lackUndoWindow.SetActive (false);
			if (UIManager.Instance != null) {
				UIManager.Instance.backFunc = null;
			} 
		}
	}

	/// <summary>
	/// Buys a product named by the actual level number, e.g. "skip_42", and runs skipActualLevel
	/// after the purchase.
	/// </summary>
	public void buySkipActualLevel() {

		int goal = LevelManager.Instance.getActNumLevel ();

		IAPManager.Instance.afterBuyFunc = skipActualLevel;
		IAPManager.Instance.purchase ("skip_" + goal);
	}

	public void skipActualLevel() {

		// Cleared first so one purchase triggers only one skip.
		IAPManager.Instance.afterBuyFunc = null;

		int actNumLevel = LevelManager.Instance.getActNumLevel ();

		bool skipSuccessfull = LevelManager.Instance.skipLevel(actNumLevel);

		// A successful skip loads the next level; otherwise the player goes back to the menu.
		if (skipSuccessfull) {
			loadNextLevel ();
		} else {
			backToMenu ();
		}
	}

	/// <summary>
	/// Ignored while stopped or already paused, so the pause window is never stacked.
	/// </summary>
	public void turnPause() {
		if (gameStopped || isPaused) {
			return;
		}

		changePauseState ();
		showPauseWindow ();
	}

	/// <summary>
	/// Toggles timeScale between 0 and 1; on resume the clip follows fastTimerTurnOn, then the
	/// level type, and on pause timer clips stop.
	/// </summary>
	public void changePauseState() {
		if (gameStopped ) {
			return;
		}

		bool oldStateIsPause = isPaused;

		isPaused = !isPaused;
		float newTimeScale = isPaused ? 0.0f : 1f;
		Time.timeScale = newTimeScale;
			
		if (timeLevel || rankLevel) {
			if (oldStateIsPause) {
				if (fastTimerTurnOn) {
					MusicController.Instance.playTimerFastClip ();
				} else if (timeLevel) {
					MusicController.Instance.playTimerNormalClip ();
				} else if (rankLevel) {
					MusicController.Instance.playRankOneSecondClip ();
				}
			} else {
				MusicController.Instance.stopTimerEffects ();
			}
		}
	}

	/// <summary>
	/// Levels with a fixed image copy the shots label color to the other labels and the bullet icon
	/// color to the time and rank icons.
	/// </summary>
	private void setColorsForFixedLevels() {

		Color fontsColor = remainShotsText.color;

		if (attemptCounterText != null) {
			attemptCounterText.color = fontsColor;
		}

		if (bestTimeText != null) {
			bestTimeText.color = fontsColor;
		}

		if (remainTimeText != null) {
			remainTimeText.color = fontsColor;
		}

		GameObject bulletImage = GameObject.Find ("BulletImage");
		if (bulletImage != null) {
			Color imagesColor = bulletImage.GetComponent<Image>().color;
			timeImage.GetComponent<Image> ().color = imagesColor;
			rankImage.GetComponent<Image> ().color = imagesColor;
		}
	}

	/// <summary>
	/// Applies a color pack to the background, labels, icons, every target and both sights.
	/// </summary>
	private void setCustomColorsForGamePlay(ColorsPack myColors) {

		Camera.main.backgroundColor = myColors.Background;

		remainShotsText.color = myColors.Texts;
		remainTimeText.color = myColors.Texts;
		if (attemptCounterText != null) {
			attemptCounterText.color = myColors.Texts;
		}
		if (bestTimeText != null) {
			bestTimeText.color = myColors.Texts;
		}
		timeImage.GetComponent<Image> ().color = myColors.Icons;
		rankImage.GetComponent<Image> ().color = myColors.Icons;

		GameObject bulletImage = GameObject.Find ("BulletImage");
		bulletImage.GetComponent<Image>().color = myColors.Icons; 

		GameObject levelNumber = GameObject.Find ("LevelNumber");
		levelNumber.GetComponent<Image>().color = myColors.LevelApla; 

		levelNumberText.color = myColors.LevelNumber; 

		// Sets both the color each target uses on hit and its sprite color.
		ElemStatus[] currLevelElements = targetTransform.GetComponentsInChildren<ElemStatus> (); 

		for (int i = 0; i < currLevelElements.Length; i++) {
			currLevelElements[i].setColorForHit (myColors.Hits);
			currLevelElements[i].gameObject.GetComponent<SpriteRenderer>().color = myColors.Shapes;
		}

		// Each sight's sprite is on the first child of its named object.
		GameObject horizSight = GameObject.Find ("HorizontalSight").transform.GetChild(0).gameObject;
		if (horizSight != null) {
			horizSight.GetComponent<SpriteRenderer> ().color = myColors.Sights;
		}

		GameObject vertSight = GameObject.Find ("VerticalSight").transform.GetChild(0).gameObject;
		if (vertSight != null) {
			vertSight.GetComponent<SpriteRenderer> ().color = myColors.Sights;
		}
	}

	// take screenshot of current pic
	private IEnumerator MakeGamePlayShot () {

		// rotate image if new level one
		if (imageLevels.Contains(levelNumber)) {
			// Levels listed in imageLevels rotate the target pack back to zero 0.3 s after the
			// win, before the capture.
			yield return new WaitForSeconds (0.3f);
			rotateTargetPackWithImage ();
		}

		// slide down watermark if exists
		runWatermarkTween ();

		// Waits for the 0.4 s watermark rise to finish and puts the attempt text back so both
		// appear in the screenshot.
		yield return new WaitForSeconds (0.8f);

		// show attempt of levels
		if (attemptCounterText != null) {
			attemptCounterText.text = "ATTEMPT " + attemptForLevel;
		}

		// ReadPixels must run after the frame is rendered, which this wait ensures.
		yield return new WaitForEndOfFrame ();

		// Create a texture the size of the screen, without ad
		int width = Screen.width;
		// The bottom 15 % is left out; on a 1920 px screen that skips 288 px and captures 1632 px
		// starting at y 288, since screen pixels count up from the bottom.
		int height = Screen.height;
		int adPlace = (int)Mathf.Floor(height * 0.15f);
		height -= adPlace;
		tex = new Texture2D( width, height, TextureFormat.RGB24, false );

		// Read screen contents into the texture
		tex.ReadPixels(new Rect(0, adPlace, width, height), 0, 0);
		tex.Apply();

		//store shoot
		myShotImage.texture = tex;

		// After the capture the watermark slides back down to 0.
		yield return new WaitForEndOfFrame ();

		slideDownWatermarkTween ();
	}

	/// <summary>
	/// Fits the preview image to the capture's aspect ratio by moving its offsets inward. On a 1080
	/// x 1920 screen the ratio is 1632 / 1080 = 1.511; a 600 x 800 image gives needHeight 529.4, so
	/// it narrows by 70.6 to 529.4 wide, while a 600 x 1000 image instead gets shorter by 93.3 to
	/// 906.7.
	/// </summary>
	private void calculateShotImageSize() {

		RectTransform rectTrans = myShotObject.GetComponent<RectTransform> ();

		if (rectTrans != null) {

			int width = Screen.width;
			int height = Screen.height;
			int adPlace = (int)Mathf.Floor(height * 0.15f);
			height -= adPlace;
			float yToXRatio = (float)height / width;

			Vector3[] corners = new Vector3[4];
			rectTrans.GetWorldCorners (corners);

			float currentWidth = corners[2].x - corners[0].x; 
			float currentHeight = corners[1].y - corners[0].y;

			// if game image is more narrow, cropp its height
			float needHeight = currentHeight / yToXRatio;
			float cropHeight = needHeight - currentWidth;

			// else crop its width
			float needWidth = currentWidth * yToXRatio;
			float cropWidth = needWidth - currentHeight;

			if (needHeight <= currentWidth) {
				rectTrans.offsetMax = new Vector2 (cropHeight / 2, rectTrans.offsetMax.y); 
				rectTrans.offsetMin = new Vector2 (-cropHeight / 2, rectTrans.offsetMin.y);
			} else if (needWidth <= currentHeight) {
				rectTrans.offsetMin = new Vector2 (rectTrans.offsetMin.x, -cropWidth / 2);
				rectTrans.offsetMax = new Vector2 (rectTrans.offsetMax.x, cropWidth / 2);
			}
		}
	}

	/// <summary>
	/// The share text depends on the level type and on whether a new record was set; LevelManager
	/// is told about each share.
	/// </summary>
	private void shareScreenShot() {
		if (tex != null) {
			// turn on the flag to share screenshot just once after level success
			string text = string.Empty;
			if (!rankLevel) {
				text = "Wow! I just passed this level #pivoty, and you? #lanvotra";
			} else if (isNewRecord) {
				text = "It's my new record " + rankTime + "s. Can you beat me? #pivoty #lanvotra";
			} else {
				text = "My time " + rankTime + "s. Can you beat me? #pivoty #lanvotra";
			}
			LevelManager.Instance.setShareScreenshot(); 
			PlayStoreManager.Instance.shareIntent (text, tex);
			AnalyticsManager.sendDesignEvent("share:screenshot:" + Application.loadedLevelName);
		}
	}

	// for test
	private IEnumerator FPS() {
		// Counts frames over each interval measured in real time, e.g. 30 frames in 0.5 s gives
		// 60; WaitForSeconds uses scaled time, so updates wait while paused.
		for(;;){
			// Capture frame-per-second
			int lastFrameCount = Time.frameCount;
			float lastTime = Time.realtimeSinceStartup;
			yield return new WaitForSeconds(frequency);
			float timeSpan = Time.realtimeSinceStartup - lastTime;
			int frameCount = Time.frameCount - lastFrameCount;
			int FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
			
			// Display it
			fpsCounterText.text = FramesPerSec.ToString();
		}
	}

	/// <summary>
	/// Records the watermark's vertical offsets, with offsetMin.y in x and offsetMax.y in y.
	/// </summary>
	private void saveWatermarkPos() {
		if (watermarkRectTrans != null) {
			watermarkVec = new Vector2(watermarkRectTrans.offsetMin.y, watermarkRectTrans.offsetMax.y); 
		}
	}

	/// <summary>
	/// Saves the undo panel's vertical offsets so showFailWindow can reset its bounce each time.
	/// </summary>
	private void saveUndoInfoPanelPos() {
		undoInfoPanelRectTrans = undoInfoPanel.GetComponent<RectTransform>();	
		if (undoInfoPanelRectTrans != null) {
			undoInfoPanelVec = new Vector2(undoInfoPanelRectTrans.offsetMin.y, undoInfoPanelRectTrans.offsetMax.y); 
		}
	}

	/// <summary>
	/// Bounces the panel to a quarter of its world height and back every 0.3 s, e.g. 50 for a
	/// 200-unit panel, without end until hideFailWindow kills the "undotween" id.
	/// </summary>
	private void runUndoInfoTween() {
		if (undoInfoPanelRectTrans != null) {
			Vector3[] corners = new Vector3[4];
			undoInfoPanelRectTrans.GetWorldCorners (corners);

			float currentHeight = corners[1].y - corners[0].y;
			int needHeight = (int)(currentHeight / 4);

			undoInfoPanelRectTrans.DOAnchorPosY(needHeight, 0.3f).SetLoops(-1, LoopType.Yoyo).SetId("undotween"); 
		}
	}

	/// <summary>
	/// Brings the watermark back to its resting position after the capture.
	/// </summary>
	private void slideDownWatermarkTween() {
		if (watermarkRectTrans != null) {
			watermarkRectTrans.DOAnchorPosY (0, 0.4f);
		}
	}

	/// <summary>
	/// Turns the target pack upright over 0.2 s.
	/// </summary>
	private void rotateTargetPackWithImage() {
		if (targetTransform != null) {
			targetTransform.DORotate(new Vector3(0, 0, 0), 0.2f);
		}
	}

	/// <summary>
	/// Raises the watermark by the same floored 15 % that MakeGamePlayShot leaves out, so it sits
	/// right at the bottom of the captured area.
	/// </summary>
	private void runWatermarkTween() {
		if (watermarkRectTrans != null) {
			int adTop = (int)Mathf.Floor(Screen.height * 0.15f);
			watermarkRectTrans.DOAnchorPosY (adTop, 0.4f);
		}
	}

	// for final level only
	private void hideAllFinalLevelElems() {
		// Called in Awake on the final level only, before any reveal.
		showHidePlayerLeft (false);
		showHidePlayerRight (false);
		showHideCongratLine (false);
	}

	private void showHidePlayerLeft(bool show) {
		if (playerLeft != null) {
			playerLeft.SetActive (show);
		}
	}

	private void showHidePlayerRight(bool show) {
		if (playerRight != null) {
			playerRight.SetActive (show);
		}
	}

	private void showHideCongratLine(bool show) {
		if (congratLine != null) {
			congratLine.SetActive (show);
		}
	}

	// HELPERS 
	public void doNothing() {
		// Back handler that ignores back presses while the tip panel is shown.
		return;
	}

	// show leaderboard for time record
	private void showTimeRecordLeaderboard() {
		// Level 42 opens "level_42_best_times".
		string leaderboard = "level_" + levelNumber + "_best_times";
		PlayStoreManager.Instance.showLeaderboard (leaderboard);
	}

	// show leaderboards for total shots for group levels
	private void showGroupLevelsLeaderboard() {
		// Only every 25th level has a group leaderboard.
		if (levelNumber % 25 != 0) {
			return;
		}
		// Both range bounds are joined with no separator, so level 50 opens
		// "shots_to_complete_levels_2650".
		string leaderboard = "shots_to_complete_levels_" + (levelNumber - 24) + levelNumber;
		PlayStoreManager.Instance.showLeaderboard (leaderboard);
	}
}
