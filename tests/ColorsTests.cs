/*
 * Drives the CustomColors2 scene through a TestGame and checks four things: which elements each
 * colour selector edits, how the selectors pulse, how presets, apply and default settle into
 * LevelManager, and which levels get recoloured. Each test sends text commands through game.Do. It
 * then reads scene objects found by name under the CustomColorsManager parent. Every test builds
 * its own TestGame in a using block, so the game is disposed when the test ends.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ColorsTests
{
	/// <summary>
	/// Picked is the colour the hex #102030 gives, each channel over 255: 0x10 = 16, 0x20 = 32 and
	/// 0x30 = 48.
	/// </summary>
	static readonly Color Picked = new Color(16 / 255f, 32 / 255f, 48 / 255f);

	/// <summary>
	/// First throws when no object has this name under a parent called CustomColorsManager. A
	/// renamed or moved element therefore fails the test here, before any assert runs.
	/// </summary>
	static GameObject Part(string name) => Engine.SceneObjects.First(g => g.name == name && g.transform.parent?.name == "CustomColorsManager");
	static Color Sprite(string name) => Part(name).GetComponent<SpriteRenderer>().color;
	static Color Graphic(string name) => Part(name).GetComponent<Graphic>().color;
	static ColorPicker Picker => Part("picker").GetComponent<ColorPicker>();

	[Fact]
	public void EachSelectorEditsItsOwnGroup()
	{
		using var game = new TestGame();
		game.Do("load CustomColors2");
		// Each row pairs a selector index with readers for every element that selector must
		// recolour. Selectors 4, 5 and 6 own two elements each, so both elements must change
		// together.
		var groups = new (int selector, Func<Color>[] parts)[]
		{
			(1, new Func<Color>[] { () => Camera.main.backgroundColor }),
			(2, new Func<Color>[] { () => Sprite("shapeElem") }),
			(3, new Func<Color>[] { () => Sprite("hitElem") }),
			(4, new Func<Color>[] { () => Sprite("horizSight"), () => Sprite("vertSight") }),
			(5, new Func<Color>[] { () => Graphic("bulletIcon"), () => Graphic("timeIcon") }),
			(6, new Func<Color>[] { () => Graphic("bulletText"), () => Graphic("timeText") }),
			(7, new Func<Color>[] { () => Graphic("levelApla") }),
			(8, new Func<Color>[] { () => Graphic("levelText") }),
		};
		foreach (var (selector, parts) in groups)
		{
			game.Do($"call CustomColorsManager.setSelector {selector}");
			// Before anything is assigned, the picker must show the current colour of the group's
			// first element, which proves setSelector loaded that group's colour into the picker.
			Assert.Equal(parts[0](), Picker.GetColor());
			// The short wait lets frames run after the assignment, so the elements are read only
			// after those frames.
			game.Do("call ColorPicker.AssignColor #102030", "wait 0.1");
			// Assert.All checks every reader in the group, so a selector that recolours only one
			// of its two elements fails.
			Assert.All(parts, part => Assert.Equal(Picked, part()));
		}
		// After all eight groups, the background still holds Picked, so the later selectors did
		// not overwrite group 1.
		Assert.Equal(Picked, Camera.main.backgroundColor);
	}

	[Fact]
	public void TheChosenSelectorPulsesAndThePreviousOneReturnsToItsLook()
	{
		using var game = new TestGame();
		game.Do("load CustomColors2", "wait 0.35");
		var first = Part("selectors1");
		// After 0.35 s, the selector chosen on load is mid-pulse: alpha between 0.6 and 0.9 and x
		// scale between 0.85 and 0.95.
		Assert.InRange(first.GetComponent<Image>().color.a, 0.6f, 0.9f);
		Assert.InRange(first.transform.localScale.x, 0.85f, 0.95f);
		game.Do("call CustomColorsManager.setSelector 2", "wait 0.35");
		// Choosing selector 2 brings selector 1 back to full alpha and unit scale, while selector
		// 2 takes up the pulse.
		Assert.Equal(1f, first.GetComponent<Image>().color.a);
		Assert.Equal(1f, first.transform.localScale.x);
		Assert.InRange(Part("selectors2").GetComponent<Image>().color.a, 0.6f, 0.9f);
	}

	[Fact]
	public void APresetRecoloursEverythingAndLeavingAsksToSave()
	{
		using var game = new TestGame();
		game.Do("load CustomColors2", "call CustomColorsManager.setPredefinedColors 2");
		// Preset 2 sets the background to RGB 98, 201, 255. The Shapes colour must also move away
		// from its default.
		Assert.Equal((Color)new Color32(98, 201, 255, 255), Camera.main.backgroundColor);
		Assert.NotEqual(CustomColorsManager.defaultColors.Shapes, Sprite("shapeElem"));

		// With unsaved changes, leaving keeps the scene and shows ConfirmPanel. SaveAndQuitButton
		// then stores the colours and goes to MainMenu.
		game.Do("call CustomColorsManager.backToMenu");
		Assert.Equal("CustomColors2", Application.loadedLevelName);
		Assert.NotNull(TestGame.Active("ConfirmPanel"));
		game.Do("click SaveAndQuitButton");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.False(LevelManager.Instance.isDefaultColors());

		// Loading again and leaving at once goes straight to the menu with no confirmation,
		// because nothing changed since the save.
		game.Do("load CustomColors2", "call CustomColorsManager.backToMenu");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void AppliedColoursAreKeptAndUsedInColourableLevelsAndDefaultsComeBack()
	{
		using var game = new TestGame();
		game.Do("load CustomColors2", "call CustomColorsManager.setSelector 1", "call ColorPicker.AssignColor #102030", "wait 0.1",
			"call CustomColorsManager.applyCustomColors");
		Assert.Equal("CUSTOM COLORS APPLIED", game.Shown("textMsg"));
		// Only the background (selector 1) was changed, so the stored Shapes colour still equals
		// the default after applying.
		Assert.Equal(CustomColorsManager.defaultColors.Shapes, LevelManager.Instance.getCustomColors().Shapes);

		// Starting at CustomColors2 shows the saved background. Level 2 uses it, while level 25
		// does not.
		game.Start("CustomColors2");
		Assert.Equal(Picked, Camera.main.backgroundColor);
		game.PlayLevel(2);
		Assert.Equal(Picked, Camera.main.backgroundColor);
		game.PlayLevel(25);
		Assert.NotEqual(Picked, Camera.main.backgroundColor);

		// setDefaultColors resets the scene at once. After a restart, the save reports default
		// colours and holds no custom set at all.
		game.Do("load CustomColors2", "call CustomColorsManager.setDefaultColors");
		Assert.Equal("DEFAULT COLORS APPLIED", game.Shown("textMsg"));
		Assert.Equal(CustomColorsManager.defaultColors.Background, Camera.main.backgroundColor);
		game.Start("MainMenu");
		Assert.True(LevelManager.Instance.isDefaultColors());
		Assert.Null(LevelManager.Instance.getCustomColors());
	}

	[Fact]
	public void FixedImageLevelsAndHiddenOnesAreNotRecoloured()
	{
		// Select maps each level number through isColorizeForLevel. Of these five, only 51 and 199
		// are recoloured.
		Assert.Equal(new[] { true, false, false, false, true }, new[] { 51, 50, 17, 201, 199 }.Select(CustomColorsManager.isColorizeForLevel));
	}
}
