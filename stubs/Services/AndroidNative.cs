// Stand-ins for the Android native plug-in: Google Play games (sign-in, leaderboards, achievements),
// in-app billing, the share sheet and Instagram. Google Play signs in a local player only while the
// device is online and keeps scores and achievements in memory. Billing connects but every purchase
// answers unpaid and nothing is owned: only a test's own call (PayForTest, OwnForTest) changes that.
// Instagram is not installed. Everything asked of them goes to EventLog.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instanceT;

	public static T Instance
	{
		get
		{
			if (!instanceT)
			{
				var go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				instanceT = go.AddComponent<T>();
			}
			return instanceT;
		}
	}

	public static T instance => Instance;
	public static bool IsDestroyed => !instanceT;
}

// Google Play games

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }
public enum GPBoardTimeSpan { TODAY, WEEK, ALL_TIME }
public enum GPCollectionType { GLOBAL, FRIENDS }
public enum GPAchievementState { STATE_UNLOCKED, STATE_REVEALED, STATE_HIDDEN }

public class GooglePlayResult
{
	public bool IsSucceeded { get; }
	public string Message { get; }
	public GooglePlayResult(bool succeeded, string message = "") { IsSucceeded = succeeded; Message = message; }
}

public class GooglePlayConnectionResult { }

public class GP_LeaderboardResult : GooglePlayResult
{
	public GPLeaderBoard Leaderboard { get; }
	public GP_LeaderboardResult(GPLeaderBoard board) : base(true) { Leaderboard = board; }
}

public class GP_AchievementResult : GooglePlayResult
{
	public GP_AchievementResult(bool succeeded) : base(succeeded) { }
}

public class GooglePlayerTemplate { }

public class GPScore
{
	public long LongScore { get; internal set; }
}

public class GPLeaderBoard
{
	/// <summary>A test's own call: a board the service holds before the game asks for it.</summary>
	public GPLeaderBoard(string id, string name) { Id = id; Name = name; }
	public string Id { get; internal set; }
	public string Name { get; internal set; }
	internal GPScore score;
	/// <summary>
	/// The span and collection are ignored. Every query gets the last score submitted through this
	/// stub, or null if none was submitted.
	/// </summary>
	public GPScore GetCurrentPlayerScore(GPBoardTimeSpan span, GPCollectionType collection) => score;
}

