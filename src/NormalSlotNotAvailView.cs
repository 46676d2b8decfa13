/*
 * Shows only the SlotData description, with no value text, and keeps the leaderboard id; onSelect
 * opens that leaderboard when the id is non-empty.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;

public class NormalSlotNotAvailView : SlotView
{
	private SlotData _slotData;
	public UnityEngine.UI.Text descText;
	string leaderboard = string.Empty;

	public override void SetData(LeaderboardData data) {
		base.SetData(data);

		_slotData = data as SlotData;

		descText.text = _slotData.desc;

		leaderboard = _slotData.leaderboard;
	}

	public void onSelect()
	{
		if (!string.IsNullOrEmpty(leaderboard)) {
			PlayStoreManager.Instance.showLeaderboard(leaderboard);
		}
	}

}
