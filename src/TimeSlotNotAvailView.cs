/*
 * A leaderboard slot for a time level that cannot be played yet. It only shows the description
 * and, when selected, opens the slot's leaderboard if its id is not empty.
 */
using UnityEngine;
using UnityEngine.UI;


public class TimeSlotNotAvailView : SlotView
{
	SlotData _slotData;
	public Text descText;

    string leaderboard = string.Empty;

    public override void SetData(LeaderboardData data)
	{
		base.SetData (data);
		_slotData = data as SlotData;
		descText.text = _slotData.desc;
        leaderboard = _slotData.leaderboard;
    }

	public void onSelect()
	{
        if (!string.IsNullOrEmpty(leaderboard))
        {
            PlayStoreManager.Instance.showLeaderboard(leaderboard);
        }
    }

	
}
