/*
 * List cell showing only the lower level of a pair: it loads that level's picture by name, starts
 * the level once LevelManager accepts it, and forwards showInputPanel to the scroller controller.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class HiddenOpenDownView : EnhancedScrollerCellView
{
    public Image imageDown;

    private ChooseLevelData downData;

    public void SetData(ChooseLevelDataPair data) {
        downData = data.levelDown;

        imageDown.sprite = Resources.Load<Sprite>("LevelPics/" + downData.levelName);
    }

    public void onPlayDown()
    {
        if (LevelManager.Instance.setActualLevelEqualsCustomLevel(downData.levelNum))
        {
            Application.LoadLevel(downData.levelName);
        }
    }

    public void showInputPanel() {
        ChooseLevelScrollerController.Instance.showInputPanel();
    }
}
