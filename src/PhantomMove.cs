using UnityEngine;

/// <summary>
/// Copies the crosshair position each frame and keeps the marker at z 0.
/// </summary>
public class PhantomMove : MonoBehaviour {
	// Update is called once per frame

	void Update () {
		float newX =  SightsMove.Instance.getHorizPos();
		float newY =  SightsMove.Instance.getVertPos();

		transform.position = new Vector3(newX, newY, 0);
	}
}
