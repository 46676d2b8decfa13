/*
 * At start, marks every level from the current progress up to levelNumber − 1 as passed and makes
 * levelNumber current. It then loads the scene named Level plus the current number padded to three
 * digits, e.g. 7 → Level007.
 */
using UnityEngine;

public class DevModeLoader : MonoBehaviour
{
    public int levelNumber = 1;

	// Use this for initialization
	void Start ()
	{
        setLevelsSituation();
	}

    private void setLevelsSituation()
    {
        int actRealLevel = LevelManager.Instance.getActNumLevel();
        if (actRealLevel < levelNumber)
        {
            for (int i = actRealLevel; i < levelNumber; i++)
            {
                LevelManager.Instance.setPassedForLevel(i);
            }
        }
        LevelManager.Instance.setActualLevelEqualsCustomLevel(levelNumber);
        string levelScene = "Level" + LevelManager.Instance.getActNumLevel().ToString("000");
        Application.LoadLevel(levelScene);
    }
}
