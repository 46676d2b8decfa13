/*
 * Drives a level-select screen in which an EnhancedScroller shows levels two per row, one up and
 * one down. Awake finds the scene's labels, panels and input field by name. Start fills the pair
 * list from LevelManager and reloads the scroller, which then asks this class for row count, row
 * height and views. Views are created empty and get their data only as they become visible. A
 * typed level number scrolls the list, and a typed code may reveal a level, after which the list
 * is rebuilt and reloaded.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

public class ChooseLevelOnDemandController : MonoBehaviour, IEnhancedScrollerDelegate
{
	/// <summary>
	/// One entry per row; with every pair present, entry k holds levels 2k+1 and 2k+2, which is the
	/// layout scrollToLevel computes indices on.
	/// </summary>
	private List<ChooseLevelDataPair> _data;
	public EnhancedScroller myScroller;
	public EnhancedScrollerCellView levelsOnDemandPrefab;

    private Text currLevelText;
    private GameObject timeImage, rankImage;
    private GameObject closePanel;
    private GameObject inputPanel;
    private InputField otherLevelInputField;
    private Text messageText;
    /// <summary>
    /// Set while the input panel is open so repeated showInputPanel calls return early.
    /// </summary>
    private bool isInputPanelShow = false;
    private GameObject discoverHiddenPanel;
    private Button unlockAllLevelsButton;

    /// <summary>
    /// Highest reached level, refreshed by refreshLevelButtonLabel; Start and unlockAllLevels read
    /// it only after that refresh.
    /// </summary>
    private int currMaxLevel = 1;
    private int realDataIdx = 0;
    private bool upElem = true;

	// Use this for initialization
	void Awake ()
    {
        // GameObject.Find returns only active objects, so these must be active when Awake runs;
        // the chained GetComponent calls need each lookup to succeed.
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
                // onEndEdit fires when editing ends, so submitOtherLevel gets the text on submit
                // and also when the field loses focus.
                otherLevelInputField.onEndEdit.AddListener(submitOtherLevel);
            }
            // Deactivated only after the lookups above, because inactive objects can no longer be
            // found by name.
            inputPanel.SetActive(false);
        }

        discoverHiddenPanel = GameObject.Find("DiscoverHiddenPanel");
        hideDiscoverPanel();

        bool areLevelsUnlocked = LevelManager.Instance.isAllLevelsUnlocked();
        GameObject unlockAllLevelsGO = GameObject.Find("UnlockAllLevelsButton");
        unlockAllLevelsButton = unlockAllLevelsGO.GetComponent<Button>();
        if (unlockAllLevelsButton != null)
        {
            // The button stays clickable only while LevelManager reports some levels still locked.
            unlockAllLevelsButton.interactable = !areLevelsUnlocked;
        }
	}
	
	// Use this for initialization
	void Start ()
    {
        // Runs first so currMaxLevel holds the stored value before the scroll check below.
        refreshLevelButtonLabel();

		// The delegate and visibility hook are set before ReloadData, which asks this class for
		// rows and views.
		myScroller.Delegate = this;
		myScroller.cellViewVisibilityChanged = CellViewVisibilityChanged;//my code
		_data = new List<ChooseLevelDataPair>();
		// Must be filled before ReloadData, since GetNumberOfCells returns _data.Count.
		loadData();

		myScroller.ReloadData();

        // Below level 5 the list stays at its top.
        if (currMaxLevel >= 5)
        {
            scrollToLevel(currMaxLevel);
        }

        AnalyticsManager.sendDesignEvent("gui:chooseLevel");
	}

    private void loadData()
    {
        // Cleared first so a rebuild after unlocking or discovering replaces rows rather than
        // appending them.
        _data.Clear();

        // Steps over odd numbers and pairs each with the next even one: 1 with 2, 3 with 4, up to
        // MAX_LEVEL.
        for (int levelNum = 1; levelNum <= LevelManager.MAX_LEVEL; levelNum += 2)
        {
            Level actualLevel = LevelManager.Instance.getLevelPack(levelNum);
            Level downLevel = LevelManager.Instance.getLevelPack(levelNum + 1);
            // If either pack is null the whole pair is skipped, and every later pair moves up one
            // row.
            if (actualLevel != null && downLevel != null)
            {
                bool isLevelAvailable = LevelManager.Instance.isLevelAvailable(levelNum);
                bool isDownLevelAvailable = LevelManager.Instance.isLevelAvailable(levelNum + 1);
                bool isActualLevelSkipped = LevelManager.Instance.isLevelSkipped(levelNum);
                bool isDownLevelSkipped = LevelManager.Instance.isLevelSkipped(levelNum + 1);

                // isTimeLevel needs TimeAvailable above 1.0; levelName pads the id to three
                // digits, so id 7 gives Level007.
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
    }

	//my code
	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return _data.Count;
	}

	//my code
	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
        // Every row is 290 units high, so a row's position depends only on its index.
        return 290.0f;
	}

	//my code
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
        // The scroller returns a recycled or new instance of the prefab; no data is set here.
        LevelsOnDemandView cellView = scroller.GetCellView(levelsOnDemandPrefab) as LevelsOnDemandView;
        cellView.name = "Cell " + dataIndex.ToString();
		return cellView;
	}

	/// <summary>
	/// An active view is filled from the pair at its dataIndex; an inactive one has its image
	/// cleared before the view is reused for another row.
	/// </summary>
	private void CellViewVisibilityChanged(EnhancedScrollerCellView cellView)
	{
        LevelsOnDemandView levelsOnDemandView = cellView as LevelsOnDemandView;
		if (cellView.active)
		{
            levelsOnDemandView.SetData(_data[cellView.dataIndex]);
		}
		else
		{
            levelsOnDemandView.ClearImage();
		}
	}

    public void backToMenu()
    {
        MusicController.Instance.playClickClip();
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// The label is refreshed before the rebuild so scrollToLevel gets the new currMaxLevel.
    /// </summary>
    public void unlockAllLevels()
    {
        MusicController.Instance.playUseUndoClip();
        LevelManager.Instance.unlockAllLevels();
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
        // Without a pack the icons keep their previous state, but the number is still updated.
        if (actLevel != null)
        {
            // The time icon shows for any positive TimeAvailable, while loadData marks a level as
            // timed only above 1.0.
            timeImage.SetActive(actLevel.TimeAvailable > 0.0f);
            rankImage.SetActive(actLevel.IsRank);
        }

        currLevelText.text = currMaxLevel.ToString();
    }

    /// <summary>
    /// Odd levels sit in row n/2 and even ones in row n/2 - 1, and the jump lands one row earlier.
    /// For 11: 11/2 = 5, so viewIdx is 4; for 12: 12/2 = 6, realDataIdx 5, viewIdx 4. So 11 and 12
    /// both put row 4 (levels 9 and 10) first, and levels 1 to 3 stay at row 0.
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

        // Immediate tween with zero time, so the jump has no animation.
        EnhancedScroller.TweenType tweenType = EnhancedScroller.TweenType.immediate;
        float time = 0.0f;
        myScroller.JumpToDataIndex(viewIdx, 0f, 0f, true, tweenType, time);
    }

    public void runCurrentMaxLevel()
    {
        // The actual level is set before the scene loads, so the loaded level sees it.
        LevelManager.Instance.setActualLevelEqualsMaxLevel();
        MusicController.Instance.playClickClip();
        if (currMaxLevel > 1)
        {
            // Scene names follow Level###, so max level 42 loads Level042.
            string levelStr = "Level" + currMaxLevel.ToString("000");

            Application.LoadLevel(levelStr);
        }
        else if (currMaxLevel == 1)
        {
            // A player on level 1 with no recorded attempts goes to the tutorial scene first;
            // values below 1 load nothing.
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
        // Empty input just closes the panel.
        if (otherLevelNumber.Equals(string.Empty))
        {
            otherLevelInputField.DeactivateInputField();
            otherLevelInputField.text = string.Empty;
            hideInputPanel();
            return;
        }
        // Text such as abc throws FormatException, and a number beyond the long range throws
        // OverflowException; in both cases the value stays 999 and goes through the same checks as
        // a typed 999.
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
        // A plain level number in 1..MAX_LEVEL only scrolls; the range check bounds the value
        // before the int cast.
        if (insertedLevel >= 1 && insertedLevel <= LevelManager.MAX_LEVEL)
        {
            otherLevelInputField.text = string.Empty;
            otherLevelInputField.DeactivateInputField();
            hideInputPanel();
            scrollToLevel((int)insertedLevel);
        }
        else
        {
            // Any other number is passed to LevelManager as a code; -1 means no match.
            int levelNum = LevelManager.Instance.checkSecretCode(insertedLevel);
            if (levelNum == -1)
            {
                // On a miss the field is emptied and refocused and the message is shown, while the
                // panel stays open.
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
                // Results above 1000 are divided by 10 and only scrolled to, with nothing
                // revealed; 1234 becomes 123.
                if (levelNum > 1000)
                {
                    levelNum /= 10;
                }
                else
                {
                    // The level is revealed before loadData so the rebuilt rows include it, and
                    // ReloadData follows so no view keeps the old list.
                    LevelManager.Instance.discoverHiddenLevel(levelNum);
                    loadData();
                    myScroller.ReloadData();
                    showDiscoverPanel();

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
            // Invoke finds the method by name, so renaming hideDiscoverPanel stops the two-second
            // auto-hide with no compile error.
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
            // While the panel is open, backFunc points to the empty doNothing.
            UIManager.Instance.backFunc = doNothing;
        }
    }

    private void hideInputPanel()
    {
        isInputPanelShow = false;
        messageText.gameObject.SetActive(false);
        inputPanel.SetActive(false);
        closePanel.SetActive(false);
        // backFunc is cleared 0.1 seconds later by name, so until then it still holds doNothing.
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
    /// Throws away the typed text and closes the panel without submitting.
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
