/*
 * Drives a level-select screen in which an EnhancedScroller shows levels in up/down pairs,
 * followed by rows of hidden levels. Awake claims the static Instance and finds scene objects by
 * name. Start fills the pair list from LevelManager and reloads the scroller, and GetCellView then
 * picks one of seven prefabs from each pair's hidden and available flags. buyUnlockAllLevels
 * registers unlockAllLevels as IAPManager's after-purchase callback. Typed codes may reveal hidden
 * levels, and the reveals are counted so OnDestroy can update achievements once as the screen goes
 * away.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

public class ChooseLevelScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    /// <summary>
    /// Set by the first instance's Awake; a later instance destroys its own GameObject.
    /// </summary>
    public static ChooseLevelScrollerController Instance;

	/// <summary>
	/// Regular pairs come first and hidden pairs are appended after them.
	/// </summary>
	private List<ChooseLevelDataPair> _data;
	public EnhancedScroller myScroller;
    /// <summary>
    /// One prefab for each case GetCellView tells apart: three for regular pairs and four for
    /// hidden ones.
    /// </summary>
    public EnhancedScrollerCellView suspBothLevelsPrefab;
    public EnhancedScrollerCellView openBothLevelsPrefab;
    public EnhancedScrollerCellView openUpSuspDownPrefab;
    public EnhancedScrollerCellView hiddenBothPrefab;
    public EnhancedScrollerCellView hiddenOpenUpPrefab;
    public EnhancedScrollerCellView hiddenOpenDownPrefab;
    public EnhancedScrollerCellView hiddenOpenBothPrefab;

    private Text currLevelText;
    private GameObject timeImage, rankImage;
    private GameObject closePanel;
    private GameObject inputPanel;
    private InputField otherLevelInputField;
    private Text messageText;
    private bool isInputPanelShow = false;
    private GameObject discoverHiddenPanel;
    private Button unlockAllLevelsButton;

    private int currMaxLevel = 1;
    private int realDataIdx = 0;
    /// <summary>
    /// Counts hidden levels revealed while this screen exists; any nonzero count triggers the
    /// achievement update in OnDestroy.
    /// </summary>
    private int discoveredLevels = 0;
    private bool upElem = true;

	// Use this for initialization
	void Awake ()
    {
        // A destroyed UnityEngine.Object tests false, so an Instance left over from an earlier,
        // unloaded copy doesn't block a new one.
        if (Instance)
        {
            GameObject.Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
        }

        // GameObject.Find sees only active objects, so each named object must be active here.
        currLevelText = GameObject.Find("CurrLevelText").GetComponent<Text>();
        rankImage = GameObject.Find("RankImage");
        timeImage = GameObject.Find("TimeImage");
        closePanel = GameObject.Find("ClosePanel");
        if (closePanel != null)
        {
            closePanel.SetActive(false);
        }

        inputPanel = GameObject.Find("InputPanel");
        if (inputPanel != null)
        {
            otherLevelInputField = GameObject.Find("LevelInputField").GetComponent<InputField>();
            if (otherLevelInputField != null)
            {
                messageText = GameObject.Find("MessageText").GetComponent<Text>();
                messageText.gameObject.SetActive(false);
                // submitOtherLevel runs on submit and also when the field loses focus.
                otherLevelInputField.onEndEdit.AddListener(submitOtherLevel);
            }
            // Deactivated after the lookups, since inactive objects can't be found by name.
            inputPanel.SetActive(false);
        }

        discoverHiddenPanel = GameObject.Find("DiscoverHiddenPanel");
        hideDiscoverPanel();

        bool areLevelsUnlocked = LevelManager.Instance.isAllLevelsUnlocked();
        GameObject unlockAllLevelsGO = GameObject.Find("UnlockAllLevelsButton");
        unlockAllLevelsButton = unlockAllLevelsGO.GetComponent<Button>();
        if (unlockAllLevelsButton != null)
        {
            // Clickable only while LevelManager reports some levels still locked.
            unlockAllLevelsButton.interactable = !areLevelsUnlocked;
        }
	}

    void OnDestroy()
    {
        // Runs once as the screen is torn down, no matter how many levels were revealed.
        if (discoveredLevels > 0 && AchievManager.Instance != null)
        {
            AchievManager.Instance.actualizeHiddenLevelsAchievs();
        }
    }
	
	// Use this for initialization
	void Start ()
    {
        // Sets currMaxLevel before the scroll check below.
        refreshLevelButtonLabel();

		_data = new List<ChooseLevelDataPair>();
		loadData();

		// Data is ready before the delegate is set, since ReloadData immediately asks for the
		// count and views.
		myScroller.Delegate = this;
		myScroller.ReloadData();

        if (currMaxLevel >= 5)
        {
            scrollToLevel(currMaxLevel);
        }

        AnalyticsManager.sendDesignEvent("gui:chooseLevel");
	}

    private void loadData()
    {
        // Cleared so each rebuild replaces rows rather than appending them.
        _data.Clear();

        for (int levelNum = 1; levelNum <= LevelManager.MAX_LEVEL; levelNum += 2)
        {
            Level actualLevel = LevelManager.Instance.getLevelPack(levelNum);
            Level downLevel = LevelManager.Instance.getLevelPack(levelNum + 1);
            // A missing pack drops the whole pair, and later rows move up one.
            if (actualLevel != null && downLevel != null)
            {
                bool isLevelAvailable = LevelManager.Instance.isLevelAvailable(levelNum);
                bool isDownLevelAvailable = LevelManager.Instance.isLevelAvailable(levelNum + 1);
                bool isActualLevelSkipped = LevelManager.Instance.isLevelSkipped(levelNum);
                bool isDownLevelSkipped = LevelManager.Instance.isLevelSkipped(levelNum + 1);
                // isTimeLevel needs TimeAvailable above 1.0; Id 7 yields Level007.
                ChooseLevelData upLevelData = new ChooseLevelData()
                {
                    levelNum = actualLevel.Id,
                    isAvailable = isLevelAvailable,
                    isHidden = actualLevel.IsHidden,
                    isSkipped = isActualLevelSkipped,
                    isRankLevel = actualLevel.IsRank,
                    isTimeLevel = (actualLevel.TimeAvailable > 1.0f),
                    levelName = "Level" + actualLevel.Id.ToString("000"),
                };
                ChooseLevelData downLevelData = new ChooseLevelData()
                {
                    levelNum = downLevel.Id,
                    isAvailable = isDownLevelAvailable,
                    isHidden = downLevel.IsHidden,
                    isSkipped = isDownLevelSkipped,
                    isRankLevel = downLevel.IsRank,
                    isTimeLevel = (downLevel.TimeAvailable > 1.0f),
                    levelName = "Level" + downLevel.Id.ToString("000"),
                };

                _data.Add(new ChooseLevelDataPair {levelUp = upLevelData, levelDown = downLevelData});
            }
        }

        // Pairs hidden 1 with 2, 3 with 4, and so on while the pair's first number is below
        // MAX_HIDDEN_LEVEL. Their levelNum is shifted past the regular range, so hidden 1 becomes
        // MAX_LEVEL + 1.
        for (int levelNum = 1; levelNum < LevelManager.MAX_HIDDEN_LEVEL; levelNum += 2)
        {
            bool isUpHiddenAvailable = LevelManager.Instance.isHiddenAvailable(levelNum);
            bool isDownHiddenAvailable = LevelManager.Instance.isHiddenAvailable(levelNum + 1);
            // Only availability is read here. isHidden is forced true, the skipped, rank and time
            // flags are left unset, and 3 gives Hidden03.
            ChooseLevelData upHiddenLevelData = new ChooseLevelData()
            {
                levelNum = levelNum + LevelManager.MAX_LEVEL,
                isAvailable = isUpHiddenAvailable,
                isHidden = true,
                levelName = "Hidden" + levelNum.ToString("00"),
            };
            ChooseLevelData downHiddenLevelData = new ChooseLevelData()
            {
                levelNum = levelNum + LevelManager.MAX_LEVEL + 1,
                isAvailable = isDownHiddenAvailable,
                isHidden = true,
                levelName = "Hidden" + (levelNum + 1).ToString("00"),
            };

            _data.Add(new ChooseLevelDataPair {levelUp = upHiddenLevelData, levelDown = downHiddenLevelData});
        }
    }

	//my code
	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		// Covers both regular and hidden rows.
		return _data.Count;
	}

	//my code
	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
        return 290.0f; // cell size for open levels (cannot be smaller because of closed level displaying)
	}

	//my code
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
        ChooseLevelDataPair pair = _data[dataIndex];

        // A pair counts as regular only if neither member is hidden; otherwise the hidden prefabs
        // are used.
        if ((!pair.levelUp.isHidden) && (!pair.levelDown.isHidden))
        { // show elems representing Levels 001-200
            if ((!pair.levelUp.isAvailable) && (!pair.levelDown.isAvailable))
            { // suspended both levels
                // The scroller returns a recycled or new instance of this prefab, and SetData
                // rebinds it to the pair on each call.
                SuspBothLevelsView cellView = scroller.GetCellView(suspBothLevelsPrefab) as SuspBothLevelsView;
                cellView.SetData(pair);
                return cellView;
            }
            else if ((pair.levelUp.isAvailable) && (pair.levelDown.isAvailable))
            { // open both levels
                OpenBothLevelsView cellView = scroller.GetCellView(openBothLevelsPrefab) as OpenBothLevelsView;
                cellView.SetData(pair);
                return cellView;
            }
            else if ((pair.levelUp.isAvailable) && (!pair.levelDown.isAvailable))
            { // open upLevel and suspended downLevel
                OpenUpSuspDownView cellView = scroller.GetCellView(openUpSuspDownPrefab) as OpenUpSuspDownView;
                cellView.SetData(pair);
                return cellView;
            }
        }
        else
        { // show elems representing Levels Hidden01-Hidden12
            // All four availability combinations have a hidden prefab.
            if ((!pair.levelUp.isAvailable) && (!pair.levelDown.isAvailable))
            { // suspended both levels
                HiddenBothLevelsView cellView = scroller.GetCellView(hiddenBothPrefab) as HiddenBothLevelsView;
                cellView.SetData(pair);
                return cellView;
            }
            else if ((pair.levelUp.isAvailable) && (pair.levelDown.isAvailable))
            { // open both levels
                HiddenOpenBothView cellView = scroller.GetCellView(hiddenOpenBothPrefab) as HiddenOpenBothView;
                cellView.SetData(pair);
                return cellView;
            }
            else if ((pair.levelUp.isAvailable) && (!pair.levelDown.isAvailable))
            { // open upLevel and suspended downLevel
                HiddenOpenUpView cellView = scroller.GetCellView(hiddenOpenUpPrefab) as HiddenOpenUpView;
                cellView.SetData(pair);
                return cellView;
            }
            else if ((!pair.levelUp.isAvailable) && (pair.levelDown.isAvailable))
            { // suspended upLevel and open downLevel
                HiddenOpenDownView cellView = scroller.GetCellView(hiddenOpenDownPrefab) as HiddenOpenDownView;
                cellView.SetData(pair);
                return cellView;
            }
        }

        // Reached only when no branch matches; for regular pairs that is a suspended up level with
        // an open down level.
        return null;
	}

    public void backToMenu()
    {
        MusicController.Instance.playClickClip();
        Application.LoadLevel("MainMenu");
    }

    public void buyUnlockAllLevels()
    {
        // The callback is set before the purchase starts; the product id is a literal string.
        IAPManager.Instance.afterBuyFunc = unlockAllLevels;
        IAPManager.Instance.purchase("unlock_all");
    }

    private void unlockAllLevels()
    {
        // The callback is cleared first, so IAPManager no longer points at this method once it
        // runs.
        IAPManager.Instance.afterBuyFunc = null;

        MusicController.Instance.playUseUndoClip();
        LevelManager.Instance.unlockAllLevels();
        // The refresh comes before the rebuild so the scroll below targets the new max level.
        refreshLevelButtonLabel();

        loadData();

        myScroller.ReloadData();
        scrollToLevel(currMaxLevel);

        if (unlockAllLevelsButton != null)
        {
            unlockAllLevelsButton.interactable = false;
        }
    }

    void refreshLevelButtonLabel()
    {
        currMaxLevel = LevelManager.Instance.getCurrMaxLevel();
        Level actLevel = LevelManager.Instance.getLevelPack(currMaxLevel);
        if (actLevel != null)
        {
            // The time icon shows for any positive TimeAvailable.
            timeImage.SetActive(actLevel.TimeAvailable > 0.0f);
            rankImage.SetActive(actLevel.IsRank);
        }

        currLevelText.text = currMaxLevel.ToString();
    }

    /// <summary>
    /// Jumps to one row before the target's row. Level 7: 7/2 = 3, so viewIdx is 2 and row 2
    /// (levels 5 and 6) comes first. Level 8: 8/2 = 4, realDataIdx 3, viewIdx 2, so it gives the
    /// same row.
    /// </summary>
    private void scrollToLevel(int levelNum)
    {
        int viewIdx = 0;
        realDataIdx = 0;
        upElem = true;
        if ((levelNum % 2) == 0)
        {
            upElem = false;
            int baseViewIdx = levelNum / 2; // donwView (level11) on the 6 position works good
            realDataIdx = baseViewIdx - 1;
            if (baseViewIdx >= 2)
            {
                viewIdx = baseViewIdx - 2; // prev pair of level elems are displayed at first
            }
        }
        else
        {
            upElem = true;
            int baseViewIdx = levelNum / 2; // upView (level11) on the 6 position works good
            realDataIdx = baseViewIdx;
            if (baseViewIdx >= 1)
            {
                viewIdx = baseViewIdx - 1;
            }
        }

        // No animation: immediate tween, zero time, zero offsets.
        EnhancedScroller.TweenType tweenType = EnhancedScroller.TweenType.immediate;
        float time = 0.0f;
        myScroller.JumpToDataIndex(viewIdx, 0f, 0f, true, tweenType, time);
    }

    public void runCurrentMaxLevel()
    {
        // The actual level is set before loading, so the new scene sees it.
        LevelManager.Instance.setActualLevelEqualsMaxLevel();
        MusicController.Instance.playClickClip();
        if (currMaxLevel > 1)
        {
            string levelStr = "Level" + currMaxLevel.ToString("000");

            Application.LoadLevel(levelStr);
        }
        else if (currMaxLevel == 1)
        {
            // With no recorded attempts on level 1, the tutorial scene loads instead of Level001.
            int attCount = LevelManager.Instance.getAttemptsCounterForLevel(1);
            if (attCount == 0)
            {
                MenuManager.Instance.runHelpFromMenu = false;
                Application.LoadLevel("HowToPlayNew");
            }
            else
            {
                Application.LoadLevel("Level001");
            }
        }
    }

    private void submitOtherLevel(string otherLevelNumber)
    {
        // Empty input closes the panel without any lookup.
        if (otherLevelNumber.Equals(string.Empty))
        {
            otherLevelInputField.DeactivateInputField();
            otherLevelInputField.text = string.Empty;
            hideInputPanel();
            return;
        }
        // Stays 999 when parsing throws, so bad text and overflowing numbers are both handled as
        // 999.
        long insertedLevel = 999;
        try
        {
            // insert error byte over Long range
            insertedLevel = long.Parse(otherLevelNumber); 
        }
        catch (System.FormatException)
        {
        }
        catch (System.OverflowException)
        {
        }
        // In-range numbers only scroll; the range check bounds the value before the cast.
        if (insertedLevel >= 1 && insertedLevel <= LevelManager.MAX_LEVEL)
        {
            otherLevelInputField.text = string.Empty;
            otherLevelInputField.DeactivateInputField();
            hideInputPanel();
            scrollToLevel((int)insertedLevel);
        }
        else
        {
            // Everything else goes to LevelManager as a code, and -1 means unknown.
            int levelNum = LevelManager.Instance.checkSecretCode(insertedLevel);
            if (levelNum == -1)
            {
                otherLevelInputField.text = string.Empty;
                otherLevelInputField.Select();
                otherLevelInputField.ActivateInputField();
                messageText.gameObject.SetActive(true);
            }
            else
            {
                otherLevelInputField.text = string.Empty;
                otherLevelInputField.DeactivateInputField();
                hideInputPanel();
                // Above 1000 the value is divided by 10 and scrolled to without revealing
                // anything; 2050 becomes 205.
                if (levelNum > 1000)
                {
                    levelNum /= 10;
                }
                else
                {
                    // The level is revealed before the rebuild so its row shows as available after
                    // ReloadData.
                    LevelManager.Instance.discoverHiddenLevel(levelNum);
                    loadData();
                    myScroller.ReloadData();

                    MusicController.Instance.playUseUndoClip();
                    showDiscoverPanel();
                    // Counted for OnDestroy, then statuses are saved.
                    discoveredLevels++;

                    LevelManager.Instance.saveLevelsStatusesAfterFail();
                }
                scrollToLevel(levelNum);
            }
        }
    }

    public void showDiscoverPanel()
    {
        if (discoverHiddenPanel != null)
        {
            discoverHiddenPanel.SetActive(true);
            // Invoke uses the method name as a string, so renaming hideDiscoverPanel breaks the
            // two-second hide with no compile error.
            Invoke("hideDiscoverPanel", 2.0f);
        }
    }
    private void hideDiscoverPanel()
    {
        if (discoverHiddenPanel != null)
        {
            discoverHiddenPanel.SetActive(false);
        }
    }

    public void showInputPanel()
    {
        // Repeated calls while open are ignored.
        if (isInputPanelShow)
        {
            return;
        }

        MusicController.Instance.playClickClip();
        closePanel.SetActive(true);
        isInputPanelShow = true;
        messageText.gameObject.SetActive(false);
        inputPanel.SetActive(true);
        otherLevelInputField.Select();
        otherLevelInputField.ActivateInputField();

        if (UIManager.Instance != null)
        {
            // backFunc holds the empty doNothing while the panel is open.
            UIManager.Instance.backFunc = doNothing;
        }
    }

    private void hideInputPanel()
    {
        isInputPanelShow = false;
        messageText.gameObject.SetActive(false);
        inputPanel.SetActive(false);
        closePanel.SetActive(false);
        // The reset runs 0.1 seconds later and is found by name.
        Invoke("clearBackFunc", 0.1f);
    }

    private void clearBackFunc()
    {
        if (UIManager.Instance != null)
        {
            UIManager.Instance.backFunc = null;
        }
    }

    /// <summary>
    /// Closes the panel and throws away the typed text without submitting it.
    /// </summary>
    public void clickOutsideInputPanel()
    {
        otherLevelInputField.text = string.Empty;
        otherLevelInputField.DeactivateInputField();
        hideInputPanel();
    }

    public void doNothing()
    {

    }
}
