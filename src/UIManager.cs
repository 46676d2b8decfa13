/*
 * Keeps one scene-persistent UI controller that routes the Escape key, opens and closes the
 * undo-shop and exit-confirm windows, hands purchase callbacks to IAPManager and shows short toast
 * messages. The backFunc delegate holds what Escape should do next: opening a window sets it and
 * closing clears it. Undo gains from rewarded video, purchases and social actions all pass through
 * addUndo, which updates LevelManager and refreshes the labels of whichever menu or play manager
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public delegate void BackFunction();

public class UIManager : MonoBehaviour {
	public static UIManager Instance;
	[SerializeField] private GameObject fastMsgPrefab;
	private FastMsg fastMsg;
	private GameObject getUndoWindow;
	private GameObject exitConfirmWindow;
	public BackFunction backFunc;

	void Awake () {
		// A second copy is destroyed so the first instance's window references stay in use.
		if (Instance) {
			Destroy(gameObject);
			return;
		} 
		DontDestroyOnLoad (gameObject);
		Instance = this;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// The windows are found while still active, because GameObject.Find skips inactive
		// objects, and only then hidden.
		getUndoWindow = GameObject.Find("GetUndoWindow");
		if (getUndoWindow != null) {
			getUndoWindow.SetActive(false);
		}
		exitConfirmWindow = GameObject.Find("ExitConfirmWindow");
		if (exitConfirmWindow != null) {
			exitConfirmWindow.SetActive(false);
		}
	}

	void Start() {
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			StartCoroutine(CheckVersion());
		}
	}

	IEnumerator CheckVersion() {
		WWW www = new WWW("http://games.example/games/pivotyVer.php");
		// Polls each frame until the request finishes or reports an error.
		while (!www.isDone && string.IsNullOrEmpty(www.error)) {
			yield return null;
		}
		if (string.IsNullOrEmpty(www.error)) {
			string latestVer = www.text;
			string actVersion = CurrentBundleVersion.version;
			// Any mismatch with the bundle version, not only a newer one, shows the message.
			if (!latestVer.Equals(actVersion)) {
				showNewVersionMsg();
			}
		}
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// An open window's close handler takes priority; otherwise the menu scene asks before
			// exiting and any other scene returns to the menu.
			if (backFunc != null) {
				backFunc();
				return;
			}
			if (MenuManager.Instance != null) {
				openExitConfirmWindow();
				return;
			} else { 
				MusicController.Instance.playClickClip();
				backToMenu();
			}
		}
	}

	public void backToMenu () {
		// Restores normal speed in case play had slowed or stopped time.
		Time.timeScale = 1;
		Application.LoadLevel("MainMenu");
	}

	private void refreshUndoFields() {
		if (MenuManager.Instance != null) {
			MenuManager.Instance.refreshUndoQuantityLabels();
		}	
		if (PlayManager.Instance != null) {
			PlayManager.Instance.refreshUndoQuantityLabels();
		}	
	}

	public void exitGame () {
		MusicController.Instance.playClickClip();
		Application.Quit();
	}

	public void openGetUndoWindow () {
		if (getUndoWindow.activeSelf) {
			return;
		}
		if (MenuManager.Instance != null) {
			MenuManager.Instance.closeOtherWindows();
		}
		MusicController.Instance.playClickClip();
		if (PlayManager.Instance != null) {
			PlayManager.Instance.closeLackUndoWindow();
		}
		// The window is activated before prices and the ad button are looked up, because tag and
		// name searches only find active objects.
		getUndoWindow.SetActive(true);
		setPackPrices();
		refreshAdFreeState();
		backFunc = closeGetUndoWindow;
		AnalyticsManager.sendDesignEvent("gui:getUndo");
	}

	private void setPackPrices () {
		GameObject[] priceFields = GameObject.FindGameObjectsWithTag("PriceField");
		for (int i = 0; i < priceFields.Length; i++) {
			string goName = priceFields[i].name;
			// Drops the first five characters of the object's name, so one named Price10 yields 10
			// and looks up undopack_10.
			string quantForId = goName.Substring(5);
			string price = IAPManager.Instance.getLocalizePriceForPack("undopack_" + quantForId);
			Text priceText = priceFields[i].GetComponent<Text>();
			if (priceText != null) {
				priceText.text = price;
			}
		}
	}

	private void refreshAdFreeState () {
		if (LevelManager.Instance.isAdFree()) {
			GameObject adRemoveGO = GameObject.Find("RemoveAds");
			if (adRemoveGO != null) {
				adRemoveGO.SetActive(false);
			}
		}
	}

	public void closeGetUndoWindow () {
		if (backFunc != null) {
			backFunc = null;
		}
		MusicController.Instance.playClickClip();
		getUndoWindow.SetActive(false);
	}

	public void openExitConfirmWindow () {
		MusicController.Instance.playClickClip();
		exitConfirmWindow.SetActive(true);
		// Escape now closes this window instead of running the default handling.
		backFunc = closeExitConfirmWindow;
	}

	public void closeExitConfirmWindow () {
		if (backFunc != null) {
			backFunc = null;
		}
		MusicController.Instance.playClickClip();
		hideExitConfirmWindow();
	}

	private void hideExitConfirmWindow () {
		exitConfirmWindow.SetActive(false);
		if (PlayManager.Instance != null) {
			PlayManager.Instance.restartGameAfterExitWindow();
		}
	}

	public void watchedRewardedVideo () {
		LevelManager.Instance.setNewWatchedAd();
		AnalyticsManager.sendRewardVideo();
		// Each rewarded video grants the two undos from getUndoReward.
		addUndo(getUndoReward());
	}

	private int getUndoReward () {
		return 2;
	}

	private int actualUndoReward() {
		return 2;
	}

	public void buyRemoveAds() {
		// The callback is set before the purchase so it is in place when IAPManager invokes it;
		// removeAds clears it and does nothing if ads are already off.
		IAPManager.Instance.afterBuyFunc = removeAds;
		IAPManager.Instance.purchase("no_ads");
	}

	private void removeAds() {
		IAPManager.Instance.afterBuyFunc = null;
		if (!LevelManager.Instance.isAdFree()) {
			LevelManager.Instance.setAdFree();
			AdManager.Instance.destroyAdmobBanner();
			refreshAdFreeState();
		}
	}

	public void buyUndoPack (int undoQuantity) {
		IAPManager.Instance.afterBuyFuncIntParam = addUndo;
		// A quantity of 10 gives the product id undopack_10; addUndo is registered as the int
		// callback.
		IAPManager.Instance.purchase("undopack_" + undoQuantity);
	}

	public void rewardSocialAction () {
		addUndo(1);
	}

	private void addUndo (int undoToAdd) {
		
		// Grants of 10 or more clear the purchase callback, while smaller grants such as the
		// rewarded 2 or the social 1 leave it set.
		if (undoToAdd >= 10) {
			IAPManager.Instance.afterBuyFuncIntParam = null;
		}

		LevelManager.Instance.changeUndoQuantity(undoToAdd);
		refreshUndoFields();
		showFastMsg("YOU GET\n +" + undoToAdd + " UNDO");
	}

	// Msgs
	
	public void showOfflineMsg () {
		showFastMsg("I can't show video. You are offline!");
	}

	public void showGooglePlayNotLoggedAlert () {
		showFastMsg("You are not logged in to Google Play!");
	}

	public void showOfflineAlert () {
		showFastMsg("You are offline!");
	}

	public void showNoVideoMsg () {
		showFastMsg("I have no video now. Try later!");
	}

	public void showNewVersionMsg () {
		showFastMsg("New version is available!");
	}

	public void showCheatingMsg () {
		showFastMsg("You are trying to cheat!");
	}

	public void showAlreadyUnlockedMsg () {
		showFastMsg("Already unlocked!\nUse Restore Purchases.");
	}

	public void showLackInstagramMsg () {
		showFastMsg("Instagram not installed!");
	}

	private void showFastMsg (string msg) {
		if (fastMsg == null) {
			loadFastMsgResource();
		} 
		if (fastMsg != null) {
			fastMsg.setTextMsg(msg);
			fastMsg.gameObject.SetActive(true);
			// Cancelling first restarts the 1.5-second timer, so a message shown over another
			// stays up for its full time.
			CancelInvoke("hideFastMsg");
			Invoke("hideFastMsg", 1.5f);
		}
	}

	private void hideFastMsg () {
		fastMsg.gameObject.SetActive(false);
	}

	private void loadFastMsgResource () {
		GameObject fastMsgGO = (GameObject) Instantiate(fastMsgPrefab);
		GameObject allUIGO = GameObject.Find("AllUICanvas");
		if (allUIGO != null) {
			// Passing false keeps the prefab's local layout under the canvas.
			fastMsgGO.transform.SetParent(allUIGO.transform, false);
			fastMsg = fastMsgGO.GetComponent<FastMsg>();
		} else {
			// Without the canvas, fastMsg stays null, so this message is dropped and loading is
			// tried again on the next one.
			Destroy(fastMsgGO);
		}
	}

	public void closeOtherWindows () {
		if (getUndoWindow != null && getUndoWindow.activeSelf) {
			getUndoWindow.SetActive(false);
		}
		if (exitConfirmWindow != null && exitConfirmWindow.activeSelf) {
			exitConfirmWindow.SetActive(false);
		}
		// Clearing backFunc returns Escape to its default handling.
		backFunc = null;
	}
}
