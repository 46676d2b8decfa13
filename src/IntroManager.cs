using UnityEngine;

/// <summary>
/// Splash screen that opens nextScene after maxShowTime seconds or on a tap, whichever comes first.
/// </summary>
public class IntroManager : MonoBehaviour {

    [SerializeField]
    private string nextScene;

    [SerializeField]
    private float maxShowTime;

    private float startShowTime;

    /// <summary>
    /// Once set, later timeouts or taps do nothing, so the next scene is requested only once.
    /// </summary>
    private bool endThisScreen;

	// Use this for initialization
	private void Start () {

        startShowTime = Time.time;
	}
	
	// Update is called once per frame
	private void Update () {
        if (endThisScreen)
            return;

        //show window for some time and move to next window
        if (Time.time - startShowTime > maxShowTime)
        {
            endThisScreen = true;
            loadNextScene();
        }
	}

    public void closePanelTap()
    {
        if (!endThisScreen)
        {
            endThisScreen = true;
            loadNextScene();
        }
    }

    private void loadNextScene()
    {
        Application.LoadLevel(nextScene);
    }
}
