/*
 * Plays the HowToPlayNew help scene: its demo round, the close prompt, the repeat, and how it
 * hands over to the menu or to level 1. The tests advance simulated time with wait commands. They
 * read texts, active objects and the "show" dump, which lists targets with their positions and
 * whether they were hit.
 */
using UnityEngine;
using Xunit;

public class HowToPlayTests
{
	/// <summary>Runs the help until its first round ends with the hit-all text.</summary>
	static void PlayFirstRound(TestGame game)
	{
		// Polls once per simulated second for up to 40 s and stops as soon as HitAllText appears.
		// The assert after the loop catches a round that never ends.
		for (int i = 0; i < 40 && TestGame.Active("HitAllText") == null; i++) game.Do("wait 1");
		Assert.NotNull(TestGame.Active("HitAllText"));
	}

	[Fact]
	public void TheDemoHitsBothShapesThenOffersToCloseAndRepeats()
	{
		using var game = new TestGame();
		game.Do("call MenuManager.openHowToPlayScene");
		Assert.Equal("HowToPlayNew", Application.loadedLevelName);
		game.Do("wait 1.2");
		Assert.NotNull(TestGame.Active("FollowText"));
		Assert.Equal("2", game.Shown("RemainShots"));

		PlayFirstRound(game);
		string shown = game.Do("show");
		// The demo's two targets sit at (2, 1) and (-2, -1). Both must be marked hit after the
		// first round.
		Assert.Contains("target Circle: (2.00, 1.00, 0.00) hit", shown);
		Assert.Contains("target Square: (-2.00, -1.00, 0.00) hit", shown);
		Assert.Equal("0", game.Shown("RemainShots"));
		Assert.Equal(2, TestGame.Active("TargetPack").GetComponentsInChildren<Transform>().Length - 3);

		game.Do("wait 2.5");
		// 2.5 s after the round, the close prompt shows. The help is recorded as seen both in
		// LevelManager and in the save.
		Assert.Equal("TAP TO CLOSE", game.Shown("TapToCloseText"));
		Assert.True(LevelManager.Instance.showedHelpWindow);
		Assert.True(SaveManager.Instance.loadShowedHelp());

		// Six seconds later the demo has restarted: two shots again and no target marked hit.
		game.Do("wait 6");
		Assert.Equal("2", game.Shown("RemainShots"));
		Assert.DoesNotContain(") hit", game.Do("show"));

		game.Do("click ClosePanel");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// After a restart with the help seen, runSelectedLevel goes straight to Level001.
		game.Start("MainMenu");
		game.Do("call MenuManager.runSelectedLevel");
		Assert.Equal("Level001", Application.loadedLevelName);
	}

	[Fact]
	public void AShapeTheCrosshairCrossedBeforeShotModeIsShotOnALaterPass()
	{
		using var game = new TestGame();
		game.Do("call MenuManager.openHowToPlayScene");
		// Moving Circle to (10, 10) keeps it off the crosshair's path. The loop then waits until
		// the first shot is spent, and that shot must have hit Square.
		TestGame.Active("Circle").transform.position = new Vector3(10, 10, 0);
		for (int i = 0; i < 40 && game.Shown("RemainShots") == "2"; i++) game.Do("wait 1");
		Assert.Contains("target Square: (-2.00, -1.00, 0.00) hit", game.Do("show"));
	}

	[Fact]
	public void FromLevelOnesFirstRunTheHelpLeadsIntoLevelOne()
	{
		using var game = new TestGame();
		// On a fresh save, running level 1 opens the help first. After the round, the prompt names
		// level 1, and backToMenu leads into Level001 rather than the menu.
		game.Do("call MenuManager.runSelectedLevel");
		Assert.Equal("HowToPlayNew", Application.loadedLevelName);
		PlayFirstRound(game);
		game.Do("wait 2.5");
		Assert.Equal("TAP TO START LEVEL 1", game.Shown("TapToCloseText"));
		game.Do("call HelpManager.backToMenu");
		Assert.Equal("Level001", Application.loadedLevelName);
	}
}
