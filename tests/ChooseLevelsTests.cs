/*
 * Drives the level-choice screen through TestGame commands and checks several things: which cell
 * view each pair of levels gets, where a typed number or code scrolls the list, how a secret code
 * discovers and plays a hidden level, how unlocking everything depends on payment, and how the
 * on-demand list fills and clears its cells. State set on LevelManager before a "load" shapes the
 * screen that load builds. The checks then read LevelManager, SaveManager and AchievManager, the
 * shown texts and the active objects back.
 */
using System.Linq;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using Xunit;

public class ChooseLevelsTests
{
	/// <summary>
	/// Looked up again on every use, so it follows each reload instead of keeping a scroller from
	/// an earlier load.
	/// </summary>
	static EnhancedScroller Scroller => TestGame.Active("LevelList").GetComponent<EnhancedScroller>();

	/// <summary>
	/// Jumps first so the wanted cell is among VisibleCells; First throws if it still is not there,
	/// which fails the test.
	/// </summary>
	static EnhancedScrollerCellView Cell(int dataIndex)
	{
		Scroller.JumpToDataIndex(dataIndex);
		return Scroller.VisibleCells.First(c => c.dataIndex == dataIndex);
	}

	/// <summary>Gives hidden level 201 a secret of the test's own, and returns the code that finds it.</summary>
	static string OwnCodeForFirstHiddenLevel()
	{
		LevelManager.Instance.setActualLevelEqualsCustomLevel(201);
		LevelManager.Instance.getActLevelPack(false).Secret = 10;
		// The test expects the code (Secret + 5) * 19, so Secret 10 gives "285".
		return ((10 + 5) * 19).ToString();
	}

	[Fact]
	public void EachPairGetsTheCellOfItsAvailability()
	{
		using var game = new TestGame();
		game.Do("load ChooseLevels");
		Assert.Equal("1", game.Shown("CurrLevelText"));
		Assert.IsType<OpenUpSuspDownView>(Cell(0));
		Assert.IsType<SuspBothLevelsView>(Cell(1));
		Assert.IsType<HiddenBothLevelsView>(Cell(105));
		Assert.Equal(106, Scroller.Delegate.GetNumberOfCells(Scroller));

		// With levels 1 and 2 passed, pair 0 is fully open and pair 1 has its upper level open.
		// Discovering 202 opens only the lower half of cell 100, which pairs hidden levels 201 and
		// 202.
		for (int level = 1; level <= 2; level++) LevelManager.Instance.setPassedForLevel(level);
		LevelManager.Instance.discoverHiddenLevel(202);
		game.Do("load ChooseLevels");
		Assert.IsType<OpenBothLevelsView>(Cell(0));
		Assert.IsType<OpenUpSuspDownView>(Cell(1));
		Assert.IsType<HiddenOpenDownView>(Cell(100));
		// Discovering 201 completes cell 100, and 203 opens the upper half of cell 101, the next
		// hidden pair.
		LevelManager.Instance.discoverHiddenLevel(201);
		LevelManager.Instance.discoverHiddenLevel(203);
		game.Do("load ChooseLevels");
		Assert.IsType<HiddenOpenBothView>(Cell(100));
		Assert.IsType<HiddenOpenUpView>(Cell(101));
	}

	[Fact]
	public void ALevelNumberScrollsToThePairBeforeIt()
	{
		using var game = new TestGame();
		game.Do("load ChooseLevels");
		// Each tuple is a typed level and the expected first visible cell. Level 12 is in pair 5
		// (levels 11 and 12) and the list shows the pair before it, 4. Levels 1 and 2 stop at pair
		// 0, and 200, in pair 99, shows 98.
		foreach (var (level, view) in new[] { (12, 4), (11, 4), (2, 0), (1, 0), (200, 98) })
		{
			game.Do("call ChooseLevelScrollerController.showInputPanel", $"type LevelInputField {level}");
			Assert.Equal(view, Scroller.VisibleCells[0].dataIndex);
			Assert.Null(TestGame.Active("InputPanel"));
		}
	}

	[Fact]
	public void ANewCodeDiscoversItsHiddenLevelWhichThenPlays()
	{
		using var game = new TestGame();
		string code = OwnCodeForFirstHiddenLevel();
		game.Do("load ChooseLevels", "call ChooseLevelScrollerController.showInputPanel", "type LevelInputField " + code);
		// A code for an undiscovered level opens DiscoverHiddenPanel and at once makes hidden
		// level 1, which is level 201, available, so cell 100 shows its upper half open.
		Assert.NotNull(TestGame.Active("DiscoverHiddenPanel"));
		Assert.True(LevelManager.Instance.isHiddenAvailable(1));
		Assert.IsType<HiddenOpenUpView>(Scroller.VisibleCells.First(c => c.dataIndex == 100));
		// After 2.1 seconds the panel is gone, and discovery alone has counted no category-4
		// achievement; playing the level below counts it.
		game.Do("wait 2.1");
		Assert.Null(TestGame.Active("DiscoverHiddenPanel"));
		Assert.Equal(0, AchievManager.Instance.getAchievmentsList().Count(a => a.CategoryID == 4 && a.Counter > 0));

		game.Do("call HiddenOpenUpView.onPlayUp");
		Assert.Equal("Hidden01", Application.loadedLevelName);
		Assert.True(AchievManager.Instance.getAchievmentsList().Any(a => a.CategoryID == 4 && a.Counter > 0));
		Assert.Equal("A", game.Shown("LevelText"));
		Assert.Null(TestGame.Active("SkipLevelButton"));
		Assert.Equal(1, LevelManager.Instance.getAttemptsCounterForLevel(201));
		// Waits past the tip and dismisses it before passing. A hidden level offers no next-level
		// button, and its status is at zero-based index 200, which is level 201.
		game.Do("wait 4.1", "click TipPanel");
		game.PassLevel();
		Assert.Null(TestGame.Active("NextLevelButton"));
		Assert.True(SaveManager.Instance.loadLevelsStatuses()[200].IsPassed);

		// Starting again from MainMenu checks that the discovery outlasts a restart.
		game.Start("MainMenu");
		Assert.True(LevelManager.Instance.isHiddenAvailable(1));
	}

