/*
 * Checks the rules a level enforces: the countdown and time rewind, the rank best time, undo after
 * a miss, undo gifts and their limits, group completion, pass screenshots, the speed-hack guard
 * and interstitial requests. Each test starts a TestGame and drives it with PlayLevel, PassLevel,
 * Miss and text commands. It then reads shown texts and LevelManager state. On a fresh save the
 * undo count starts at 5, as the asserts of 4 after one use and 6 after one gift show.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelRulesTests
{
	[Fact]
	public void ATimeLevelCountsDownFailsAtZeroAndRewindTimeGivesItAllBack()
	{
		using var game = new TestGame();
		// Level 14 starts at 10 s. After 4.5 s, 5.5 s remain and the display shows 6.
		game.PlayLevel(14);
		Assert.Equal("10", game.Shown("RemainTime"));
		game.Do("wait 4.5");
		Assert.Equal("6", game.Shown("RemainTime"));
		// The sixth AudioSource on the music controller plays the timer. Its clip switches from
		// normal to fast between 4.5 s and 5.6 s of play.
		var timer = System.Linq.Enumerable.ElementAt(System.Linq.Enumerable.OfType<AudioSource>(Engine.Components(MusicController.Instance.gameObject)), 5);
		Assert.Equal("timerNormalClip", timer.clip.name);
		game.Do("wait 1.1");
		Assert.Equal("timerFastClip", timer.clip.name);
		game.Do("wait 6");
		// By 11.6 s the time is gone, so the fail reason is the clock. The window offers REWIND
		// TIME in place of the undo button.
		Assert.Equal("TIME'S UP", game.Shown("FailReason"));
		Assert.Equal("REWIND TIME", game.Shown("UndoInfoText"));
		Assert.Null(TestGame.Active("UndoButton"));

		// Rewinding restores the full 10 s, spends one undo (5 to 4) and resumes play.
		game.Do("click BackTimeButton", "wait 0.1");
		Assert.Equal("10", game.Shown("RemainTime"));
		Assert.Equal(4, LevelManager.Instance.getUndo());
		Assert.False(PlayManager.Instance.gameIsStopped());
	}

	[Fact]
	public void ARankLevelKeepsTheBetterTime()
	{
		using var game = new TestGame();
		game.PlayLevel(21);
		Assert.Equal("BEST: -----", game.Shown("BestTime"));
		game.PassLevel();
		Assert.StartsWith("NEW RECORD: ", game.Shown("NewRecordText"));
		// The first pass stores a positive best time. The replay then shows it in the "F3" format.
		float first = LevelManager.Instance.getBestTimeForRankLevel(21);
		Assert.True(first > 0);

		game.Do("click AgainActLevelButton", "wait 0.1");
		Assert.Equal("BEST: " + first.ToString("F3"), game.Shown("BestTime"));
		game.PassLevel();
		string text = game.Shown("NewRecordText");
		float best = LevelManager.Instance.getBestTimeForRankLevel(21);
		Assert.True(best <= first);
		// The stored best never grows. The text says NEW RECORD only when the second run was
		// strictly faster.
		Assert.StartsWith(best < first ? "NEW RECORD: " : "YOUR TIME: ", text);
	}

	[Fact]
	public void UndoAfterAMissGivesTheShotBack()
	{
		using var game = new TestGame();
		game.PlayLevel(2);
		game.Miss();
		Assert.Equal("REWIND SHOT", game.Shown("UndoInfoText"));
		Assert.Equal("2", game.Shown("RemainShots"));
		// The last child of TargetPack is the bullet left by the miss. After the undo it must be
		// destroyed, which Unity's overloaded == reports as null.
		var redBullet = TestGame.Active("TargetPack").transform.Cast<Transform>().Last().gameObject;

		game.Do("click UndoButton");
		Assert.Equal(4, LevelManager.Instance.getUndo());
		// The undo costs one undo (5 to 4) and gives the missed shot back, 2 to 3, with the fail
		// window gone.
		Assert.Equal("3", game.Shown("RemainShots"));
		Assert.True(redBullet == null);
		Assert.Null(TestGame.Active("FailWindow(Clone)"));
		Assert.False(PlayManager.Instance.gameIsStopped());
	}

	[Fact]
	public void WithNoUndoLeftTheLackUndoWindowOpensAndCloses()
	{
		using var game = new TestGame();
		// The count clamps at zero: 5 − 100 gives 0, not a negative.
		LevelManager.Instance.changeUndoQuantity(-100);
		Assert.Equal(0, LevelManager.Instance.getUndo());
		game.PlayLevel(2);
		game.Miss();
		game.Do("click UndoButton");
		// With no undo left, UndoButton opens LackUndoWindow and gives back no shot.
		Assert.NotNull(TestGame.Active("LackUndoWindow(Clone)"));
		Assert.Equal("2", game.Shown("RemainShots"));
		game.Do("click LackUndoCloseButton");
		Assert.Null(TestGame.Active("LackUndoWindow(Clone)"));

		game.Do("click GetUndoButton");
		Assert.NotNull(TestGame.Active("GetUndoWindow"));
	}

	[Fact]
	public void TheFirstPassOfAFifthLevelGivesAnUndo()
	{
		using var game = new TestGame();
		game.PlayLevel(5);
		game.PassLevel();
		// The first pass of level 5 gives one undo, 5 to 6, shown as "+1 UNDO". A second pass of
		// the same level gives nothing more.
		Assert.Equal(6, LevelManager.Instance.getUndo());
		Assert.Equal("+1 UNDO", game.Shown("GiftUndoCounter"));

		game.Do("click AgainActLevelButton", "wait 0.1");
		game.PassLevel();
		Assert.Equal(6, LevelManager.Instance.getUndo());
	}

	[Fact]
	public void GiftAmountsFollowTheLevel()
	{
		using var game = new TestGame();
		for (int level = 1; level <= 150; level++) LevelManager.Instance.setPassedForLevel(level);
		var levels = LevelManager.Instance;
		// With levels 1 to 150 passed, howManyGiftUndo maps 44 to 0, 45 to 1, 95 to 1, 50 to 3,
		// 120 to 2, 100 to 5 and 150 to 7.
		Assert.Equal(new[] { 0, 1, 1, 3, 2, 5, 7 }, new[] { 44, 45, 95, 50, 120, 100, 150 }.Select(levels.howManyGiftUndo));
	}

	[Fact]
	public void PassingALastLevelOfAGroupShowsTheGroupPanel()
	{
		using var game = new TestGame();
		Assert.False(LevelManager.Instance.checkAllPassedLevelsFromRange(1));
		game.PlayLevel(25);
		game.PassLevel();
		// After level 25 is passed, range 1 counts as complete and range 2 does not. The panel
		// names levels 1 to 25.
		Assert.True(LevelManager.Instance.checkAllPassedLevelsFromRange(1));
		Assert.False(LevelManager.Instance.checkAllPassedLevelsFromRange(2));
		Assert.Equal("LEVELS 1 - 25", game.Shown("LevelsRangeText"));
		Assert.Equal("3", game.Shown("CompleteShotsText"));
		game.Do("wait 10");
		var group = (RectTransform)TestGame.Active("GroupCompletePanel").transform;
		// After 10 s the group panel has slid to x = 0, within two decimals.
		Assert.Equal(0, group.anchoredPosition.x, 2);
	}

	[Fact]
	public void UndoCountStopsAtZero()
	{
		using var game = new TestGame();
		// 5 − 7 clamps at 0. The menu shows that value after a restart.
		LevelManager.Instance.changeUndoQuantity(-7);
		Assert.Equal(0, LevelManager.Instance.getUndo());
		game.Start("MainMenu");
		Assert.Equal("0", game.Shown("UndoQuantityText"));
	}

	[Fact]
	public void TheScreenshotOfAPassIsSharedWithItsText()
	{
		using var game = new TestGame();
		game.PlayLevel(2);
		game.PassLevel();
		var shot = (Texture2D)TestGame.Active("ShotImage").GetComponent<UnityEngine.UI.RawImage>().texture;
		// The screenshot is cut by the floor of 15 % of the screen height. For a 1000-pixel screen
		// that is 1000 − 150 = 850 rows.
		Assert.Equal(Screen.height - (int)Mathf.Floor(Screen.height * 0.15f), shot.height);
		string shared = game.Do("click ShotPanel");
		Assert.Contains("Wow! I just passed this level", shared);
		// Sharing sends the level text and sets the shared-screenshot flag.
		Assert.True(LevelManager.Instance.getSharedScreenshots());
	}

	[Fact]
	public void ASpeedHackShowsTheCheatMessageAndGoesBackToTheMenu()
	{
		// The game's clock runs more than twice as fast as the device's.
		using var game = new TestGame(clockSkew: 0.04f);
		game.Do("load DevMode002");
		// Polls for up to 6 s until a message appears. The level stays loaded while the message
		// shows, and 1.5 s later the game is back at the menu.
		for (int i = 0; i < 60 && game.Shown("textMsg") == null; i++) game.Do("wait 0.1");
		Assert.Equal("You are trying to cheat!", game.Shown("textMsg"));
		Assert.Equal("Level002", Application.loadedLevelName);
		game.Do("wait 1.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void RepeatedFailsAskForAnInterstitialButNeverForAnAdFreePlayer()
	{
		using var game = new TestGame();
		string events = "";
		// Eight failed runs of level 2 must lead to at least one interstitial cache request.
		for (int i = 0; i < 8; i++)
		{
			game.PlayLevel(2);
			game.Miss();
			events += game.Do("wait 1");
		}
		Assert.Contains("chartboost: cache interstitial", events);

		// After setAdFree and a reset of the fail counter, the same eight fails give no chartboost
		// event at all.
		LevelManager.Instance.setAdFree();
		LevelManager.Instance.resetFollowFailsCounter();
		events = "";
		for (int i = 0; i < 8; i++)
		{
			game.PlayLevel(2);
			game.Miss();
			events += game.Do("wait 1");
		}
		Assert.DoesNotContain("chartboost", events);
	}
}
