/*
 * A leaderboard slot for a time level that can be played. SetData copies the description, value
 * and leaderboard id from the slot data; onSelect shows the leaderboard when there is an id, and
 * onPlay loads the level's scene once LevelManager accepts the level.
 */
using UnityEngine;
using UnityEngine.UI;


public class TimeSlotAvailView : SlotView
{
	SlotData _slotData;
	public Text descText;
	public Text valueText;

    string leaderboard = string.Empty;

    public override void SetData(LeaderboardData data)
	{
		base.SetData (data);
		_slotData = data as SlotData;
		descText.text = _slotData.desc;
		valueText.text = _slotData.value;
        leaderboard = _slotData.leaderboard;
    }

	public void onSelect()
	{
        if (!string.IsNullOrEmpty(leaderboard))
        {
            PlayStoreManager.Instance.showLeaderboard(leaderboard);
        }
	}

    public void onPlay()
    {
        if (LevelManager.Instance.setActualLevelEqualsCustomLevel(_slotData.level))
        {
            // The level number is padded to three digits, so level 7 loads the scene named
            // Level007.
            string nextLevelName = "Level" + _slotData.level.ToString("000");
            Application.LoadLevel(nextLevelName);
        }
    }
}
