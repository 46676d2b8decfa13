/*
 * Fills a category header row's left and right texts from CategoryHeaderData.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI;

public class CategoryHeaderView : SlotView
{
    CategoryHeaderData _headerData;

    public Text leftText;
    public Text rightText;

	public override void SetData(LeaderboardData data)
	{
		base.SetData(data);
        // Any other LeaderboardData subtype gives null here, and the next line throws.
        _headerData = data as CategoryHeaderData;

        //fill data
        leftText.text = _headerData.leftText;
        rightText.text = _headerData.rightText;
    }
}
