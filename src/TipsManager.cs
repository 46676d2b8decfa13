/*
 * Stops the game when the tip window starts. Hiding the window closes the tip panel and runs the
 * game again, and both steps are skipped when no PlayManager exists.
 */
using UnityEngine;
using UnityEngine.UI;
public class TipsManager : MonoBehaviour {


    void Start()
    {
        if (PlayManager.Instance != null)
        {
            PlayManager.Instance.stopGame();
        }
    }

    public void hideTipWindow()
    {
        if (PlayManager.Instance != null)
        {
            PlayManager.Instance.closeTipPanel();
            PlayManager.Instance.runGame();
        }


    }

    

}
