/*
 * Plays level scenes and checks hits and passes, misses and retries, pausing, the shot budget,
 * target-pack and shape rotation, feedback effects and the once-only pause tip. Most tests start
 * from LevelOne, which reaches a running Level001. Aim comes from TestGame.AimAt, and
 * PlayManager.makeShot fires. Time advances only through wait commands.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;

public class PlayTests
{
	/// <summary>Starts level 1 from the menu on a new save (the help already seen) and closes the tip.</summary>
	static TestGame LevelOne()
	{
		var game = new TestGame();
		LevelManager.Instance.showedHelpWindow = true;
		game.Do("call MenuManager.runSelectedLevel", "wait 4.1", "click TipPanel");
		Assert.Equal("Level001", Application.loadedLevelName);
		return game;
	}

	static Vector3 Target(string name) => TestGame.Active(name).transform.position;

	[Fact]
	public void HittingEveryTargetPassesTheLevelAndOpensTheNext()
	{
		using var game = LevelOne();
		// Level 1 gives 3 shots. Passing records 3 hits, unlocks level 2 and names it as next.
		Assert.Equal("3", game.Shown("RemainShots"));
		game.PassLevel();
		Assert.Equal("2", game.Shown("NextLevelNumberText"));
		Assert.True(LevelManager.Instance.isLevelAvailable(2));
		Assert.Equal(3, LevelManager.Instance.sumHits());

		game.Do("click NextLevelButton");
		Assert.Equal("Level002", Application.loadedLevelName);
		var shown = game.Do("show");
		Assert.True(shown.Contains("LevelText: 2"), shown);
	}

	[Fact]
	public void AMissFailsTheLevelAndRetryCountsAnotherAttempt()
	{
		using var game = LevelOne();
		game.Miss();
		Assert.Equal("MISSED SHOT", game.Shown("FailReason"));
		Assert.NotNull(TestGame.Active("FailWindow(Clone)"));
		Assert.Equal("2", game.Shown("RemainShots"));

		game.Do("click RetryLevelButton", "wait 0.6");
		Assert.Equal("ATTEMPT 2", game.Shown("AttemptCounter(Clone)"));
	}

	[Fact]
	public void TheBackKeyPausesTimeAndTheMenuButtonLeaves()
	{
		using var game = LevelOne();
		Assert.Null(TestGame.Active("ResumeButton"));
		game.Do("wait 0.5", "back");
		// Back pauses by setting timeScale to 0 and opening PauseWindow.
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(TestGame.Active("PauseWindow(Clone)"));
		// Takes the text after "crosshair: " up to the end of its line. It is unchanged across a 2
		// s pause and differs after resuming.
		string crosshair = game.Do("show").Split("crosshair: ")[1].Split('\n')[0];
		game.Do("wait 2");
		Assert.Equal(crosshair, game.Do("show").Split("crosshair: ")[1].Split('\n')[0]);

		game.Do("click ResumeButton", "wait 0.5");
		Assert.Equal(1, Time.timeScale);
		Assert.NotEqual(crosshair, game.Do("show").Split("crosshair: ")[1].Split('\n')[0]);
		// Back then the pause menu button leaves to MainMenu, with level 1 still current.
		game.Do("back", "click BackToMenuPause");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal("1", game.Shown("ActLevelText"));
	}

	[Fact]
	public void ASecondShotOnAHitShapeIsAMiss()
	{
		using var game = LevelOne();
		TestGame.AimAt(Target("Square"));
		PlayManager.Instance.makeShot();
		// A second shot at the already hit Square counts as a miss. Only the first shot adds a
		// hit.
		PlayManager.Instance.makeShot();
		game.Do("wait 1.5");
		Assert.Equal("MISSED SHOT", game.Shown("FailReason"));
		Assert.Equal(1, LevelManager.Instance.sumHits());
	}

	[Fact]
	public void TheShotBudgetIsTheNumberOfAimElems()
	{
		using var game = new TestGame();
		// The builder wraps the normal scene build and adds a "Decoration" child to Level001's
		// TargetPack. The pack then has 4 children but still 3 shots, so the budget does not count
		// every child.
		Engine.SceneBuilder = name =>
		{
			bool built = Scenes.Build(name);
			if (name == "Level001") Scenes.Obj("Decoration", GameObject.Find("TargetPack"));
			return built;
		};
		game.Do("load Level001");
		Assert.Equal(4, TestGame.Active("TargetPack").transform.childCount);
		Assert.Equal("3", game.Shown("RemainShots"));
	}

	[Fact]
	public void TheTargetPackTurnsAsItsTrackSays()
	{
		using var game = new TestGame();
		LevelManager.Instance.setPassedForLevel(1);
		game.Do("load Level002", "wait 4.1", "click TipPanel");
		var pack = TestGame.Active("TargetPack").transform;
		float before = pack.eulerAngles.z;
		game.Do("wait 3");
		// The default track: a relative 30 degree linear turn each second, looping incrementally.
		float turned = (before - pack.eulerAngles.z + 360) % 360;
		Assert.InRange(turned, 85f, 95f);
	}

	[Fact]
	public void AMissShakesAndBlinksAndAHitVibratesWhileVibrationIsOn()
	{
		using var game = LevelOne();
		var background = Camera.main.backgroundColor;
		TestGame.AimAt(Target("Circle"));
		PlayManager.Instance.makeShot();
		// A zero wait returns the events of the hit frame. After toggleVibraState, a hit gives no
		// vibrate event.
		Assert.Contains("vibrate 100 ms", game.Do("wait 0"));
		LevelManager.Instance.toggleVibraState();
		TestGame.AimAt(Target("Square"));
		PlayManager.Instance.makeShot();
		Assert.DoesNotContain("vibrate", game.Do("wait 0"));

		// A shot at (3.5, −3.5) misses. Within 0.13 s it shakes the camera and changes the
		// background, and the background is back 1 s later.
		TestGame.AimAt(new Vector3(3.5f, -3.5f));
		PlayManager.Instance.makeShot();
		Assert.Contains("camera shake", game.Do("wait 0.13"));
		Assert.NotEqual(background, Camera.main.backgroundColor);
		game.Do("wait 1");
		Assert.Equal(background, Camera.main.backgroundColor);
	}

	[Fact]
	public void ThePauseTipShowsOncePerPlayerOnceTheGameRuns()
	{
		using var game = new TestGame();
		game.PlayLevel(2);
		// The first run shows no pause tip. After a fail and retry it appears, goes after 7.5 s
		// and sets showedPauseTip, so a later retry never shows it.
		Assert.Null(TestGame.Active("PauseTip"));
		game.Miss();
		game.Do("click RetryLevelButton");
		Assert.NotNull(TestGame.Active("PauseTip"));
		game.Do("wait 7.5");
		Assert.Null(TestGame.Active("PauseTip"));
		Assert.True(LevelManager.Instance.showedPauseTip);
		game.Miss();
		game.Do("click RetryLevelButton");
		Assert.Null(TestGame.Active("PauseTip"));
	}

	[Fact]
	public void ATurningShapeTurnsOnlyWhileTheGameRuns()
	{
		using var game = new TestGame();
		game.Do("load Level001");
		Assert.Null(TestGame.Active("Phantom"));
		var triangle = TestGame.Active("Triangle").transform;
		game.Do("wait 1");
		// Loaded directly, Level001 has no Phantom. Its Triangle stays at 0 degrees while the tip
		// is up.
		Assert.Equal(0, triangle.eulerAngles.z, 3);
		game.Do("wait 3.1", "click TipPanel", "wait 1");
		// One second after the tip is closed, the triangle has turned 10 degrees.
		Assert.Equal(10, triangle.eulerAngles.z, 0);
	}
}
