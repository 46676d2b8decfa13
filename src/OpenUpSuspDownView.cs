/*
 * Scroller cell where only the upper level of a ChooseLevelDataPair is playable: the upper half
 * gets its number, picture, skipped label and markers, while the lower half shows just its number.
 * onPlayUp follows the same load logic as the upper button of the two-level cell.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;

public class OpenUpSuspDownView : EnhancedScrollerCellView
{
	public Text levelNumTextUp;
	public Text levelNumTextDown;
	public Image imageUp;
	public GameObject clockUp;
	public GameObject rankUp;
	public Text levelSkippedTextUp;

	ChooseLevelData upData;

	public void SetData(ChooseLevelDataPair data) {
		upData = data.levelUp;

		levelNumTextUp.text = upData.levelNum.ToString();
		levelNumTextDown.text = data.levelDown.levelNum.ToString();

		levelSkippedTextUp.text = upData.isSkipped ? "SKIPPED" : string.Empty;

		clockUp.SetActive(upData.isTimeLevel);

		rankUp.SetActive(upData.isRankLevel);

		imageUp.sprite = Resources.Load<Sprite>("LevelPics/Level" + upData.levelNum);
	}

	public void onPlayUp() {
		int levelNum = upData.levelNum;

		if (LevelManager.Instance.setActualLevelEqualsCustomLevel(levelNum)) 
		{
			if (levelNum > 1) {
				// "000" pads the scene name, so level 12 loads "Level012"; level 1 instead
				// branches on its attempt count below.
				string levelToLoad = "Level" + levelNum.ToString("000");
				Application.LoadLevel(levelToLoad);
			} else if (levelNum == 1){
				if ( LevelManager.Instance.getAttemptsCounterForLevel(1) == 0) {
					MenuManager.Instance.runHelpFromMenu = false;
					Application.LoadLevel("HowToPlayNew");
				} else {
					Application.LoadLevel("Level001");
				}
			}
		}
	}
}
