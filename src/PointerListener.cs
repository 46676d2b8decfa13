/*
 * Drives a hold-to-reset control. Pressing shows a hold hint, and holding past holdTime resets
 * progress through MenuManager and shows a confirmation for two seconds. Releasing restores the
 * warning text one second later.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	#region events

	public void OnPointerDown(PointerEventData eventData) {
		_pressed = true;
		counter = Time.time;
		showThreeSecInfo();
	}
	
	public void OnPointerUp(PointerEventData eventData) {
		_pressed = false;
		if (actionMade) { 
			actionMade = false;
		}
		Invoke("showResetWarning", 1);
	}
	#endregion

	#region vars

	private bool _pressed = false;
	private float counter;
	private bool actionMade = false;

	[SerializeField]
	private float holdTime = 3f;

	[SerializeField]
	private GameObject warningHeader;
	[SerializeField]
	private GameObject warningInfo;
	[SerializeField]
	private GameObject threeSecInfo;
	[SerializeField]
	private GameObject resetConfirmInfo;
	#endregion

	#region methods

	void Update() {
		if (!_pressed) return;

		float time = Time.time;

		if (!actionMade) {
			// Pressed at 10.0 with holdTime 3, the reset fires on the first frame after 13.0.
			// actionMade limits it to once per press until release.
			if (time - counter > holdTime) {
				actionMade = true;
				MenuManager.Instance.resetGameProgress();		
				showResetConfirm();
			}
		}
	}

	private void showResetConfirm() {
		hideAllInfos();
		resetConfirmInfo.SetActive(true);
		Invoke("hideResetConfirm", 2f);

	}
	private void hideResetConfirm() {
		showResetWarning();
	}

	private void showResetWarning() {
		// This reads as (_pressed && !threeSecInfo.activeSelf) || !_pressed, so panels are cleared
		// unless the pointer is still down while the hold hint is showing.
		if (_pressed && !threeSecInfo.activeSelf || !_pressed) {
			hideAllInfos();
		}

		if (!_pressed) {
			warningHeader.SetActive(true);
			warningInfo.SetActive(true);
		}
	}

	private void showThreeSecInfo() {
		hideAllInfos();
		threeSecInfo.SetActive(true);
	}

	private void hideAllInfos() {
		warningHeader.SetActive(false);
		warningInfo.SetActive(false);
		threeSecInfo.SetActive(false);
		resetConfirmInfo.SetActive(false);
	}
	#endregion
}
