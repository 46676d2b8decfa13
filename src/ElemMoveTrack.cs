/*
 * Spins its object around Z at rotateSpeed × rotateDirection degrees per second, independent of
 * frame rate, and pauses while PlayManager reports the game stopped.
 */
using UnityEngine;

public class ElemMoveTrack : MonoBehaviour
{
	public float rotateSpeed = 10;
	public int rotateDirection = 1;

	private Transform elemTransform;

	void Awake()
	{
		elemTransform = gameObject.transform;
	}

	// Update is called once per frame
	void Update()
	{
		if (PlayManager.Instance.gameIsStopped())
			return;
		elemTransform.Rotate(0, 0, rotateDirection * rotateSpeed * Time.deltaTime);
	}
}
