/*
 * Button handler that stores its serialized shield type and ID as the active shield, plays a click
 * and loads the Achievments scene.
 */
using UnityEngine;

public class ShieldInfo : MonoBehaviour {


	[SerializeField]
	private ShieldType shieldType;

	[SerializeField]
	private int shieldID;
	#region methods

	public void setShieldType() {
		MenuManager.Instance.setActShield(shieldType, shieldID);
		MusicController.Instance.playClickClip();
		Application.LoadLevel("Achievments");
	}



	#endregion

}
