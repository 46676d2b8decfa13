/*
 * Holds a message label and replaces its text on request.
 */
using UnityEngine;

public class FastMsg : MonoBehaviour
{
	[SerializeField]
	private UnityEngine.UI.Text textMsg;

	public void setTextMsg(string msg)
	{
		textMsg.text = msg;
	}
}