public class GPAchievement
{
	/// <summary>A test's own call: an achievement the service holds before the game asks for it.</summary>
	public GPAchievement(string id, string name) { Id = id; Name = name; }
	public string Id { get; internal set; }
	public string Name { get; internal set; }
	public GPAchievementState State { get; internal set; } = GPAchievementState.STATE_REVEALED;
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public static GPConnectionState State { get; private set; } = GPConnectionState.STATE_DISCONNECTED;
	public static event Action ActionPlayerConnected = delegate { };
	public static event Action ActionPlayerDisconnected = delegate { };
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };
	public static event Action<GPConnectionState> ActionConnectionStateChanged = delegate { };

	static GooglePlayConnection() => Engine.ResetHooks += () =>
	{
		State = GPConnectionState.STATE_DISCONNECTED;
		ActionPlayerConnected = delegate { };
		ActionPlayerDisconnected = delegate { };
		ActionConnectionResultReceived = delegate { };
		ActionConnectionStateChanged = delegate { };
	};

	public bool IsInitialized => true;

	/// <summary>Signs in the local player when the device is online; offline the connection fails.</summary>
	public void Connect()
	{
		// The plug-in signs in asynchronously. Here every event fires before Connect returns, and
		// the account name is fixed.
		if (State == GPConnectionState.STATE_CONNECTED) return;
		bool online = Application.internetReachability != NetworkReachability.NotReachable;
		EventLog.Report("google play: connect " + (online ? "ok" : "failed (offline)"));
		if (online)
		{
			State = GPConnectionState.STATE_CONNECTED;
			GooglePlayManager.Instance.player = new GooglePlayerTemplate();
			GooglePlayManager.Instance.currentAccount = "player@localhost";
			ActionConnectionStateChanged(State);
			ActionPlayerConnected();
		}
		ActionConnectionResultReceived(new GooglePlayConnectionResult());
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public static event Action<GP_LeaderboardResult> ActionScoreSubmited = delegate { };
	public static event Action<GooglePlayResult> ActionScoresListLoaded = delegate { };
	public static event Action<GooglePlayResult> ActionLeaderboardsLoaded = delegate { };
	public static event Action<GooglePlayResult> ActionAchievementsLoaded = delegate { };
	public static event Action<GP_AchievementResult> ActionAchievementUpdated = delegate { };
	public static event Action<string> ActionOAuthTokenLoaded = delegate { };

	static GooglePlayManager() => Engine.ResetHooks += () =>
	{
		ActionScoreSubmited = delegate { };
		ActionScoresListLoaded = delegate { };
		ActionLeaderboardsLoaded = delegate { };
		ActionAchievementsLoaded = delegate { };
		ActionAchievementUpdated = delegate { };
		ActionOAuthTokenLoaded = delegate { };
	};

	public string currentAccount;
	public GooglePlayerTemplate player;
	public List<GPLeaderBoard> LeaderBoards = new List<GPLeaderBoard>();
	public List<GPAchievement> Achievements = new List<GPAchievement>();

	static bool Connected => GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED;

	/// <summary>
	/// These three UI calls only log; no Google Play screen is shown.
	/// </summary>
	public void ShowLeaderBoard(string leaderboardId) => EventLog.Report("google play: show leaderboard " + leaderboardId);
	public void ShowLeaderBoardsUI() => EventLog.Report("google play: show all leaderboards");
	public void ShowAchievementsUI() => EventLog.Report("google play: show all achievements");

	public GPLeaderBoard GetLeaderBoardByName(string name) => LeaderBoards.FirstOrDefault(b => b.Id == name || b.Name == name);

	/// <summary>
	/// Each submission replaces the stored score even when it is lower, whereas a Google Play
	/// leaderboard keeps the player's best.
	/// </summary>
	public void SubmitScore(string leaderboardId, long score)
	{
		if (!Connected) return;
		var board = GetLeaderBoardByName(leaderboardId);
		if (board == null) LeaderBoards.Add(board = new GPLeaderBoard(leaderboardId, leaderboardId));
		board.score = new GPScore { LongScore = score };
		EventLog.Report("google play: score " + score + " to " + leaderboardId);
		ActionScoreSubmited(new GP_LeaderboardResult(board));
	}

	public void UnlockAchievement(string achievementId)
	{
		if (!Connected) return;
		var a = Achievements.FirstOrDefault(x => x.Id == achievementId);
		if (a == null) Achievements.Add(a = new GPAchievement(achievementId, achievementId));
		a.State = GPAchievementState.STATE_UNLOCKED;
		EventLog.Report("google play: achievement " + achievementId + " unlocked");
		ActionAchievementUpdated(new GP_AchievementResult(true));
	}

	/// <summary>
	/// These calls answer at once from the in-memory lists and fetch nothing. Their success
	/// reflects only the connection state.
	/// </summary>
	public void LoadLeaderBoards() => ActionLeaderboardsLoaded(new GooglePlayResult(Connected));
	public void loadAchievements() => ActionAchievementsLoaded(new GooglePlayResult(Connected));
	public void RetrieveDeviceGoogleAccounts() { }
}

// Billing

public class GooglePurchaseTemplate
{
	public enum PurchaseState { Purchased, Canceled, Refunded }
	public string SKU;
	public PurchaseState state = PurchaseState.Purchased;
}

public class GoogleProductTemplate
{
	public string SKU;
	public float Price;
	public string LocalizedPrice = "";
}

public class BillingResult
{
	public bool isSuccess;
	public string message = "";
	public int response;
	public GooglePurchaseTemplate purchase;
}

