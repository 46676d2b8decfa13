using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class AboutHeaderView : EnhancedScrollerCellView
{
	private AboutHeader _headerData;

	//UI componets references
	public Text headerText;

	public void SetData(AboutHeader data){
		_headerData = data;
		headerText.text = _headerData.headerText;
	}
}
