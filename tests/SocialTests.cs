/*
 * Checks the social actions through TestGame: each opens a link or share intent, and the one-undo
 * reward comes only after enough time in the background and a delayed check. The flags are kept in
 * the social record on the level manager, which is saved and read back after a restart.
 */
using UnityEngine;
using Xunit;

public class SocialTests
{
	[Fact]
	public void RatingWhileAwayLongEnoughGivesAnUndoOnce()
	{
		using var game = new TestGame(online: true);
		// Rating, then 10 s in the background, earns one undo (5 to 6) and the Approve6 mark; a
		// second rating earns nothing.
		string events = game.Do("call MenuManager.openRateWindow", "call MenuManager.rateGame");
		Assert.Contains("open url https://play.google.com/store/apps/details?id=", events);
		game.Do("background 10", "wait 2");
		Assert.Equal(6, LevelManager.Instance.getUndo());
		Assert.Equal("YOU GET\\n +1 UNDO", game.Shown("textMsg"));
		Assert.True(TestGame.Active("Approve6") != null);

		game.Do("call MenuManager.rateGame", "background 10", "wait 2");
		Assert.Equal(6, LevelManager.Instance.getUndo());
		game.Start("MainMenu");
		Assert.True(LevelManager.Instance.getSocialShares().RateUs);
		Assert.Equal(6, LevelManager.Instance.getUndo());
	}

	[Fact]
	public void EachActionHasItsOwnTimeAwayAndDelay()
	{
		// The real time away is counted up to the check, the delay included: 8 s for a like, checked
		// after 1 s; 7 s for a share, checked after 3 s.
		using var game = new TestGame(online: true);
		// A like needs 8 s: 6.8 + 1 falls short, 7.2 + 1 passes.
		game.Do("call MenuManager.openFacebookForLikeUs", "background 6.8", "wait 2");
		Assert.False(LevelManager.Instance.getSocialShares().FacebookLike);
		game.Do("call MenuManager.openFacebookForLikeUs", "background 7.2", "wait 2");
		Assert.True(LevelManager.Instance.getSocialShares().FacebookLike);

		string events = game.Do("call MenuManager.shareFacebook");
		Assert.Contains("share intent [facebook.katana]", events);
		// After 2.5 s the share check has not run yet; 0.6 s more passes its 3 s delay, counting
		// 4.2 + 3 = 7.2 s away.
		game.Do("background 4.2", "wait 2.5");
		Assert.False(LevelManager.Instance.getSocialShares().FacebookShare);
		game.Do("wait 0.6");
		Assert.True(LevelManager.Instance.getSocialShares().FacebookShare);

		// Twitter at 3.8 + 3 = 6.8 s fails and Google+ at 7.2 s passes; the like, the Facebook
		// share and Google+ take undo from 5 to 8.
		game.Do("call MenuManager.shareTweeter", "background 3.8", "wait 3.5");
		Assert.False(LevelManager.Instance.getSocialShares().TwitterShare);
		game.Do("call MenuManager.shareGooglePlus", "background 4.2", "wait 3.5");
		Assert.True(LevelManager.Instance.getSocialShares().GoogleShare);
		Assert.Equal(8, LevelManager.Instance.getUndo());
	}

	[Fact]
	public void OfflineNothingOpensAndInstagramIsNotOnThisDevice()
	{
		using (var offline = new TestGame())
		{
			Assert.DoesNotContain("open url", offline.Do("call MenuManager.rateGame"));
			Assert.Equal("You are offline!", offline.Shown("textMsg"));
		}
		using var game = new TestGame(online: true);
		game.Do("call MenuManager.shareInstagram");
		Assert.Equal("Instagram not installed!", game.Shown("textMsg"));
		Assert.Contains("open url https://twitter.com/", game.Do("call MenuManager.openTwitterPage"));
		Assert.Contains("open url https://www.facebook.com/", game.Do("call MenuManager.openFacebookPage"));
		Assert.Contains("open url https://www.youtube.com/", game.Do("call MenuManager.openYouTubeChannel"));
		Assert.Contains("at link: https://play.google.com/store/apps/details?id=", game.Do("call MenuManager.shareAndroid"));
	}

	[Fact]
	public void TheSharePanelShowsUntilAllSixActionsAreDone()
	{
		using var game = new TestGame();
		// The panel shows while any of the six flags is false; once all are set and saved, a
		// restart hides it.
		Assert.NotNull(TestGame.Active("socialSharePanel"));
		var shares = LevelManager.Instance.getSocialShares();
		shares.FacebookLike = shares.FacebookShare = shares.GoogleShare = shares.TwitterShare = shares.RateUs = true;
		Assert.True(shares.showExclamation());
		shares.InstagramShare = true;
		Assert.False(shares.showExclamation());
		LevelManager.Instance.saveSocialShares();
		game.Start("MainMenu");
		Assert.Null(TestGame.Active("socialSharePanel"));
	}
}
