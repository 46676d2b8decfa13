/*
 * List cell showing only the upper level of a pair: it loads that level's picture by name, starts
 * the level once LevelManager accepts it, and forwards showInputPanel to the scroller controller.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class HiddenOpenUpView : EnhancedScrollerCellView
{
    public Image imageUp;

    private ChooseLevelData upData;

    public void SetData(ChooseLevelDataPair data) {
        upData = data.levelUp;

        imageUp.sprite = Resources.Load<Sprite>("LevelPics/" + upData.levelName);
    }

    public void onPlayUp() {
        if (LevelManager.Instance.setActualLevelEqualsCustomLevel(upData.levelNum)) {
            Application.LoadLevel(upData.levelName);
        }
    }

    public void showInputPanel() {
        ChooseLevelScrollerController.Instance.showInputPanel();
    }
}
