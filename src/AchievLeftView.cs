/*
 * Scroller cell that copies one AchievData into its texts, shield sprite, marker objects and
 * progress bar each time SetData is called.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class AchievLeftView : EnhancedScrollerCellView {

	private AchievData _achievData;

	//UI component references
	public Text categoryText;
    public Text descText;
    public Image shieldImage;
    public GameObject freshImage;
    public GameObject laurImage;
    public EnergyBar counterBar;

    public void SetData(AchievData data){
        _achievData = data;
        
        categoryText.text = _achievData.category;
        descText.text = _achievData.desc;
        // shieldNum indexes a sprite held by the AchievManager singleton, which must exist before
        // any cell is filled.
        shieldImage.sprite = AchievManager.Instance.getShieldsByIdx(_achievData.shieldNum);
        freshImage.SetActive(_achievData.freshCompleted);
        // The laurel shows only when counter is exactly 100, the same value given to the bar.
        laurImage.SetActive(_achievData.counter == 100);
        counterBar.valueCurrent = _achievData.counter;
    }
}
