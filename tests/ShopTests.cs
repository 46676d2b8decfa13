/*
 * Exercises purchases, ads and level skips through TestGame, which runs the game on a fresh save
 * folder and returns what each command printed. A purchase is staged on the Android purchase
 * manager with PayForTest or OwnForTest before the UI or menu call that buys or restores it. The
 * test then reads the level manager, the shown texts and the analytics events. A fresh game starts
 * with 5 undo, and each reward is checked against that base.
 */
using System.Linq;
using System.Reflection;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ShopTests
{
	static AndroidInAppPurchaseManager Store => AndroidInAppPurchaseManager.Instance;

	[Fact]
	public void AnUnpaidPurchaseChangesNothing()
	{
		using var game = new TestGame();
		// Without PayForTest, billing reports the purchase unpaid, so undo keeps its starting 5
		// and no after-buy callback is left pending.
		string events = game.Do("call UIManager.buyUndoPack 10");
		Assert.Contains("billing: purchase undopack_10 unpaid", events);
		Assert.Equal(5, LevelManager.Instance.getUndo());
		Assert.Null(IAPManager.Instance.afterBuyFunc);

		game.Do("call UIManager.buyRemoveAds");
		Assert.False(LevelManager.Instance.isAdFree());
		Assert.Null(IAPManager.Instance.afterBuyFunc);
	}

	[Fact]
	public void APaidUndoPackIsConsumedAndAddsItsUndo()
	{
		using var game = new TestGame();
		// Paying first lets the 25 pack go through: it is consumed, so the inventory ends empty,
		// and undo goes from 5 to 30.
		Store.PayForTest("undopack_25");
		string events = game.Do("call UIManager.buyUndoPack 25");
		Assert.Contains("billing: consume undopack_25", events);
		Assert.Equal(30, LevelManager.Instance.getUndo());
		Assert.Equal("YOU GET\\n +25 UNDO", game.Shown("textMsg"));
		Assert.Equal("30", game.Shown("UndoQuantityText"));
		Assert.Empty(Store.Inventory.Purchases);
		Assert.Contains("resource Source Undo 25 Purchase Pack25", GameAnalytics.Events);

		Store.PayForTest("undopack_5");
		// A paid undopack_5 bought as buyUndoPack 5 leaves the count at 30.
		game.Do("call UIManager.buyUndoPack 5");
		Assert.Equal(30, LevelManager.Instance.getUndo());
	}

	[Fact]
	public void PaidRemoveAdsMakesThePlayerAdFreeAndHidesTheOffer()
	{
		using var game = new TestGame();
		game.Do("click GetUndo");
		Store.PayForTest("no_ads");
		string events = game.Do("call UIManager.buyRemoveAds");
		Assert.True(LevelManager.Instance.isAdFree());
		Assert.Contains("admob: destroy banner", events);
		Assert.Null(TestGame.Active("RemoveAds"));

		// A second no_ads purchase is refused as already owned, and the ad-free flag survives a
		// restart on the same save folder.
		string again = game.Do("call UIManager.buyRemoveAds");
		Assert.Contains("already owned", again);
		Assert.Equal("Already unlocked!\\nUse Restore Purchases.", game.Shown("textMsg"));
		game.Start("MainMenu");
		Assert.True(LevelManager.Instance.isAdFree());
	}

	[Fact]
	public void APaidSkipOpensTheNextLevelFromTheMenuAndFromALevel()
	{
		using var game = new TestGame();
		LevelManager.Instance.setPassedForLevel(1);
		Store.PayForTest("skip_2");
		// With level 1 passed, skipping level 2 from the menu moves the actual level to 3.
		game.Do("load MainMenu", "call MenuManager.buySkipActualLevel");
		Assert.Equal("3", game.Shown("ActLevelText"));
		Assert.True(LevelManager.Instance.isLevelSkipped(2));

		game.Do("call MenuManager.runSelectedLevel");
		// Three misses leave the fail window up; its SkipLevelButton then spends skip_3 and loads
		// Level004.
		for (int i = 0; i < 3; i++) game.Miss();
		Store.PayForTest("skip_3");
		game.Do("click SkipLevelButton");
		Assert.Equal("Level004", Application.loadedLevelName);
		Assert.True(LevelManager.Instance.isLevelAvailable(4));
	}

	[Fact]
	public void RestoreNeedsTheStoreAndThenBringsBackWhatIsOwned()
	{
		using var game = new TestGame();
		// The private _isInited flag is cleared by reflection, so restore acts as if the store
		// were not ready; it is then set back.
		var inited = typeof(IAPManager).GetField("_isInited", BindingFlags.Instance | BindingFlags.NonPublic);
		inited.SetValue(IAPManager.Instance, false);
		game.Do("call MenuManager.restorePurchases");
		Assert.Equal("You are not logged in to Google Play!", game.Shown("textMsg"));
		inited.SetValue(IAPManager.Instance, true);

		game.Do("call MenuManager.restorePurchases");
		Assert.Equal("1", game.Shown("ActLevelText"));
		Assert.False(LevelManager.Instance.isAdFree());

		// Owned skip_5 opens level 6 but not 7, and undopack_10 is consumed, so undo goes 5 + 10 =
		// 15.
		Store.OwnForTest("no_ads");
		Store.OwnForTest("skip_5");
		Store.OwnForTest("undopack_10");
		string events = game.Do("call MenuManager.restorePurchases");
		Assert.True(LevelManager.Instance.isAdFree());
		Assert.True(LevelManager.Instance.isLevelAvailable(6));
		Assert.False(LevelManager.Instance.isLevelAvailable(7));
		Assert.Equal("6", game.Shown("ActLevelText"));
		Assert.Contains("billing: consume undopack_10", events);
		Assert.Equal(15, LevelManager.Instance.getUndo());
		Assert.Equal("15", game.Shown("UndoQuantityText"));
		Assert.Contains("resource Source Undo 10 Purchase Pack10", GameAnalytics.Events);

		Store.OwnForTest("unlock_all");
		// Undo stays 15 because undopack_10 was consumed by the previous restore.
		game.Do("call MenuManager.restorePurchases");
		Assert.True(LevelManager.Instance.isAllLevelsUnlocked());
		Assert.Equal(15, LevelManager.Instance.getUndo());
	}

	[Fact]
	public void RewardedVideoNeedsTheNetworkAndAReadyVideo()
	{
		using var offline = new TestGame();
		offline.Do("call MenuManager.showRewardedVideoAd");
		Assert.Equal("I can't show video. You are offline!", offline.Shown("textMsg"));
		// Disposing here resets the engine before the online game starts in the same method.
		offline.Dispose();

		using var game = new TestGame(online: true);
		// One second in, no video is ready; two seconds later a skipped video gives no undo and no
		// message.
		game.Do("wait 1");
		game.Do("call MenuManager.showRewardedVideoAd");
		Assert.Equal("I have no video now. Try later!", game.Shown("textMsg"));

		game.Do("wait 2");
		Advertisement.VideoResultForTest = ShowResult.Skipped;
		game.Do("call MenuManager.showRewardedVideoAd");
		Assert.Equal(5, LevelManager.Instance.getUndo());
		Assert.Null(game.Shown("textMsg"));

		Advertisement.VideoResultForTest = ShowResult.Failed;
		game.Do("call MenuManager.showRewardedVideoAd");
		Assert.Equal("I have no video now. Try later!", game.Shown("textMsg"));

		game.Do("wait 2");
		Advertisement.VideoResultForTest = ShowResult.Finished;
		var music = Engine.Components(MusicController.Instance.gameObject).OfType<AudioSource>().First();
		// A finished video adds 2 undo (5 to 7), counts one watched ad and leaves the music
		// playing.
		game.Do("call MenuManager.showRewardedVideoAd");
		Assert.Equal(7, LevelManager.Instance.getUndo());
		Assert.Equal(1, LevelManager.Instance.getWatchedAds());
		Assert.Equal("YOU GET\\n +2 UNDO", game.Shown("textMsg"));
		Assert.Contains("resource Source Undo 2 Reward VideoAd", GameAnalytics.Events);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void TheBannerIsMadeAgainEveryHalfMinuteOutsideALevelButNeverForAnAdFreePlayer()
	{
		using var game = new TestGame(online: true);
		// Just over 30 s on the menu logs one create and one destroy; inside level 2, and for an
		// ad-free player, 31 s more logs no AdMob event.
		string events = game.Do("wait 30.1");
		Assert.Contains("admob: create banner", events);
		Assert.Contains("admob: destroy banner", events);
		game.PlayLevel(2);
		Assert.DoesNotContain("admob", game.Do("wait 31"));

		LevelManager.Instance.setAdFree();
		game.Start("MainMenu");
		Assert.DoesNotContain("admob", game.Do("wait 31"));
	}

	[Fact]
	public void AdColonyZonesAreFoundByKeyInAnyCase()
	{
		using var game = new TestGame();
		var ads = AdManager.Instance;
		Assert.Equal("YOUR_ADCOLONY_REWARDED_ZONE_ID", ads.GetZoneIdByKey("REWARDED"));
		Assert.Equal(ADCVideoZoneType.V4VC, ads.GetVideoZoneObjectByKey("Rewarded").zoneType);
		// Adding a zone under an existing key in another case keeps the first zone id; an unknown
		// key gives an empty string or null.
		ads.AddZoneToManager("Rewarded", "OTHER", ADCVideoZoneType.Interstitial);
		Assert.Equal("YOUR_ADCOLONY_REWARDED_ZONE_ID", ads.GetZoneIdByKey("rewarded"));
		Assert.Equal(string.Empty, ads.GetZoneIdByKey("missing"));
		Assert.Null(ads.GetVideoZoneObjectByKey("missing"));
	}

	[Fact]
	public void TheFollowFailLimitGrowsWithTheLevel()
	{
		using var game = new TestGame();
		var levels = LevelManager.Instance;
		// Counts fails from a reset counter until showAdAfterFollowFails turns true.
		int FailsNeeded()
		{
			levels.resetFollowFailsCounter();
			int fails = 0;
			while (!levels.showAdAfterFollowFails()) { levels.addFollowFails(); fails++; }
			return fails;
		}
		// Each level's lower levels are passed first, and 300 draws must span exactly the given
		// bounds, e.g. 5 to 7 at level 1; the fixed seed 7 keeps the draws repeatable.
		foreach (var (level, min, max) in new[] { (1, 5, 7), (60, 9, 13), (151, 13, 17) })
		{
			for (int l = levels.getCurrMaxLevel(); l < level; l++) levels.setPassedForLevel(l);
			levels.setActualLevelEqualsCustomLevel(level);
			var limits = Enumerable.Range(0, 300).Select(_ => FailsNeeded()).ToList();
			Assert.Equal(min, limits.Min());
			Assert.Equal(max, limits.Max());
		}
	}
}
