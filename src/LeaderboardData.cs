/// <summary>
/// Row models for the leaderboard scroller: headers hold two captions, while slots hold a label,
/// shown value, availability, best-time flag and board id.
/// </summary>
public class LeaderboardData {
    public LeaderboardData() { }
}

public class CategoryHeaderData : LeaderboardData
{
    public string leftText;
    public string rightText;
}

public class SlotData : LeaderboardData
{
    public int level;
    public string desc;
    public string value;
    public bool available;
    public bool bestTimeSlot;
    public string leaderboard;
}
