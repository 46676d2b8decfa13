/*
 * List cell for two opened hidden levels: it loads each picture from Resources by level name, and
 * each play handler loads that level's scene once LevelManager accepts it.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class HiddenOpenBothView : EnhancedScrollerCellView {
    public Image imageUp;
    public Image imageDown;

    private ChooseLevelData upData, downData;

    public void SetData(ChooseLevelDataPair data) {
        downData = data.levelDown;
        upData = data.levelUp;

        // Resources.Load returns null when no sprite named after the level exists under LevelPics.
        imageUp.sprite = Resources.Load<Sprite>("LevelPics/" + upData.levelName);
        imageDown.sprite = Resources.Load<Sprite>("LevelPics/" + downData.levelName);
    }

    public void onPlayUp()
    {
        if (LevelManager.Instance.setActualLevelEqualsCustomLevel(upData.levelNum))
        {
            Application.LoadLevel(upData.levelName);
        }
    }
    public void onPlayDown()
    {
        if (LevelManager.Instance.setActualLevelEqualsCustomLevel(downData.levelNum))
        {
            Application.LoadLevel(downData.levelName);
        }
    }
}
