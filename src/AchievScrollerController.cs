/*
 * Builds the achievements screen: on start it refreshes achievements through AchievManager, copies
 * each into an AchievData row, and hands the rows to an EnhancedScroller with this object as its
 * delegate. The scroller then calls back for the cell count, a fixed cell height and each cell
 * view. GetCellView places a row on the left or right prefab by the parity of its category's
 * position in categoryOrder, and asks AchievManager to switch off fresh-completed flags as rows
 * are shown. _data and categoryOrder must be filled before the delegate is set and ReloadData
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;

public class AchievScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
	private List<AchievData> _data;
	public EnhancedScroller myScroller;
	private List<int> categoryOrder;

	public EnhancedScrollerCellView leftAchievPrefab;
	public EnhancedScrollerCellView rightAchievPrefab;

	public Text achievCounter;
	
	// Use this for initialization
	void Start ()
    {
        // Runs before the list is read so that the counts and rows below reflect the current
        // progress.
        AchievManager.Instance.actualizeAchievments(false);

        List<Achievment> achievs = AchievManager.Instance.getAchievmentsList();
        categoryOrder = AchievManager.Instance.getCategoryOrder();

        if (achievCounter != null)
        {
            int countAll = AchievManager.Instance.countAllCompleted();
            // Shows completed against total, for example "COMPLETED ACHIEVEMENTS: 3/20" when 3 of
            // 20 listed achievements are done.
            achievCounter.text = "COMPLETED ACHIEVEMENTS: " + countAll + "/" + achievs.Count;
        }
			
        // create some data
        _data = new List<AchievData>();
        for (var i = 0; i < achievs.Count; ++i) {
            Achievment achiev = achievs[i];
            // Each row is a snapshot of the achievement at this moment, and shieldNum keeps its
            // position in the source list.
            _data.Add(new AchievData()
            {
                categoryID = achiev.CategoryID,
                category = achiev.CategoryName,
                desc = achiev.Description,
                shield = achiev.Shield,
                counter = achiev.Counter,
                freshCompleted = achiev.FreshCompleted,
                rangeForComplete = achiev.RangeForComplete,
                shieldNum = i,
            });
		}
			
        // tell the scroller to reload now that we have the data
        myScroller.Delegate = this;
        // Must follow the Delegate assignment, because reloading queries GetNumberOfCells and
        // GetCellView on this object.
        myScroller.ReloadData();

        jumpToPosition();

        AnalyticsManager.sendDesignEvent("gui:achievements");
	}

    private void jumpToPosition()
    {
        int achievID = MenuManager.Instance.actShieldID;
        // Only shield IDs 1 to 7 trigger a jump; if no row has that category, jumpIndex stays 0
        // and the list shows its top.
        if (achievID >= 1 && achievID <= 7)
        {
            int jumpIndex = 0;
            for (int i = 0; i < _data.Count; i++)
            {
                if (_data[i].categoryID == achievID)
                {
                    jumpIndex = i;
                    break;
                }
            }
            EnhancedScroller.TweenType tweenType = EnhancedScroller.TweenType.immediate;
            float tweenTime = 0f;

            myScroller.JumpToDataIndex(jumpIndex, 0f, 0f, true, tweenType, tweenTime);
        }
    }

    // This function returns how many cells are needed for the data
	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return _data.Count;
	}

	// This function returns the height of each cell
	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		// Every row gets the same 150-unit size, whatever its index.
		return 150f;
	}

    private bool checkSlotSideForCategoryID(int categoryID)
    {
        int orderID = -1;
        for (int i = 0; i < categoryOrder.Count; i++)
        {
            if (categoryOrder[i] == categoryID)
            {
                orderID = i;
                break;
            }
        }
        // The first category in the order goes left, the second right, the third left. A category
        // missing from the order keeps -1, and -1 % 2 is -1 in C#, so it goes right.
        return orderID % 2 == 0;
    }

	// This function returns the cell view for the index
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		AchievData data = _data[dataIndex];
        //project fresh completed to file if exist
        if (data.freshCompleted)
        {
            // The AchievData copy keeps freshCompleted true, so SetData below still receives the
            // flag for this view.
            AchievManager.Instance.switchOffFreshCompleted(data.categoryID, data.rangeForComplete);
        }
        bool leftSlot = checkSlotSideForCategoryID(data.categoryID);
        if (leftSlot)
        {
            // The scroller reuses a recycled view of this prefab when one is free; SetData
            // overwrites whatever the view showed before.
            AchievLeftView achievView = scroller.GetCellView(leftAchievPrefab) as AchievLeftView;
            achievView.SetData(data);

            // return the cell to the scroller
            return achievView;
        }
        else
        {
            AchievRightView achievView = scroller.GetCellView(rightAchievPrefab) as AchievRightView;
            achievView.SetData(data);

            // return the cell to the scroller
            return achievView;
        }
	}

	public void backToMenu()
	{
        MusicController.Instance.playClickClip();
        // The click sound plays first, then the main menu scene replaces this one.
        Application.LoadLevel("MainMenu");
	}
}
