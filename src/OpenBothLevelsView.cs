/*
 * Scroller cell that shows an upper and a lower level from one ChooseLevelDataPair: each half gets
 * its number, skipped label, clock and rank markers, and a picture loaded from Resources. The play
 * handlers ask LevelManager to make the chosen level current, and only if it agrees they load that
 * level's scene. Level 1 on the upper button first goes to the how-to-play scene when it has no
 * attempts yet.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;

public class OpenBothLevelsView : EnhancedScrollerCellView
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

	public void SetData(ChooseLevelDataPair data) {
		upData = data.levelUp;
		downData  = data.levelDown;

		levelNumTextUp.text = upData.levelNum.ToString();
		levelNumTextDown.text = downData.levelNum.ToString();

		levelSkippedTextUp.text = upData.isSkipped ? "SKIPPED" : string.Empty;
		levelSkippedTextDown.text = downData.isSkipped ? "SKIPPED" : string.Empty;

		clockUp.SetActive(upData.isTimeLevel);
		clockDown.SetActive(downData.isTimeLevel);

		rankUp.SetActive(upData.isRankLevel);
		rankDown.SetActive(downData.isRankLevel);

		// The picture path is not padded, so level 7 loads "LevelPics/Level7".
		imageUp.sprite = Resources.Load<Sprite>("LevelPics/Level" + upData.levelNum);
		imageDown.sprite = Resources.Load<Sprite>("LevelPics/Level" + downData.levelNum);
	}

	public void onPlayUp() {
		int levelNum = upData.levelNum;

		if (LevelManager.Instance.setActualLevelEqualsCustomLevel(levelNum)) 
		{
			if (levelNum > 1) {
				// The scene name is padded to three digits, so level 7 loads "Level007".
				string levelToLoad = "Level" + levelNum.ToString("000");
				Application.LoadLevel(levelToLoad);
			} else if (levelNum == 1){
				// With zero attempts the help scene runs first, with runHelpFromMenu cleared.
				if ( LevelManager.Instance.getAttemptsCounterForLevel(1) == 0) {
					MenuManager.Instance.runHelpFromMenu = false;
					Application.LoadLevel("HowToPlayNew");
				} else {
					Application.LoadLevel("Level001");
				}
			}
		}
	}

	public void onPlayDown() {
		if (LevelManager.Instance.setActualLevelEqualsCustomLevel(downData.levelNum)) 
		{
			string levelToLoad = "Level" + downData.levelNum.ToString("000");
			Application.LoadLevel(levelToLoad);
		}
	}

}
