/*
 * Fills one scroller cell from an AchievData: texts, the preloaded shield sprite, the new ribbon,
 * laurel and progress bar.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using UnityEngine;

public class AchievRightView : EnhancedScrollerCellView
{
	private AchievData _achievData;
	
	public Text categoryText;
	public Text descText;
	public Image shieldImage;
	public GameObject freshImage;
	public GameObject laurImage;
	public EnergyBar counterBar;


	public void SetData(AchievData data)
	{
		_achievData = data;

		categoryText.text = _achievData.category;
		descText.text = _achievData.desc;

		shieldImage.sprite = AchievManager.Instance.getShieldsByIdx(_achievData.shieldNum);
		freshImage.SetActive(_achievData.freshCompleted);
		// The laurel shows only when the counter is exactly 100.
		laurImage.SetActive(_achievData.counter == 100);
		counterBar.valueCurrent = _achievData.counter;
	}
}