public class AndroidInventory
{
	internal readonly List<GooglePurchaseTemplate> owned = new List<GooglePurchaseTemplate>();
	internal readonly List<GoogleProductTemplate> details = new List<GoogleProductTemplate>();
	public List<GooglePurchaseTemplate> Purchases => owned.ToList();
	public bool IsProductPurchased(string sku) => owned.Any(p => p.SKU == sku && p.state == GooglePurchaseTemplate.PurchaseState.Purchased);
	public GoogleProductTemplate GetProductDetails(string sku) => details.FirstOrDefault(d => d.SKU == sku);
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	public static event Action<BillingResult> ActionProductPurchased = delegate { };
	public static event Action<BillingResult> ActionProductConsumed = delegate { };
	public static event Action<BillingResult> ActionBillingSetupFinished = delegate { };
	public static event Action<BillingResult> ActionRetrieveProducsFinished = delegate { };

	static AndroidInAppPurchaseManager() => Engine.ResetHooks += () =>
	{
		ActionProductPurchased = delegate { };
		ActionProductConsumed = delegate { };
		ActionBillingSetupFinished = delegate { };
		ActionRetrieveProducsFinished = delegate { };
	};

	readonly HashSet<string> paidForTest = new HashSet<string>();
	public AndroidInventory Inventory { get; } = new AndroidInventory();
	public AndroidInventory inventory => Inventory;

	/// <summary>
	/// Empty body: the SKU is not recorded, whereas the plug-in registers each product for the
	/// store to query.
	/// </summary>
	public void AddProduct(string sku) { }

	public void loadStore()
	{
		EventLog.Report("billing: connected");
		ActionBillingSetupFinished(new BillingResult { isSuccess = true, message = "Billing service connected" });
	}

	/// <summary>The store knows the products but gives no details for them.</summary>
	public void RetrieveProducDetails() =>
		ActionRetrieveProducsFinished(new BillingResult { isSuccess = true, message = "No product details" });

	/// <summary>Every purchase answers unpaid, unless a test has paid for this product.</summary>
	public void Purchase(string sku)
	{
		if (Inventory.IsProductPurchased(sku))
		{
			EventLog.Report("billing: purchase " + sku + " already owned");
			ActionProductPurchased(new BillingResult { isSuccess = false, response = 7, message = "Item Already Owned" });
			return;
		}
		bool paid = paidForTest.Remove(sku);
		EventLog.Report("billing: purchase " + sku + (paid ? " paid" : " unpaid"));
		if (!paid)
		{
			ActionProductPurchased(new BillingResult { isSuccess = false, response = 1, message = "User canceled, not paid" });
			return;
		}
		var purchase = new GooglePurchaseTemplate { SKU = sku };
		Inventory.owned.Add(purchase);
		ActionProductPurchased(new BillingResult { isSuccess = true, message = "OK", purchase = purchase });
	}

	public void Consume(string sku)
	{
		var purchase = Inventory.owned.FirstOrDefault(p => p.SKU == sku);
		if (purchase != null) Inventory.owned.Remove(purchase);
		EventLog.Report("billing: consume " + sku + (purchase != null ? "" : " (not owned)"));
		ActionProductConsumed(new BillingResult { isSuccess = purchase != null, message = purchase != null ? "OK" : "Item not owned", purchase = purchase });
	}

	public void consume(string sku) => Consume(sku);

	/// <summary>A test's own call: the next purchase of this product is paid.</summary>
	internal void PayForTest(string sku) => paidForTest.Add(sku);
	/// <summary>A test's own call: the player already owns this product.</summary>
	internal void OwnForTest(string sku) => Inventory.owned.Add(new GooglePurchaseTemplate { SKU = sku });
}

// Sharing

public enum InstagramPostResult { Ok, UserCancelled, NotInstalled }

public static class AndroidSocialGate
{
	/// <summary>
	/// Only records the share in EventLog; no Android share sheet opens.
	/// </summary>
	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern = "") =>
		EventLog.Report("share intent [" + packageNamePattern + "] " + caption + ": " + message + (texture != null ? $" (image {texture.width}x{texture.height})" : ""));
}

public class AndroidInstagramManager : SA_Singleton<AndroidInstagramManager>
{
	public static event Action<InstagramPostResult> OnPostingCompleteAction = delegate { };

	static AndroidInstagramManager() => Engine.ResetHooks += () => OnPostingCompleteAction = delegate { };

	public void Share(Texture2D texture, string message)
	{
		EventLog.Report("instagram: not installed");
		OnPostingCompleteAction(InstagramPostResult.NotInstalled);
	}
}