	[Fact]
	public void AFoundCodeOnlyScrollsAndAWrongOneKeepsThePanelOpen()
	{
		using var game = new TestGame();
		string code = OwnCodeForFirstHiddenLevel();
		LevelManager.Instance.discoverHiddenLevel(201);
		// A code for a level already discovered shows no discovery panel and only scrolls, to cell
		// 99, the pair before cell 100.
		game.Do("load ChooseLevels", "call ChooseLevelScrollerController.showInputPanel", "type LevelInputField " + code);
		Assert.Null(TestGame.Active("DiscoverHiddenPanel"));
		Assert.Null(TestGame.Active("InputPanel"));
		Assert.Equal(99, Scroller.VisibleCells[0].dataIndex);

		foreach (var wrong in new[] { "12345", "abc" })
		{
			// A number beyond the levels and non-numeric text both keep the panel open with the
			// error message. Back neither closes it nor leaves the scene; only a click outside
			// closes it.
			game.Do("wait 0.2", "call ChooseLevelScrollerController.showInputPanel", "type LevelInputField " + wrong);
			Assert.NotNull(TestGame.Active("InputPanel"));
			Assert.Equal("WRONG LEVEL NUMBER OR CODE", game.Shown("MessageText"));
			game.Do("back");
			Assert.NotNull(TestGame.Active("InputPanel"));
			Assert.Equal("ChooseLevels", Application.loadedLevelName);
			game.Do("call ChooseLevelScrollerController.clickOutsideInputPanel");
			Assert.Null(TestGame.Active("InputPanel"));
		}

		// Submitting empty text closes the panel without the error.
		game.Do("call ChooseLevelScrollerController.showInputPanel", "type LevelInputField");
		Assert.Null(TestGame.Active("InputPanel"));
	}

	[Fact]
	public void UnlockAllOpensEveryLevelOnlyWhenPaid()
	{
		using var game = new TestGame();
		game.Do("load ChooseLevels");
		// Without payment the purchase is only logged as unpaid, and level 2 stays locked.
		string events = game.Do("call ChooseLevelScrollerController.buyUnlockAllLevels");
		Assert.Contains("billing: purchase unlock_all unpaid", events);
		Assert.False(LevelManager.Instance.isLevelAvailable(2));

		// After the test payment, the same call unlocks all levels, makes 200 the current level,
		// disables the unlock button and shows cell 5 fully open.
		AndroidInAppPurchaseManager.Instance.PayForTest("unlock_all");
		game.Do("call ChooseLevelScrollerController.buyUnlockAllLevels");
		Assert.True(LevelManager.Instance.isAllLevelsUnlocked());
		Assert.Equal("200", game.Shown("CurrLevelText"));
		Assert.False(TestGame.Active("UnlockAllLevelsButton").GetComponent<UnityEngine.UI.Button>().interactable);
		Assert.IsType<OpenBothLevelsView>(Cell(5));
	}

	[Fact]
	public void ACellPlaysItsLevel()
	{
		using var game = new TestGame();
		for (int level = 1; level <= 3; level++) LevelManager.Instance.setPassedForLevel(level);
		// With levels 1 to 3 passed, onPlayDown loads Level002, the lower level of pair 0.
		// runCurrentMaxLevel loads level 4, the first level not passed.
		game.Do("load ChooseLevels", "call OpenBothLevelsView.onPlayDown");
		Assert.Equal("Level002", Application.loadedLevelName);
		game.Do("load ChooseLevels", "call ChooseLevelScrollerController.runCurrentMaxLevel");
		Assert.Equal("Level004", Application.loadedLevelName);
	}

	[Fact]
	public void TheOnDemandListFillsCellsInViewAndClearsThemWhenTheyLeave()
	{
		using var game = new TestGame();
		game.Do("load ChooseLevelsOnDemand");
		var first = (LevelsOnDemandView)Scroller.VisibleCells[0];
		// On load the first cell shows level 1's number and picture, with the suspended image for
		// locked level 2 below it.
		Assert.Equal("1", first.levelNumTextUp.text);
		Assert.Equal("LevelPics/Level1", first.imageUp.sprite.name);
		Assert.Equal("suspLevelImage", first.imageDown.sprite.name);

		// After the scroll, level 1's cell has left the view and the cell of level 101 is in it.
		game.Do("scroll LevelList 50");
		Assert.DoesNotContain(Scroller.VisibleCells, c => ((LevelsOnDemandView)c).levelNumTextUp.text == "1");
		Assert.Contains(Scroller.VisibleCells, c => ((LevelsOnDemandView)c).levelNumTextUp.text == "101");

		// dragging is static, so it holds for every LevelsOnDemandView, and it would stay set for
		// later tests in the same process if it were not reset right after.
		LevelsOnDemandView.dragging = true;
		game.Do("scroll LevelList 0");
		LevelsOnDemandView.dragging = false;
		// Cleared when it left the view, and not loaded again while dragging.
		var again = (LevelsOnDemandView)Scroller.VisibleCells[0];
		Assert.Equal("1", again.levelNumTextUp.text);
		Assert.Null(again.imageUp.sprite);
	}
}
