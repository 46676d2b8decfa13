/*
 * Plain class whose single method quits the running application.
 */
using UnityEngine;

public class ExitGame
{
	public ExitGame()
	{
	}

	public void exitGame()
	{
		Application.Quit();
	}
}
