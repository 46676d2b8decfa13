/*
 * Shows one AboutSlot's content in a single text label inside a scroller cell.
 */
using UnityEngine.UI;

public class AboutSlotView : SlotView
{
	private AboutSlot _slotData;

	//UI componets references
	public Text leftText;

	public void SetData(AboutData data){
		_slotData = data as AboutSlot;
		leftText.text = _slotData.content;
	}
}
