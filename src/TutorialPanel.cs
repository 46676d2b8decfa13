/*
 * Shows a tutorial tip a short delay after the panel starts, activates its children and bobs the
 * panel in a looping tween, then destroys itself when its time is up. Start and Update share the
 * timing fields. Setting LevelManager's showedPauseTip flag keeps later panels from showing, and a
 * stopped game ends the panel early.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class TutorialPanel : MonoBehaviour
{
	private float startTime;
	private float endTime;
	public float startShowTime = 2;
	public float showTime = 5;

	private bool isShow;

	private Tween myTween;

	private bool showEnded;

	void Start () {
		if (LevelManager.Instance.showedPauseTip) {
			showEnded = true;
			destroyPanel();
			return;
		}
		// With the default startShowTime of 2, the tip appears two seconds after Start.
		startTime = Time.time + startShowTime;
	}
	
	void Update () {
		if (PlayManager.Instance.gameIsStopped()) {
			showEnded = true;
			destroyPanel();
			return;
		}
		if (showEnded) {
			return;
		}
		float currTime = Time.time;
		if (!isShow) {
			if (currTime >= startTime) {
				// The end is measured from when the tip appears, so it stays visible for showTime
				// seconds, 5 by default.
				endTime = currTime + showTime;
				isShow = true;
				showChildElems();
				runPauseTween();
			}
		} else if (currTime >= endTime) {
			LevelManager.Instance.showedPauseTip = true;
			showEnded = true;
			destroyPanel();
		}
	}

	private void destroyPanel () {
		if (myTween != null) {
			// The tween is killed by its id with completion before the object goes, so it does not
			// outlive the panel.
			DOTween.Kill ("pausetween", true);
		}
		Destroy (gameObject);
	}

	private void runPauseTween() {
		RectTransform pausePanelRect = gameObject.GetComponent<RectTransform>();
		if (pausePanelRect != null) {
			Vector3[] corners = new Vector3[4];
			pausePanelRect.GetWorldCorners(corners);
			float overCanvasSize = (corners[1].y - corners[0].y);
			// The target is a quarter of the panel's world height, so a 400-unit-tall panel gives
			// 100.
			int tweenLength = (int) (overCanvasSize / 4.0f);
			myTween = pausePanelRect.DOAnchorPosY(tweenLength, 0.3f).SetLoops(-1, LoopType.Yoyo).SetId("pausetween");
		}
	}

	private void showChildElems () {
		// Passing true includes inactive children, which are the ones this loop needs to turn on.
		RectTransform[] childElems = gameObject.GetComponentsInChildren<RectTransform>(true);
		for (int i = 0; i < childElems.Length; i++) {
			childElems[i].gameObject.SetActive(true);
		}
	}
}
