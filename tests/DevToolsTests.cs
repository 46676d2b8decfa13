/*
 * Checks the developer scenes, the two texture flood fills and the exit call. The scene tests run
 * a TestGame. The flood-fill test works on plain 9x9 textures and needs no game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DevToolsTests
{
	[Fact]
	public void TheDevSceneOpensEveryLevelUpToItsOwn()
	{
		using var game = new TestGame();
		// DevMode014 opens Level014 with levels 1 to 13 marked passed, so the menu then offers 14.
		game.Do("load DevMode014");
		Assert.Equal("Level014", Application.loadedLevelName);
		Assert.Equal("10", game.Shown("RemainTime"));
		Assert.Equal(13, LevelManager.Instance.sumPassedLevels());
		game.Do("load MainMenu");
		Assert.Equal("14", game.Shown("ActLevelText"));

		// Loading DevMode003 afterwards keeps 13 passed levels, so a lower dev scene does not
		// unmark later levels.
		game.Do("load DevMode003");
		Assert.Equal("Level003", Application.loadedLevelName);
		Assert.Equal(13, LevelManager.Instance.sumPassedLevels());
	}

	[Fact]
	public void MoveVariantsMovesEachSightWithItsOwnEase()
	{
		using var game = new TestGame();
		string where = game.Do("load MoveVariants", "wait 3", "where Sight(Clone)");
		// A sight line reads like "Sight(Clone)...(x, y, z)". Splitting on '(' puts the
		// coordinates at index 2, and the text before the first comma is x.
		var xs = where.Split('\n').Where(l => l.StartsWith("Sight(Clone)")).Select(l => l.Split('(')[2].Split(',')[0]).ToList();
		Assert.Equal(25, xs.Count);
		// 25 distinct x values after 3 s show that no two of the 25 sights share an ease.
		Assert.Equal(25, xs.Distinct().Count());
	}

	[Fact]
	public void RotateVariantsTurnsItsShapes()
	{
		using var game = new TestGame();
		game.Do("load RotateVariants", "wait 8");
		var shapes = Engine.SceneObjects.Where(g => g.name == "Shape(Clone)").ToList();
		Assert.Equal(30, shapes.Count);
		// More than 25 of the 30 shapes must have turned past 1 degree, which leaves room for a
		// few that rest near zero.
		Assert.True(shapes.Count(s => s.transform.eulerAngles.z > 1) > 25);
		Assert.Equal(Color.cyan, shapes[3].GetComponent<Renderer>().material.color);
	}

	static Texture2D Ring()
	{
		// A 9x9 white texture with a black square outline from 2 to 6.
		var tex = new Texture2D(9, 9);
		var pixels = Enumerable.Repeat(Color.white, 81).ToArray();
		for (int i = 2; i <= 6; i++)
			foreach (var (x, y) in new[] { (i, 2), (i, 6), (2, i), (6, i) }) pixels[y * 9 + x] = Color.black;
		tex.SetPixels(pixels);
		return tex;
	}

	[Fact]
	public void BothFloodFillsFillTheInsideOfADrawnShapeOnly()
	{
		var area = Ring();
		SpriteFill.FloodFillArea(area, 4, 4, Color.red);
		var border = Ring();
		border.FloodFillBorder(4, 4, Color.red, Color.black);
		foreach (var tex in new[] { area, border })
		{
			var p = tex.GetPixels();
			// Starting at (4, 4), both fills must turn exactly the 9 interior pixels red. The
			// outline pixel (4, 2), at index 22, stays black, and the outside corner at index 0
			// stays white.
			Assert.Equal(9, p.Count(c => c == Color.red));
			Assert.Equal(Color.black, p[2 * 9 + 4]);
			Assert.Equal(Color.white, p[0]);
		}
	}

	[Fact]
	public void ExitGameQuits()
	{
		using var game = new TestGame();
		new ExitGame().exitGame();
		Assert.True(Engine.QuitRequested);
	}
}
