/*
 * Scroller cell showing two levels, one above the other: SetData writes the level numbers of the
 * pair's upper and lower entries into their text fields.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using DG.Tweening;

public class SuspBothLevelsView : EnhancedScrollerCellView
{

		public Text levelNumTextUp;
		public Text levelNumTextDown;
			
		public void SetData (ChooseLevelDataPair data)
		{
				ChooseLevelData levelDataUp = data.levelUp;
				ChooseLevelData levelDataDown = data.levelDown;
			
				this.levelNumTextUp.text = levelDataUp.levelNum.ToString ();
				this.levelNumTextDown.text = levelDataDown.levelNum.ToString ();
		}
}
