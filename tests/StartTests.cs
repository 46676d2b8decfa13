/*
 * Checks launch: the intro hands over to the menu on a timer or a tap, and the first run writes
 * default save data that a restart on the same folder reads back.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void IntroGoesToTheMenuAfterItsShowTime()
	{
		using var game = new TestGame("Intro");
		// At 2.5 s the intro is still up; by 3.5 s the menu shows level 1 and 5 undo.
		game.Do("wait 2.5");
		Assert.Equal("Intro", Application.loadedLevelName);
		game.Do("wait 1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal("1", game.Shown("ActLevelText"));
		Assert.Equal("5", game.Shown("UndoQuantityText"));
	}

	[Fact]
	public void TappingTheIntroClosesItAtOnce()
	{
		using var game = new TestGame("Intro");
		game.Do("call IntroManager.closePanelTap");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void FirstLaunchWritesTheDefaultsAndTheNextReadsThemBack()
	{
		using var game = new TestGame();
		Assert.True(SaveManager.Instance.existsSaveFile());
		Assert.NotNull(SaveManager.Instance.loadLevelsStatuses());
		game.Do("call MenuManager.toggleMusicButton");
		LevelManager.Instance.addShot(1);
		// The music toggle and one shot, made before going to the background, are read back after
		// the restart.
		game.Do("background 1");

		game.Start("MainMenu");
		Assert.False(LevelManager.Instance.musicOn());
		Assert.Equal("musicOff", game.Shown("MusicImage").Trim('[', ']'));
		Assert.Equal(1, LevelManager.Instance.sumShots());
		Assert.Equal(5, LevelManager.Instance.getUndo());
	}
}
