/// <summary>
/// Plain data for one achievement row, read by AchievLeftView.SetData to fill its widgets.
/// </summary>
public class AchievData {

    public int categoryID;
    public string category;
    public string desc;
    public string shield;
    public int shieldNum;
    public int counter;
    public bool freshCompleted;
    public int rangeForComplete;

    public AchievData(){}

}
