/*
 * Moves two sight transforms, one along x and one along y, with DOTween sequences chosen for the
 * current level. Awake builds both sequences, may jump them to a shared random time, and pauses
 * them. Start plays them, and Update pauses them while the game is stopped and resumes them
 * otherwise. Either sequence may be null, so every use checks for null.
 */
using UnityEngine;
using DG.Tweening;

public class SightsMove : MonoBehaviour
{
		/// <summary>
		/// Set by the first instance's Awake; a later instance destroys its own game object.
		/// </summary>
		public static SightsMove Instance;
		public Transform horizSight;
		public Transform vertSight;

		/// <summary>
		/// Passed to SightMoveTrack as the start position; nothing here changes it from 0.
		/// </summary>
		private float actHorizPos = 0f;
		private float actVertPos = 0f;

		private Sequence horizSequence;
		private Sequence vertSequence;

		void Awake ()
		{
				if (Instance) {
						Destroy (gameObject);
				} else {
						Instance = this;
				}

				// fixed positions in Z axis
				horizSight.position = new Vector3 (horizSight.position.x, horizSight.position.y, -0.1f);
				vertSight.position = new Vector3 (vertSight.position.x, vertSight.position.y, -0.1f);

				// start position for moving
				int actLevel = LevelManager.Instance.getActNumLevel ();
				// On a hidden level the hidden level number replaces the normal one when picking
				// the tracks.
				if (LevelManager.Instance.isHiddenLevel) {
						actLevel = LevelManager.Instance.getActHiddenLevel ();
				}

				horizSequence = SightMoveTrack.getSequenceForLevel (horizSight, actLevel, actHorizPos, true);
				vertSequence = SightMoveTrack.getSequenceForLevel (vertSight, actLevel, actVertPos, false);

				if (SightMoveTrack.isRandomPositionLevel (actLevel)) {
						randomInitPositions ();
				}
			
				if (horizSequence != null)
						horizSequence.Pause ();

				if (vertSequence != null)
						vertSequence.Pause ();
		}


		void Start ()
		{
				if (horizSequence != null)
						horizSequence.Play ();

				if (vertSequence != null)
						vertSequence.Play ();
		}

		#region public interface

		public float getHorizPos ()
		{
				return horizSight.position.x;
		}

		public float getVertPos ()
		{
				return vertSight.position.y;
		}

		#endregion

		private void randomInitPositions ()
		{
				if (horizSequence == null && vertSequence == null)
						return;
			
				// Capped by the shorter sequence so both can seek to the same time. Example:
				// horizontal 4 s and vertical 6 s gives a random time in 0–4 s.
				float maxSeconds = -1f;
			
				if (horizSequence != null && vertSequence != null) {
						maxSeconds = Mathf.Min (horizSequence.Duration (false), vertSequence.Duration (false));
				} else if (horizSequence == null) {
						maxSeconds = vertSequence.Duration (false);
				} else if (vertSequence == null) {
						maxSeconds = horizSequence.Duration (false);
				}

				float seconds = Random.Range (0f, maxSeconds);

				if (horizSequence != null) {
						// Goto with false seeks without starting playback, so the pause below
						// still holds until Start.
						horizSequence.Goto (seconds, false);
				}

				if (vertSequence != null) {
						vertSequence.Goto (seconds, false);
				}
		
		}

		void Update ()
		{
				// While the game is stopped both sequences are held; otherwise any paused one is
				// resumed each frame.
				if (PlayManager.Instance.gameIsStopped ()) {

						if (horizSequence != null) {
								horizSequence.Pause ();
						}
						if (vertSequence != null) {
								vertSequence.Pause ();
						}
			
						return;
				}

				if (horizSequence != null) {
						if (!horizSequence.IsPlaying ())
								horizSequence.Play ();
				}

				if (vertSequence != null) {
						if (!vertSequence.IsPlaying ())
								vertSequence.Play ();
				}
		}

		public void afterShotAction ()
		{
		}
}
