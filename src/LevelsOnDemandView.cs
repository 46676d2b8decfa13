/*
 * Fills one scroller cell that shows two levels, an upper and a lower one, from a
 * ChooseLevelDataPair. SetData writes the labels, clock and rank icons and keeps both entries for
 * the play handlers, so it must run before onPlayUp or onPlayDown. Unless the shared dragging flag
 * is set, it also starts a coroutine that assigns each level's picture, or a placeholder for
 * unavailable levels. The play handlers open a level's scene only when LevelManager accepts that
 * level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using EnhancedUI;
using EnhancedUI.EnhancedScroller;

using UnityEngine.UI;

public class LevelsOnDemandView : EnhancedScrollerCellView
{
    public Text levelNumTextUp;
    public Text levelNumTextDown;
    public Image imageUp;
    public Image imageDown;
    public GameObject clockUp;
    public GameObject clockDown;
    public GameObject rankUp;
    public GameObject rankDown;

    public Text levelSkippedTextUp;
    public Text levelSkippedTextDown;

    ChooseLevelData upData;
    ChooseLevelData downData;

    [SerializeField]
    Sprite suspLevelImage;

    /// <summary>
    /// Static, so it is shared by every cell. While it is true, SetData skips image loading, and
    /// the sprites keep whatever was last assigned, or null after ClearImage.
    /// </summary>
    public static bool dragging = false;

    public void SetData(ChooseLevelDataPair data)
    {
        upData = data.levelUp;
        downData = data.levelDown;

        levelNumTextUp.text = upData.levelNum.ToString();
        levelNumTextDown.text =downData.levelNum.ToString();

        levelSkippedTextUp.text = upData.isSkipped ? "SKIPPED" : string.Empty;
        levelSkippedTextDown.text = downData.isSkipped ? "SKIPPED" : string.Empty;

        clockUp.SetActive(upData.isTimeLevel);
        clockDown.SetActive(downData.isTimeLevel);

        rankUp.SetActive(upData.isRankLevel);
        rankDown.SetActive(downData.isRankLevel);

        if (!dragging)
        {
            // A value of -1 marks an unavailable level. LoadDelayedImage shows the placeholder for
            // any value that is not above zero.
            int upLevel = -1;
            int downLevel = -1;

            if (upData.isAvailable)
            {
                upLevel = upData.levelNum;
            }
            if (downData.isAvailable)
            {
                downLevel = downData.levelNum;
            }

            StartCoroutine(LoadDelayedImage(upLevel, downLevel));
        }
    }

    /// <summary>
    /// Both sprites are assigned before the only yield, so the loading happens during the
    /// StartCoroutine call itself. For example, an upLevel of 7 loads "LevelPics/Level7", with no
    /// zero padding, unlike the scene names.
    /// </summary>
    public IEnumerator LoadDelayedImage(int upLevel, int downLevel)
    {
        if (upLevel > 0)
        {
            imageUp.sprite = Resources.Load<Sprite>("LevelPics/Level" + upLevel);
        }
        else
        {
            imageUp.sprite = suspLevelImage;
        }

        if (downLevel > 0)
        {
            imageDown.sprite = Resources.Load<Sprite>("LevelPics/Level" + downLevel);
        }
        else
        {
            imageDown.sprite = suspLevelImage;
        }

        yield return null;
    }

    public void ClearImage()
    {
        imageUp.sprite = null;
        imageDown.sprite = null;
    }

    public void onPlayUp()
    {
        if (!upData.isAvailable)
            return;

        int level = upData.levelNum;

        // The scene loads only when LevelManager returns true for this level.
        if (LevelManager.Instance.setActualLevelEqualsCustomLevel(level))
        {
            if (level > 1)
            {
                // The "000" format pads to three digits, so level 7 opens the scene "Level007".
                string levelName = "Level" + level.ToString("000");
                Application.LoadLevel(levelName);
            }
            else if (level == 1)
            {
                // When level 1 has no recorded attempts, the tutorial scene opens instead, with
                // runHelpFromMenu cleared. Otherwise Level001 loads directly.
                if (LevelManager.Instance.getAttemptsCounterForLevel(1) == 0)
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
    }

    public void onPlayDown()
    {
        if (!downData.isAvailable)
            return;

        int level = downData.levelNum;

        // Unlike onPlayUp, there is no special case for level 1 here, so every level goes straight
        // to its padded scene name.
        if (LevelManager.Instance.setActualLevelEqualsCustomLevel(level))
        {
            string levelName = "Level" + level.ToString("000");
            Application.LoadLevel(levelName);
        }
    }
}
