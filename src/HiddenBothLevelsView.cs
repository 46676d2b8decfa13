/*
 * List cell for two hidden levels: both labels show HIDDEN whatever data is passed, and
 * showInputPanel forwards to the scroller controller.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;

public class HiddenBothLevelsView : EnhancedScrollerCellView
{
    public Text levelNumTextUp;

    public Text levelNumTextDown;

    public void SetData(ChooseLevelDataPair data)
    {
        levelNumTextUp.text = "HIDDEN";
        levelNumTextDown.text = "HIDDEN";
    }

    public void showInputPanel() {
        ChooseLevelScrollerController.Instance.showInputPanel();
    }
}
