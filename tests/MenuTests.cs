/*
 * Checks the main menu: the current level and its markers, progress and shields, fresh achievement
 * counts, settings toggles, window stacking and the back key, scene navigation, the get-undo
 * window, short messages, hold-to-reset, and the version check against a local HTTP server. Each
 * test builds a TestGame in a using block and drives it with text commands. The version test also
 * runs a one-request server task beside the game.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// On MusicController, the first AudioSource is the music and the fifth (index 4) plays clicks.
	/// </summary>
	static AudioSource Music => Engine.Components(MusicController.Instance.gameObject).OfType<AudioSource>().First();
	static AudioSource Clicks => Engine.Components(MusicController.Instance.gameObject).OfType<AudioSource>().ElementAt(4);

	[Fact]
	public void TheMenuShowsTheLevelItsMarkersProgressShieldsAndFreshCounts()
	{
		using var game = new TestGame();
		// With levels 1 to 13 passed, 14 is current. Level 14 carries the time marker, no rank
		// marker, and a skip button.
		for (int level = 1; level <= 13; level++) LevelManager.Instance.setPassedForLevel(level);
		for (int shot = 0; shot < 10; shot++) LevelManager.Instance.addShot(1);
		AchievManager.Instance.actualizeAchievments(false);
		for (int i = 0; i < 3; i++) LevelManager.Instance.actualizeAttemptsCounter();
		game.Do("load MainMenu");
		Assert.Equal("14", game.Shown("ActLevelText"));
		Assert.NotNull(TestGame.Active("TimeImage"));
		Assert.Null(TestGame.Active("RankImage"));
		Assert.NotNull(TestGame.Active("SkipLevelButton"));
		Assert.Equal("bar 13", game.Shown("LevelProgressBar"));
		int fresh = AchievManager.Instance.countFreshCompletedByCategory(1);
		Assert.True(fresh > 0);
		Assert.Equal(fresh.ToString(), game.Shown("FreshCounter1"));
		Assert.Null(TestGame.Active("FreshPanel2"));
		// Each of the seven categories shows its shield as "bar " followed by
		// getShieldLevelByCategory for that category.
		foreach (int category in Enumerable.Range(1, 7))
			Assert.Equal("bar " + AchievManager.Instance.getShieldLevelByCategory(category), game.Shown("Shield" + category));
		Assert.NotNull(TestGame.Active("socialSharePanel"));

		game.Do("call MenuManager.runSelectedLevel");
		Assert.Equal("Level014", Application.loadedLevelName);
		LevelManager.Instance.setPassedForLevel(14);
		// With levels up to 20 passed, 21 is current. It is a rank level and offers no skip.
		for (int level = 15; level <= 20; level++) LevelManager.Instance.setPassedForLevel(level);
		game.Do("load MainMenu");
		Assert.Equal("21", game.Shown("ActLevelText"));
		Assert.NotNull(TestGame.Active("RankImage"));
		Assert.Null(TestGame.Active("SkipLevelButton"));
	}

	[Fact]
	public void SettingsToggleTheirStateSpriteAndSoundAndAreSaved()
	{
		using var game = new TestGame();
		Assert.True(Music.isPlaying);
		game.Do("call MenuManager.toggleSettingsButtonsView");
		Assert.NotNull(TestGame.Active("ButtonHolder"));
		// The settings button toggles ButtonHolder. Its own sprite reads settingsOn while the
		// holder is open.
		Assert.Equal("[settingsOn]", game.Shown("SettingsPanel"));
		game.Do("call MenuManager.toggleSettingsButtonsView");
		Assert.Null(TestGame.Active("ButtonHolder"));

		game.Do("call MenuManager.toggleMusicButton", "call MenuManager.toggleEffectsButton", "call MenuManager.toggleVibraButton");
		Assert.False(Music.isPlaying);
		Assert.Equal("[musicOff]", game.Shown("MusicImage"));
		Assert.Equal("[effectsOff]", game.Shown("SoundImage"));
		Assert.Equal("[vibraOff]", game.Shown("VibraImage"));
		// Clicks is stopped first, so a false isPlaying after opening options proves that
		// effects-off silences the click.
		Clicks.Stop();
		game.Do("call MenuManager.openOptionsWindow");
		Assert.False(Clicks.isPlaying);

		// After a restart, all three settings stay off and the music is silent, so the toggles
		// were saved.
		game.Start("MainMenu");
		Assert.False(LevelManager.Instance.musicOn() || LevelManager.Instance.soundEffectsOn() || LevelManager.Instance.vibraOn());
		Assert.False(Music.isPlaying);
		// Turning music back on plays at once and survives the next restart.
		game.Do("call MenuManager.toggleMusicButton");
		Assert.True(Music.isPlaying);
		game.Start("MainMenu");
		Assert.True(LevelManager.Instance.musicOn());
	}

	[Fact]
	public void WindowsOpenOneAtATimeAndTheBackKeyClosesThem()
	{
		using var game = new TestGame();
		game.Do("call MenuManager.openOptionsWindow");
		Assert.NotNull(TestGame.Active("OptionsWindow"));
		// Opening About closes Options, so only one window is open at a time.
		game.Do("call MenuManager.openAboutWindow");
		Assert.Null(TestGame.Active("OptionsWindow"));
		string about = game.Do("show");
		Assert.Contains("headerText: CREW", about);
		Assert.Contains("leftText: PETER NOVAK", about);
		game.Do("back");
		Assert.Null(TestGame.Active("AboutWindow"));
		game.Do("call MenuManager.openRateWindow", "back");
		Assert.Null(TestGame.Active("RateWindow"));

		// With no window open, back opens ExitConfirmWindow, and a second back closes it without
		// leaving the menu.
		game.Do("back");
		Assert.NotNull(TestGame.Active("ExitConfirmWindow"));
		game.Do("back");
		Assert.Null(TestGame.Active("ExitConfirmWindow"));
		Assert.Equal("MainMenu", Application.loadedLevelName);

		game.Do("call MenuManager.openChooseLevelWindow");
		Assert.Equal("ChooseLevels", Application.loadedLevelName);
		// In ChooseLevels, back returns to MainMenu. Back then exitGame requests quit.
		game.Do("back");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		game.Do("back", "call UIManager.exitGame");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void TheMenuOpensEachScreenByName()
	{
		using var game = new TestGame();
		LevelManager.Instance.showedHelpWindow = true;
		// Each pair is a MenuManager call and the scene it must load. The menu is reloaded before
		// each call.
		foreach (var (call, scene) in new[] { ("openChooseLevelWindow", "ChooseLevels"), ("openHowToPlayScene", "HowToPlayNew"),
			("openChooseColorsWindow", "CustomColors2"), ("openStatsWindow", "Stats"), ("openLeaderBoardWindow", "LeaderBoard") })
		{
			game.Do("load MainMenu", "call MenuManager." + call);
			Assert.Equal(scene, Application.loadedLevelName);
		}
		// Clicking a shield opens Achievments and records that shield's id in actShieldID.
		game.Do("load MainMenu", "click Shield2");
		Assert.Equal("Achievments", Application.loadedLevelName);
		Assert.Equal(2, MenuManager.Instance.actShieldID);
	}

	[Fact]
	public void TheGetUndoWindowShowsPricesAndHidesRemoveAdsForAnAdFreePlayer()
	{
		using var game = new TestGame();
		game.Do("click GetUndo");
		// Price10 shows "---" in this test setup, and RemoveAds is offered.
		Assert.Equal("---", game.Shown("Price10"));
		Assert.NotNull(TestGame.Active("RemoveAds"));
		game.Do("back");
		Assert.Null(TestGame.Active("GetUndoWindow"));

		// For an ad-free player, the same window opened through UndoPanel hides RemoveAds.
		LevelManager.Instance.setAdFree();
		game.Do("click UndoPanel");
		Assert.NotNull(TestGame.Active("GetUndoWindow"));
		Assert.Null(TestGame.Active("RemoveAds"));
	}

	[Fact]
	public void AFastMessageShowsForAMomentAndHides()
	{
		using var game = new TestGame();
		UIManager.Instance.showOfflineAlert();
		Assert.Equal("You are offline!", game.Shown("textMsg"));
		// The offline message is gone within 1.6 s.
		game.Do("wait 1.6");
		Assert.Null(game.Shown("textMsg"));
	}

	[Fact]
	public void HoldingResetForThreeSecondsResetsProgress()
	{
		using var game = new TestGame();
		for (int level = 1; level <= 4; level++) LevelManager.Instance.setPassedForLevel(level);
		// Passing levels 1 to 4 and skipping 5 makes 6 current.
		LevelManager.Instance.skipLevel(5);
		game.Do("load MainMenu", "call MenuManager.openOptionsWindow");
		Assert.Null(game.Shown("ResetConfirmInfo"));
		// Holding reset for 1 s changes nothing.
		game.Do("press ResetButton 1");
		Assert.Equal("6", game.Shown("ActLevelText"));

		// Holding it for 3.5 s resets progress to level 1 with no passed levels. Level 6, reached
		// through the skip, stays available, and 7 does not.
		game.Do("press ResetButton 3.5");
		Assert.Equal("1", game.Shown("ActLevelText"));
		Assert.Equal("PROGRESS RESET!", game.Shown("ResetConfirmInfo"));
		Assert.Equal(0, LevelManager.Instance.sumPassedLevels());
		Assert.True(LevelManager.Instance.isLevelAvailable(6));
		Assert.False(LevelManager.Instance.isLevelAvailable(7));
	}

	[Fact]
	public void ANewerVersionOnTheServerShowsTheNotice()
	{
		// Port 0 lets the OS pick a free port. That port is read back from LocalEndpoint and
		// passed as proxyPort, so the game's request reaches this listener.
		var server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		// The task reads until the blank line that ends the headers. It answers with the 3-byte
		// body "9.9", matching Content-Length, then returns the request text.
		var answer = Task.Run(() =>
		{
			using var client = server.AcceptTcpClient();
			var stream = client.GetStream();
			var buffer = new byte[4096];
			string request = "";
			while (!request.Contains("\r\n\r\n")) request += Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer));
			stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 3\r\nConnection: close\r\n\r\n9.9"));
			// Shutting down only the send side ends the response. Draining until Read returns 0
			// then waits for the game to close its end before the client is disposed.
			client.Client.Shutdown(SocketShutdown.Send);
			while (stream.Read(buffer) > 0) { }
			return request;
		});
		using var game = new TestGame(online: true, proxyPort: ((IPEndPoint)server.LocalEndpoint).Port);
		// Each frame waits up to its own time for the answer: up to 4 s here.
		for (int i = 0; i < 40 && game.Shown("textMsg") == null; i++) game.Do("wait 0.1");
		// Up to 5 s are allowed for the request. With the answer 9.9 and "Ver. 1.4" shown, the
		// notice appears.
		Assert.True(answer.Wait(5000), "no request");
		Assert.Equal("New version is available!", game.Shown("textMsg"));
		// The request must use an absolute URI, as requests through a proxy do.
		Assert.StartsWith("GET http://games.example/games/", answer.Result);
		Assert.Equal("Ver. 1.4", game.Shown("versionField"));
		// Stopping the listener frees the port.
		server.Stop();
	}
}
