using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;

public class HiddenBothLevelsView : EnhancedScrollerCellView
{
    public Text levelNumTextUp;

    public Text levelNumTextDown;

    public void SetData(ChooseLevelDataPair data)
    {
        ChooseLevelData upperLevel = data.levelUp;
        ChooseLevelData downLevel = data.levelDown;

        levelNumTextUp.text = "HIDDEN";
        levelNumTextDown.text = "HIDDEN";
    }

    public void showInputPanel() {
        ChooseLevelScrollerController.Instance.showInputPanel();
    }
}
