/*
 * Checks the services around play: achievement progress and shields, the achievements list screen,
 * leaderboard submission and access, Google Play sync, play-time tracking, the statistics screen
 * and analytics events. Tests read singletons such as AchievManager, LevelManager and
 * GooglePlayManager directly. Capture gets the service events that frame printed, by running an
 * action and then a zero wait.
 */
using System.Linq;
using System.Reflection;
using EnhancedUI.EnhancedScroller;
using GameAnalyticsSDK;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	static AchievManager Achievs => AchievManager.Instance;
	/// <summary>
	/// First throws when no achievement has the category name, so a renamed entry fails here.
	/// </summary>
	static Achievment Named(string name) => Achievs.getAchievmentsList().First(a => a.CategoryName == name);

	[Fact]
	public void AnAchievementCountsTheFloorPercentAndCompletesFreshDuringPlay()
	{
		using var game = new TestGame(online: true);
		for (int level = 1; level <= 3; level++) LevelManager.Instance.setPassedForLevel(level);
		// Three passed levels complete nothing. NOVICE counts 60 because 3 is 60 % of the 5 levels
		// that complete it, and BEGINNER counts 20.
		Assert.Equal(0, Achievs.actualizeAchievments(false));
		Assert.Equal(60, Named("NOVICE").Counter);
		Assert.Equal(20, Named("BEGINNER").Counter);

		for (int level = 4; level <= 5; level++) LevelManager.Instance.setPassedForLevel(level);
		int completed = 0;
		// Passing levels 4 and 5 completes NOVICE alone. It is fresh, reported to Google Play and
		// counted in category 8.
		string events = Capture(game, () => completed = Achievs.actualizeAchievments(false));
		Assert.Equal(1, completed);
		Assert.True(Named("NOVICE").Completed && Named("NOVICE").FreshCompleted);
		Assert.Contains("google play: achievement achievement_novice unlocked", events);
		Assert.Equal(1, Achievs.countFreshCompletedByCategory(8));

		// A restart keeps NOVICE completed but clears its fresh flag. resetGameProgress then
		// leaves no completed achievements.
		game.Start("MainMenu");
		Assert.True(Named("NOVICE").Completed);
		Assert.False(Named("NOVICE").FreshCompleted);
		Achievs.resetGameProgress();
		Assert.Equal(0, Achievs.countAllCompleted());
	}

	static string Capture(TestGame game, System.Action action)
	{
		action();
		return game.Do("wait 0");
	}

	[Fact]
	public void TheShieldLevelIsTheHighestCompletedShieldValueAtLeastOne()
	{
		using var game = new TestGame();
		// With nothing done, the shield level is 1.
		Assert.Equal(1, Achievs.getShieldLevelByCategory(1));
		for (int i = 0; i < 50; i++) LevelManager.Instance.addShot(1);
		Achievs.actualizeAchievments(false);
		var done = Achievs.getAchievmentsList().Where(a => a.CategoryID == 1 && a.Completed).ToList();
		// After 50 shots, three category 1 achievements are complete. The shield level is their
		// highest ShieldValue, here 2.
		Assert.Equal(3, done.Count);
		Assert.Equal(done.Max(a => a.ShieldValue), Achievs.getShieldLevelByCategory(1));
		Assert.Equal(2, Achievs.getShieldLevelByCategory(1));
	}

	[Fact]
	public void TheAchievementsScreenCountsSidesAndJumpsToTheShieldsCategory()
	{
		using var game = new TestGame();
		for (int i = 0; i < 10; i++) LevelManager.Instance.addShot(1);
		// Ten shots complete one achievement. Opening the list through Shield1 starts at the SLING
		// entry with its laurel shown, and category 1 then has no fresh completions.
		game.Do("load MainMenu", "click Shield1", "wait 0.1");
		Assert.Equal("Achievments", Application.loadedLevelName);
		Assert.Equal($"COMPLETED ACHIEVEMENTS: 1/{Achievs.getAchievmentsList().Count}", game.Shown("AchievCounter"));
		var scroller = TestGame.Active("AchievList").GetComponent<EnhancedScroller>();
		var first = scroller.VisibleCells[0];
		Assert.IsType<AchievRightView>(first);
		Assert.Equal("SLING", ((AchievRightView)first).categoryText.text);
		Assert.True(((AchievRightView)first).laurImage.activeSelf);
		Assert.Equal(0, Achievs.countFreshCompletedByCategory(1));

		// Scrolling to index 0 shows NOVICE in a left-hand view, so the rows alternate view types.
		game.Do("scroll AchievList 0");
		Assert.IsType<AchievLeftView>(scroller.VisibleCells[0]);
		Assert.Equal("NOVICE", ((AchievLeftView)scroller.VisibleCells[0]).categoryText.text);
	}

	[Fact]
	public void OpeningTheLeaderboardsSubmitsOnlyMissingOrBetterScores()
	{
		using var game = new TestGame(online: true);
		for (int i = 0; i < 10; i++) LevelManager.Instance.addShot(1);
		for (int level = 1; level <= 25; level++) LevelManager.Instance.setPassedForLevel(level);
		LevelManager.Instance.setActualLevelEqualsCustomLevel(21);
		LevelManager.Instance.setLevelBestTime(12.5f, true);
		var play = GooglePlayManager.Instance;
		// Seed replaces any board with that id and submits a stored score for it.
		void Seed(string id, string name, long score)
		{
			play.LeaderBoards.RemoveAll(b => b.Id == id);
			play.LeaderBoards.Add(new GPLeaderBoard(id, name));
			play.SubmitScore(id, score);
		}
		// Levels: 25 replaces the stored 10. Total shots: 10 does not replace 50. Shots for levels
		// 1 to 25: 10 replaces 12. Level 21 time: 12.5 s does not replace the stored 11000.
		Seed("leaderboard_completed_levels", "Completed levels", 10);
		Seed("leaderboard_total_shots", "Total shots", 50);
		Seed("leaderboard_shots_to_complete_levels_125", "Shots to complete levels 1-25", 12);
		Seed("leaderboard_level_21_best_times", "Level 21 best times", 11000);
		game.Do("wait 0");

		string events = game.Do("load LeaderBoard", "wait 0.1");
		Assert.Contains("score 25 to leaderboard_completed_levels", events);
		Assert.DoesNotContain("to leaderboard_total_shots", events);
		Assert.Contains("score 10 to leaderboard_shots_to_complete_levels_125", events);
		Assert.DoesNotContain("to leaderboard_level_21_best_times", events);

		string shown = game.Do("show");
		// Carriage returns are stripped so the match holds whatever line endings the dump uses.
		Assert.Contains("descText: LEVELS 1-25\nvalueText: 10", shown.Replace("\r", ""));
		Assert.Contains("show leaderboard leaderboard_completed_levels", game.Do("call NormalSlotAvailView.onSelect"));
		// Scrolling to index 16 brings level 21's time slot into view, and onPlay starts Level021.
		shown = game.Do("scroll LeaderList 16", "show");
		Assert.Contains("descText: LEVEL 21\nvalueText: 12.5s", shown.Replace("\r", ""));
		game.Do("call TimeSlotAvailView.onPlay");
		Assert.Equal("Level021", Application.loadedLevelName);
	}

	[Fact]
	public void ABoardNeedsGooglePlayAndTheNetwork()
	{
		using var game = new TestGame();
		// Offline, selecting a board shows the offline message.
		game.Do("load LeaderBoard", "wait 0.1", "call NormalSlotAvailView.onSelect");
		Assert.Equal("You are offline!", game.Shown("textMsg"));

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Once the network is reachable and Play connects, the first select still says not logged
		// in, and the next one shows the board.
		string events = game.Do("wait 2", "call NormalSlotAvailView.onSelect");
		Assert.Equal("You are not logged in to Google Play!", game.Shown("textMsg"));
		Assert.Contains("google play: connect ok", events);
		Assert.Contains("show leaderboard leaderboard_completed_levels", game.Do("call NormalSlotAvailView.onSelect"));
	}

	[Fact]
	public void GooglePlayGetsCompletedAchievementsItLacksAndScoresOnlyWhileConnected()
	{
		using var game = new TestGame();
		for (int level = 1; level <= 5; level++) LevelManager.Instance.setPassedForLevel(level);
		// No score is sent before a connection exists.
		Assert.DoesNotContain("google play: score", game.Do("wait 0"));
		Achievs.actualizeAchievments(false);
		// Play knows achievement_novice, which is completed locally, so reconnecting sends its
		// unlock along with the score 5 for completed levels.
		GooglePlayManager.Instance.Achievements.Add(new GPAchievement("achievement_novice", "Novice"));
		for (int i = 0; i < 50; i++) GooglePlayManager.Instance.LeaderBoards.Add(new GPLeaderBoard("board" + i, "Board " + i));

		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		PlayStoreManager.Instance.reconnectGooglePlay();
		string events = game.Do("wait 0");
		Assert.Contains("google play: achievement achievement_novice unlocked", events);
		Assert.Contains("score 5 to leaderboard_completed_levels", events);

		Assert.Contains("show all leaderboards", Capture(game, PlayStoreManager.Instance.showAllLeaderboards));
		Assert.Contains("show all achievements", Capture(game, PlayStoreManager.Instance.showAllAchievements));
		Assert.Contains(" Share: hello https://play.google.com/store/apps/details?id=",
			Capture(game, () => PlayStoreManager.Instance.shareIntent("hello", null)));
	}

	[Fact]
	public void PlayTimeGrowsInHalfMinutesAndIsSavedOutsideALevel()
	{
		using var game = new TestGame();
		// 60.1 s in the menu gives "0h 01m" and 60 saved.
		game.Do("wait 60.1");
		Assert.Equal("0h 01m", LevelManager.Instance.getGlobalPlayTime());
		Assert.Equal(60, SaveManager.Instance.loadGlobalPlayTime());
		game.PlayLevel(2);
		// 31 s inside a level leave the saved 60 unchanged.
		game.Do("wait 31");
		Assert.Equal(60, SaveManager.Instance.loadGlobalPlayTime());
		Assert.Equal("0h 01m", LevelManager.Instance.getGlobalPlayTime());

		// Reflection sets the private fields to 90000 s of global time and no session time. 90000
		// / 3600 = 25 hours, shown as "25h 00m".
		typeof(LevelManager).GetField("globalPlayTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(LevelManager.Instance, 90000);
		typeof(LevelManager).GetField("playTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(LevelManager.Instance, 0);
		Assert.Equal("25h 00m", LevelManager.Instance.getGlobalPlayTime());
	}

	/// <summary>
	/// For each child of StatsPanel with more than two children, reads the value text: child 1 when
	/// the name starts with SlotImage, child 2 otherwise. Any other child is reported as "header".
	/// </summary>
	static string[] StatRows(TestGame game) =>
		TestGame.Active("StatsPanel").transform.Cast<Transform>()
			.Select(slot => slot.childCount > 2 ? slot.GetChild(slot.name.StartsWith("SlotImage") ? 1 : 2).GetComponent<UnityEngine.UI.Text>().text : "header")
			.ToArray();

	[Fact]
	public void TheStatisticsScreenShowsTwelveRowsAndSharesThem()
	{
		using var game = new TestGame();
		game.Do("load Stats");
		var rows = StatRows(game);
		// Thirteen children make twelve value rows plus the header at index 9.
		Assert.Equal(13, rows.Length);
		Assert.Equal(new[] { "0", "0", "0", "0", "0 %", "0h 00m" }, rows.Take(6));
		Assert.Equal("header", rows[9]);
		// The shared text of a fresh save says no levels are completed.
		Assert.Contains("I completed no levels in #", game.Do("call StatsManager.makeScreenShot"));

		game.PlayLevel(2);
		game.Miss();
		game.Do("click RetryLevelButton");
		game.PassLevel();
		for (int i = 0; i < 5; i++) LevelManager.Instance.addShot(2);
		game.Do("load Stats");
		rows = StatRows(game);
		// After one fail, a retry, a pass of level 2 and five addShot(2) calls, the first five
		// rows read 2, 2, 9, 3 and 33.3 %.
		Assert.Equal(new[] { "2", "2", "9", "3", "33.3 %" }, rows.Take(5));
		Assert.Equal("3", rows[6]);
		string shared = game.Do("call StatsManager.makeScreenShot");
		Assert.Contains("I completed 2 levels in #", shared);
		// Sharing sets the shared-stats flag.
		Assert.True(LevelManager.Instance.getSharedStats());
		Assert.NotNull(TestGame.Active("ShareButton"));
	}

	[Fact]
	public void AnalyticsGetsTheEventsWithTheirValues()
	{
		using var game = new TestGame();
		game.PlayLevel(2);
		game.Miss();
		game.Do("click UndoButton");
		Assert.Contains("progression Start Level002 1", GameAnalytics.Events);
		Assert.Contains("progression Fail Level002", GameAnalytics.Events);
		// Using an undo after the miss is logged as a resource sink of one Undo.
		Assert.Contains("resource Sink Undo 1 UseUndo BackShot", GameAnalytics.Events);
		game.PassLevel();
		Assert.Contains("progression Complete Level002 1", GameAnalytics.Events);
	}
}
