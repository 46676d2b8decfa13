using UnityEngine;
using DG.Tweening;

/// <summary>
/// Drives the two how-to-play sight animations and pauses them while the help game is stopped.
/// </summary>
public class SightMoveHowToPlay : MonoBehaviour {

	public static SightMoveHowToPlay Instance;

	public Transform horizSight;
	public Transform vertSight;

	//animations vars
	private float actHorizPos;
	private float actVertPos;

	private Sequence horizSequence;
	private Sequence vertSequence;

	#region methods
	void Awake() {
		// A duplicate is destroyed, yet the rest of Awake still runs for it and builds sequences
		// on its sights.
		if (Instance) {
			Destroy(this.gameObject);
		} else {
		    Instance = this;
		}

		// 999 selects the how-to-play track; the last argument picks horizontal (true) or vertical
		// (false) movement.
		horizSequence = SightMoveTrack.getSequenceForLevel(horizSight, 999, actHorizPos, true);
		vertSequence = SightMoveTrack.getSequenceForLevel(vertSight, 999, actVertPos, false);
	}

	
	//current position for hor sight, used for show result window 
	public float getHorizPos() {
		return horizSight.position.x;
	}
	//current position for vert sight, used for show result window 
	public float getVertPos() {
		return vertSight.position.y;
	}

	// Update is called once per frame
	void Update () {
		if (HelpManager.Instance.gameIsStopped()) {
			if (horizSequence != null) horizSequence.Pause();
			if (vertSequence != null) vertSequence.Pause();
			return;
		} else {
			// Resumes only sequences not already playing, so Play is not called every frame.
			if (horizSequence != null && !horizSequence.IsPlaying()) horizSequence.Play();
			if (vertSequence != null && !vertSequence.IsPlaying()) vertSequence.Play();
		}
	}

	public void afterShotAction() {
	}
	
	#endregion
}
