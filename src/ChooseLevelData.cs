/// <summary>
/// Plain data for level-selection entries; a pair groups one upper and one lower level.
/// </summary>
public class ChooseLevelData
{
    public int levelNum;
    public string levelName;
    public bool isAvailable;
    public bool isSkipped;
    public bool isHidden;
    public bool isRankLevel;
    public bool isTimeLevel;
}

public class ChooseLevelDataPair
{
    public ChooseLevelData levelUp;
    public ChooseLevelData levelDown;
}
