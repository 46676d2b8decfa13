/*
 * Plays a looping tutorial in which a sight, positioned by SightMoveHowToPlay, demonstrates aiming
 * at shapes and shooting them. The helpSequence coroutine drives each round with fixed waits. It
 * shows hint texts and blinking tweens, then sets started and hitStarted so Update begins tracking
 * the sight, then polls gameCompleted. Update passes the sight position to checkOccasion, which
 * counts frames spent over one shape, and calls makeShot once that count and the shot timing
 * allow. makeShot places a bullet on a newly selected shape and either pauses play until runGame
 * resumes it or flags completion, after which prepareNewLoop resets the round.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HelpManager : MonoBehaviour
{
    /// <summary>
    /// Parent of the shape objects; resetShapes recolors and deselects every ElemStatus found under
    /// it.
    /// </summary>
    [SerializeField]
    private Transform targetTransform;

    //targeting mode
    [SerializeField]
    private Transform followSight;

    /// <summary>
    /// Moved and scaled each frame by setFollowObjectsPositions so it starts just right of the
    /// sight; vertLine does the same above it.
    /// </summary>
    [SerializeField]
    private Transform horizLine;

    [SerializeField]
    private Transform vertLine;

    //text messages
    [SerializeField]
    private GameObject followText;

    [SerializeField]
    private GameObject tapAnywhereText;

    [SerializeField]
    private GameObject hitAllText;

    /// <summary>
    /// Swapped between handUpSprite and handDownSprite to mimic a tap when a shot fires.
    /// </summary>
    [SerializeField]
    private Image tapImage;

    /// <summary>
    /// Optional; setRemainShots skips the label update when this is not assigned.
    /// </summary>
    [SerializeField]
    private Text remainShotsText;

    //shot mode
    [SerializeField]
    private GameObject horizSight;

    [SerializeField]
    private GameObject vertSight;

    [SerializeField]
    private GameObject bulletGreen;

    /// <summary>
    /// Optional; when assigned, it is shown after the first round, and tapToCloseText must then be
    /// assigned too.
    /// </summary>
    [SerializeField]
    private GameObject closePanel;

    [SerializeField]
    private Text tapToCloseText;

    [SerializeField]
    private Sprite handUpSprite;

    [SerializeField]
    private Sprite handDownSprite;

    /// <summary>
    /// Half-second step between the opening hints, and also the grace period after hit mode starts
    /// before the first shot may fire.
    /// </summary>
    private const float FIRST_SHOT_DELAY = 0.5f;
    /// <summary>
    /// Minimum seconds between two shots, and the wait between starting the sight and showing the
    /// hit-mode hints.
    /// </summary>
    private const float TIME_DISTANCE_BETWEEN_SHOTS = 2.0f;
    /// <summary>
    /// Value occNum must reach, counted in frames over the same shape, before a shot is allowed.
    /// </summary>
    private const int OCC_COUNTER = 10;

    /// <summary>
    /// Set by the first instance to run Awake; later instances destroy their GameObject.
    /// </summary>
    public static HelpManager Instance;

    /// <summary>
    /// Renderers cached in Awake; followSightRenderer is recolored green or red, and the line
    /// renderers are used by setFadeForLines.
    /// </summary>
    private SpriteRenderer followSightRenderer;
    private SpriteRenderer horizLineRenderer;
    private SpriteRenderer vertLineRenderer;

    /// <summary>
    /// True while play is paused; Update does nothing until runGame clears it.
    /// </summary>
    private bool gameStopped;

    /// <summary>
    /// Copied from MenuManager in Awake; it selects the analytics event, the close-panel text and
    /// the scene backToMenu loads.
    /// </summary>
    private bool runFromMainMenu = true;

    /// <summary>
    /// Stays false until the movement phase begins, so Update returns at once before that.
    /// </summary>
    private bool started;

    private bool hitStarted;

    /// <summary>
    /// Time.time of the last shot; reset to 0 so the spacing check does not hold back the first
    /// shot of a round.
    /// </summary>
    private float lastShotTime;

    /// <summary>
    /// Hits needed to finish a round, compared with numHits in makeShot.
    /// </summary>
    private int levelInitShots = 2;

    /// <summary>
    /// Instance ID of the shape the sight was last over and the frame count spent over it, both
    /// maintained by checkOccasion.
    /// </summary>
    private int occGameObjectId;
    private int occNum;

    private float hitStartTime;
    /// <summary>
    /// Shots fired this round; it also picks which bullet slot holds a new bullet.
    /// </summary>
    private int numHits;
    private int globalShots = 2;
    /// <summary>
    /// Set by makeShot on the final shot; helpSequence polls it to leave the hit phase.
    /// </summary>
    private bool gameCompleted;

    private GameObject bulletOne, bulletTwo;

    /// <summary>
    /// Round counter; only the first round shows closePanel and saves that help was seen.
    /// </summary>
    private int loop;

    /// <summary>
    /// When true, Update colors the sight green and shows the lines over an unhit shape, and shows
    /// red and blocks shooting otherwise; runGame keeps the sight visible only while it is true.
    /// </summary>
    private bool showFollowers = false;

    private void Awake()
    {
        if (Instance)
            Destroy(gameObject);
        else
            Instance = this;

        AdManager.Instance.hideAdmobBanner();

        runFromMainMenu = MenuManager.Instance.runHelpFromMenu;

        //kill all previous active tweens
        DOTween.KillAll();

        followSightRenderer = followSight.GetComponent<SpriteRenderer>();
        horizLineRenderer = horizLine.GetComponent<SpriteRenderer>();
        vertLineRenderer = vertLine.GetComponent<SpriteRenderer>();

        // Sets the starting counters and hides the follow sight before the first round's coroutine
        // starts.
        resetLoopValues();

        //starting main help coroutine
        StartCoroutine(helpSequence());
    }


    // Use this for initialization
    private void Start()
    {
        if (UIManager.Instance != null && !runFromMainMenu)
        {
            UIManager.Instance.backFunc = waitForEndLoop;
        }

        if (runFromMainMenu) {
            AnalyticsManager.sendDesignEvent("gui:help:mainMenu");
        }
        else {
            AnalyticsManager.sendDesignEvent("gui:help:level1");
        }
    }

    #region TOOLS_METHODS

    /// <summary>
    /// Restores per-round flags and counters to their starting values (two shots), refreshes the
    /// shot label, and returns the follow sight and tap image to their idle state.
    /// </summary>
    private void resetLoopValues()
    {
        gameStopped = false;

        started = false;

        hitStarted = false;

        gameCompleted = false;

        lastShotTime = 0;

        occGameObjectId = 0;
        occNum = 0;

        hitStartTime = 0;
        numHits = 0;

        levelInitShots = 2;
        globalShots = 2;
        //set remain shots to initial value
        setRemainShots();

        hideFollowSight();
        hideFollowSightLines();
        showHandUpImage();
    }

    private void destroyBullets()
    {
        if (bulletOne != null)
            Destroy(bulletOne);

        if (bulletTwo != null)
            Destroy(bulletTwo);
    }

    private void resetShapes()
    {
        ElemStatus[] shapes = targetTransform.GetComponentsInChildren<ElemStatus>();
        for (int i = 0; i < shapes.Length; ++i)
        {
            // Sets the color to (0, 148, 255) and clears the selection, so checkOccasion and
            // makeShot treat the shape as unhit again.
            shapes[i].gameObject.GetComponent<SpriteRenderer>().color = new Color32(0, 148, 255, 255);
            shapes[i].resetSelected();
        }
    }

    #endregion

    #region COROUTINES_AND_TWEENS

    /// <summary>
    /// Runs one round per pass of an endless loop, with waits timed against the tweens: tweenSights
    /// runs 6 half-second loops, which is 3.0 s, so the 3.2 s wait lets it finish first.
    /// </summary>
    private IEnumerator helpSequence()
    {
        while (true)
        {
            loop++;
            //info about follow mode
            stopGame();
            yield return new WaitForSeconds(FIRST_SHOT_DELAY);
            showFollowText();
            yield return new WaitForSeconds(FIRST_SHOT_DELAY);
            tweenSights();
            yield return new WaitForSeconds(3.2f);
            // Update is not moving the sight yet, so the sight and lines are placed at the current
            // SightMoveHowToPlay position before they are shown.
            setFollowObjectsPositions(SightMoveHowToPlay.Instance.getHorizPos(), SightMoveHowToPlay.Instance.getVertPos());
            showFollowSight();
            showFollowSightLines();
            tweenLines();
            yield return new WaitForSeconds(3.2f);
            showFollowers = false; //stop running green signals

            //start moving
            runGame();
            // runGame hides the follow sight and lines here because showFollowers is false, and
            // started lets Update begin tracking the sight.
            started = true;

            //wait before starget shots
            yield return new WaitForSeconds(TIME_DISTANCE_BETWEEN_SHOTS);

            //info about hit mode
            hideFollowText();
            yield return new WaitForSeconds(1.0f);
            showTapAnywhereText();
            yield return new WaitForSeconds(2.5f);
            //start shot mode - shooting logic
            hitStarted = true;
            // Recorded so Update waits FIRST_SHOT_DELAY past this moment before the first shot.
            hitStartTime = Time.time;
            hideTapAnywhereText();

            //wait for hit all shapes
            while (!gameCompleted)
            {
                // Polls every half second until makeShot sets gameCompleted, while Update keeps
                // firing shots.
                yield return new WaitForSeconds(0.5f);
            }
            yield return new WaitForSeconds(2.0f);

            // The help-seen flag is set and saved only on the first round; later rounds skip the
            // panel.
            if (loop == 1 && closePanel != null) {
                LevelManager.Instance.showedHelpWindow = true;
                SaveManager.Instance.saveShowedHelp();
                tapToCloseText.text = runFromMainMenu ? "TAP TO CLOSE" : "TAP TO START LEVEL 1";
                closePanel.SetActive(true);
            }


            yield return new WaitForSeconds(6.0f);

            //prepare fields and objects to new loop
            prepareNewLoop();
        }
    }


    /// <summary>
    /// Blinks the sight and both lines: 6 yoyo loops of 0.5 s fade each one to alpha 0.5 and back
    /// three times, ending at the starting alpha after 3.0 s.
    /// </summary>
    private void tweenLines() {
        float tweenTime = 0.5f;
        int tweenLoops = 3 * 2;

        followSight.GetComponent<SpriteRenderer>()
            .DOFade(0.5f, tweenTime)
            .SetLoops(tweenLoops, LoopType.Yoyo)
            .SetEase(Ease.Linear);

        horizLine.GetComponent<SpriteRenderer>()
            .DOFade(0.5f, tweenTime)
            .SetLoops(tweenLoops, LoopType.Yoyo)
            .SetEase(Ease.Linear);

        vertLine.GetComponent<SpriteRenderer>()
            .DOFade(0.5f, tweenTime)
            .SetLoops(tweenLoops, LoopType.Yoyo)
            .SetEase(Ease.Linear);


    }

    /// <summary>
    /// Pulses both sight objects in scale (to 0.8) and alpha (to 0.4), with the same three blinks
    /// over 3.0 s.
    /// </summary>
    private void tweenSights() {
        float tweenTime = 0.5f;
        int tweenLoops = 3 * 2;

        horizSight.transform.DOScale(0.8f, tweenTime)
            .SetLoops(tweenLoops, LoopType.Yoyo)
            .SetEase(Ease.Linear);

        horizSight.GetComponent<SpriteRenderer>()
            .DOFade(0.4f, tweenTime)
            .SetLoops(tweenLoops, LoopType.Yoyo)
            .SetEase(Ease.Linear);

        vertSight.transform.DOScale(0.8f, tweenTime)
            .SetLoops(tweenLoops, LoopType.Yoyo)
            .SetEase(Ease.Linear);

        vertSight.GetComponent<SpriteRenderer>()
            .DOFade(0.4f, tweenTime)
            .SetLoops(tweenLoops, LoopType.Yoyo)
            .SetEase(Ease.Linear);
    }

    /// <summary>
    /// resetLoopValues runs first to clear counters and flags; the shapes, bullets and hint texts
    /// of the finished round are then restored or removed.
    /// </summary>
    private void prepareNewLoop()
    {
        resetLoopValues();
        resetShapes();
        destroyBullets();
        hideFollowSight();
        hideFollowSightLines();
        hideAllHelpTexts();
    }

    #endregion

    #region UPDATE_FIXED_UPDATE_AND_LATE_UPDATE


    private void Update()
    {
        if (!started || gameStopped) {
            return;
        }

        float virtHorizPos = SightMoveHowToPlay.Instance.getHorizPos();
        float virtVertPos = SightMoveHowToPlay.Instance.getVertPos();

        // Called every frame before the showFollowers check, so occNum keeps advancing even on
        // frames where no shot follows.
        bool makeOccasion = checkOccasion(virtHorizPos, virtVertPos);
        
        //set follow objects position
        setFollowObjectsPositions(virtHorizPos, virtVertPos);

        if (showFollowers) {
            if (makeOccasion) {
                showFollowSightLines();
                followSightRenderer.color = Color.green;
            }
            else {
                hideFollowSightLines();
                followSightRenderer.color = Color.red;
                return;
            }
        }


        //checking hit positions
        if (hitStarted)
        {
            bool shotInterval = false;

            float nowTime = Time.time;
            // Shots wait FIRST_SHOT_DELAY after hit mode starts and TIME_DISTANCE_BETWEEN_SHOTS
            // after the last shot. For example, with hitStartTime 13.0 the first shot may fire
            // after 13.5, and a shot at 15.0 blocks the next until after 17.0.
            if (nowTime - FIRST_SHOT_DELAY > hitStartTime && nowTime - lastShotTime > TIME_DISTANCE_BETWEEN_SHOTS)
                shotInterval = true;
            else
                return;


            // The first frame over a new shape sets occNum to 0, so it reaches 10 on the eleventh
            // frame over that shape, and only then, over an unhit shape, can a shot fire.
            if (occNum >= OCC_COUNTER && makeOccasion)
            {
                // Recorded before makeShot so the spacing check measures from this shot.
                lastShotTime = nowTime;

                showHandDownTapImage();
                makeShot(virtHorizPos, virtVertPos);
            }
        }
    }

    #endregion

    #region COORDINATES_CONTROL

    private void setFollowObjectsPositions(float posX, float posY)
    {
        followSight.position = new Vector3(posX, posY, -1.0f);
        horizLine.position = new Vector3(posX + 0.5f, posY, -1.0f);
        float lineHorizLength = 4.1f - posX - 0.5f;
        horizLine.localScale = new Vector3(lineHorizLength, 1.0f, 1.0f);
        vertLine.position = new Vector3(posX, posY + 0.5f, -1.0f);
        float lineVertLength = 4.1f - posY - 0.5f;
        vertLine.localScale = new Vector3(1.0f, lineVertLength, 1.0f);
    }
    private void showHandUpImage() {
        tapImage.sprite = handUpSprite;
    }

    private void showHandDownTapImage() {
        tapImage.sprite = handDownSprite;
        // Invoke takes the method name as a string, so renaming showHandUpImage would break the 1
        // s revert without a compile error.
        Invoke("showHandUpImage", 1.0f);
    }

    #endregion

    #region UI_METHODS

    private void hideAllHelpTexts()
    {
        followText.SetActive(false);
        tapAnywhereText.SetActive(false);
        hitAllText.SetActive(false);
    }

    private void showFollowText()
    {
        followText.SetActive(true);
    }

    private void hideFollowText()
    {
        followText.SetActive(false);
    }

    private void showTapAnywhereText()
    {
        tapAnywhereText.SetActive(true);
    }

    private void hideTapAnywhereText()
    {
        tapAnywhereText.SetActive(false);
    }

    private void showHitAllText()
    {
        hitAllText.SetActive(true);
    }

    private void setFadeForLines()
    {
        // Loop count -1 repeats the 0.3 s fade to alpha 0.1 and back until the tween is killed.
        horizLineRenderer.DOFade(0.1f, 0.3f)
            .SetLoops(-1, LoopType.Yoyo)
            .SetEase(Ease.Linear);

        vertLineRenderer.DOFade(0.1f, 0.3f)
            .SetLoops(-1, LoopType.Yoyo)
            .SetEase(Ease.Linear);
    }

    private void showFollowSight()
    {
        followSight.gameObject.SetActive(true);
    }

    private void hideFollowSight()
    {
        followSight.gameObject.SetActive(false);
    }

    private void showFollowSightLines()
    {
        horizLine.gameObject.SetActive(true);
        vertLine.gameObject.SetActive(true);
    }

    private void hideFollowSightLines()
    {
        horizLine.gameObject.SetActive(false);
        vertLine.gameObject.SetActive(false);
    }

    #endregion

    #region MAIN_GAME_LOGIC

    /// <summary>
    /// Returns true only when the point hits a collider tagged AimElem whose ElemStatus is not yet
    /// hit. It also updates the counter: the same shape as last time increments occNum, a new shape
    /// resets it to 0, and a miss leaves both fields unchanged.
    /// </summary>
    private bool checkOccasion(float posX, float posY)
    {
        bool occasionFlag = false;

        // A zero direction makes the raycast test only the start point.
        RaycastHit2D hit = Physics2D.Raycast(new Vector3(posX, posY, 0.0f), Vector2.zero);

        if (hit.collider != null && hit.collider.CompareTag("AimElem"))
        {
            ElemStatus shapeStatus = hit.collider.gameObject.GetComponent<ElemStatus>();

            if (shapeStatus != null)
            {
                //checking occucancy
                int id = hit.collider.gameObject.GetInstanceID();

                if (occGameObjectId == id)
                {
                    occNum++;
                }
                else
                {
                    occGameObjectId = id;
                    occNum = 0;
                }

                //check shape if already selected
                if (!shapeStatus.alreadyHit())
                    occasionFlag = true;
            }
        }

        return occasionFlag;
    }

    public void stopGame() {
        gameStopped = true;
    }

    /// <summary>
    /// Resumes Update and, unless showFollowers is set, hides the follow sight and lines; makeShot
    /// calls it by name through Invoke.
    /// </summary>
    public void runGame() {
        gameStopped = false;
        if (!showFollowers) {
            //hide follow sight
            hideFollowSight();
            hideFollowSightLines();
        }
    }

    public bool gameIsStopped() {
        return gameStopped;
    }

    /// <summary>
    /// Restores the banner hidden in Awake, then returns to the scene the help was opened from.
    /// </summary>
    public void backToMenu() {

        AdManager.Instance.showAdmobBanner();

        if (runFromMainMenu)
            Application.LoadLevel("MainMenu");
        else
            Application.LoadLevel("Level001");
    }

    /// <summary>
    /// The bullet is placed only when trySelectElem accepts the shape, but the counters change
    /// either way. With two shots, the first leaves globalShots 1 and numHits 1, so play pauses for
    /// 2.5 s; the second leaves 0 and 2, which equals levelInitShots and completes the round.
    /// </summary>
    public void makeShot(float actHorizPos, float actVertPos) {
        RaycastHit2D hit = Physics2D.Raycast(new Vector3(actHorizPos, actVertPos, 0.0f), Vector2.zero);

        if (hit.collider != null && hit.collider.CompareTag("AimElem"))
        {
            ElemStatus shapeStatus = hit.collider.gameObject.GetComponent<ElemStatus>();
            if (shapeStatus != null)
            {
                if (shapeStatus.trySelectElem())
                {
                    //get xpos for child objects
                    Vector3 childPos = hit.collider.transform.InverseTransformPoint(new Vector3(actHorizPos,actVertPos,-0.1f));

                    GameObject bullet = Instantiate(bulletGreen, bulletGreen.transform.position, Quaternion.Euler(0f, 0f, 0f)) as GameObject;
                    bullet.transform.parent = hit.collider.transform;
                    bullet.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    bullet.transform.localPosition = childPos;

                    // numHits is read before the increment below, so the round's first shot fills
                    // bulletOne and any later bullet overwrites bulletTwo.
                    if (numHits == 0)
                        bulletOne = bullet;
                    else
                        bulletTwo = bullet;

                    if (MusicController.Instance != null)
                        MusicController.Instance.playShotSuccessClip();
                }
            }
        }

        --globalShots;

        setRemainShots();

        ++numHits;

        //finish level if all shapes are hit
        if (numHits == levelInitShots)
        {
            showHitAllText();
            followSightRenderer.color = Color.green;
            showFollowSightLines();
            showFollowSight();
            tweenLines();
            gameStopped = true;
            gameCompleted = true;
            if (MusicController.Instance != null)
                MusicController.Instance.playLevelSuccessClip();
        }
        else
        {
            // Not the final shot: the sight is shown green and blinking while stopped, and
            // runGame, invoked by name after 2.5 s, hides it again because showFollowers is
            // cleared here.
            stopGame();
            followSightRenderer.color = Color.green;
            showFollowSightLines();
            showFollowSight();
            tweenLines();
            showFollowers = false;
            Invoke("runGame", 2.5f);
        }
    }

    private void setRemainShots() {
        if (remainShotsText != null) {
            remainShotsText.text = globalShots.ToString();
        }
    }

    #endregion

    public void waitForEndLoop () {

    }

}
