/*
 * Fills a leaderboard row cell from SlotData with description and value text, and keeps the
 * leaderboard id, which onSelect opens through PlayStoreManager only when it is non-empty.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;

public class NormalSlotAvailView : SlotView
{
	private SlotData _slotData;
	public UnityEngine.UI.Text descText;
	public UnityEngine.UI.Text valueText;
	string leaderboard = string.Empty;

	public override void SetData(LeaderboardData data) {
		base.SetData(data);

		_slotData = data as SlotData;

		descText.text = _slotData.desc;

		valueText.text = _slotData.value;
		leaderboard = _slotData.leaderboard;
	}

	public void onSelect()
	{
		if (!string.IsNullOrEmpty(leaderboard)) {
			PlayStoreManager.Instance.showLeaderboard(leaderboard);
		}
	}

}
