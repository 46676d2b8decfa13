/*
 * Plays the level's rotation sequence on the object this component sits on. Awake registers the
 * single instance, picks the hidden or regular level number and builds the sequence paused; Start
 * plays it. After that, Update pauses it while PlayManager reports the game stopped and resumes it
 * otherwise. A null sequence is skipped at every step.
 */
using UnityEngine;
using DG.Tweening;


public class TargetPackMove : MonoBehaviour {

	public static TargetPackMove Instance;

	Transform packTransform;

	Sequence targetSequence;


	void Awake()
	{
		if (Instance) {
			Destroy (gameObject);
		} else {
			Instance = this;
		}
		packTransform = gameObject.transform;
		int actLevelNumber = LevelManager.Instance.getActNumLevel ();
		if (LevelManager.Instance.isHiddenLevel) {
			actLevelNumber = LevelManager.Instance.getActHiddenLevel ();
		}
		targetSequence = TargetMoveTrack.getSequenceForLevel (packTransform, actLevelNumber);

        if (targetSequence != null)
        {
            targetSequence.Pause();
        }

    }

    void Start()
    {
		if (targetSequence != null) {
			targetSequence.Play ();
		}
    }

    void Update()
    {
        // Checked each frame, so pausing follows the game state without extra calls from
        // PlayManager.
        if (PlayManager.Instance.gameIsStopped())
        {
			if (targetSequence != null) {
	            targetSequence.Pause();
			}
			return;
        }

		if (targetSequence != null && (!targetSequence.IsPlaying())) {
			targetSequence.Play ();
		} 
    }


    public void afterShotAction()
    {
    }



}
