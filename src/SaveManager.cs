/*
 * Saves game progress and settings through ES2 in the single file pivoty.es, with each value under
 * its own "?tag=name" suffix. Every loader checks its tag first and returns a default when the tag
 * is absent. The defaults are 0 for counters; true for music, effects, vibration and default
 * colors; false for the help, share and ad-free flags; and null for objects. Savers overwrite the
 * previous value, and one instance persists across scenes.
 */
using UnityEngine;

public class SaveManager : MonoBehaviour {

	private const string savePath = "pivoty.es";

	public static SaveManager Instance;

	/// <summary>
	/// This uses the same keep-first singleton as the other managers: later copies destroy their
	/// game object.
	/// </summary>
	void Awake() {
		if (Instance) {
			Destroy(this.gameObject);
		} else {
		    DontDestroyOnLoad(this.gameObject);
		    Instance = this;
		}
	}
	#region methods
	/// <summary>
	/// This checks the file as a whole, so it becomes true once any tag has been saved.
	/// </summary>
	public bool existsSaveFile() {
		return ES2.Exists(SaveManager.savePath);
	}

	/**
	 * load levels statuses from save file.
	 * result is null if nothing yet found in save file
	 */
	public LevelStatus[] loadLevelsStatuses() {
		// With a tag path, Exists checks that tag rather than only the file, so a file without
		// statuses also yields null.
		if (ES2.Exists(SaveManager.savePath + "?tag=levelsStatuses")) {
			//we found save file, now we look for levelsStatuses
			LevelStatus[] levelStatuses = ES2.LoadArray<LevelStatus>(SaveManager.savePath + "?tag=levelsStatuses");
			return levelStatuses;
		} else {
			return null;
		}
	}
	
	/// <summary>
	/// Replaces the whole stored array, not individual entries.
	/// </summary>
	public void saveLevelsStatuses(LevelStatus[] myLevelsStatuses) {
		ES2.Save(myLevelsStatuses, SaveManager.savePath + "?tag=levelsStatuses");
	}

	/// <summary>
	/// Returns 0 when no undo count has been saved yet.
	/// </summary>
	public int loadUndoQuantity() {
		int undoQuantity = 0;
		if (ES2.Exists(SaveManager.savePath + "?tag=undo")) {
			undoQuantity = ES2.Load<int>(SaveManager.savePath + "?tag=undo");
		}
		return undoQuantity;
	}
	
	public void saveUndoQuantity(int newUndoQuantity) {
		ES2.Save(newUndoQuantity, SaveManager.savePath + "?tag=undo");
	}

	public int loadUsedUndo() {
		int usedUndo = 0;
		if (ES2.Exists(SaveManager.savePath + "?tag=usedUndo")) {
			usedUndo = ES2.Load<int>(SaveManager.savePath + "?tag=usedUndo");
		}
		return usedUndo;
	}
	
	/// <summary>
	/// Writes the usedUndo tag, which is kept separate from the undo quantity despite the parameter
	/// name.
	/// </summary>
	public void saveUsedUndo(int newUndoQuantity) {
		ES2.Save(newUndoQuantity, SaveManager.savePath + "?tag=usedUndo");
	}

	public int loadWatchedAds() {
		int watchedAds = 0;
		if (ES2.Exists(SaveManager.savePath + "?tag=watchedAds")) {
			watchedAds = ES2.Load<int>(SaveManager.savePath + "?tag=watchedAds");
		}
		return watchedAds;
	}
	
	public void saveWatchedAds(int watchedAds) {
		ES2.Save(watchedAds, SaveManager.savePath + "?tag=watchedAds");
	}

	public bool loadShowedHelp() {
		bool showedHelp = false;
		if (ES2.Exists(SaveManager.savePath + "?tag=showedHelp")) {
			showedHelp = ES2.Load<bool>(SaveManager.savePath + "?tag=showedHelp");
		}
		return showedHelp;
	}
	
	/// <summary>
	/// Always stores true, and no method here writes false back.
	/// </summary>
	public void saveShowedHelp() {
		ES2.Save(true, SaveManager.savePath + "?tag=showedHelp");
	}

	/// <summary>
	/// Music, effects and vibration read as on until a value is saved.
	/// </summary>
	public bool loadMusicSetting() {
		bool musicState = true;
		if (ES2.Exists(SaveManager.savePath + "?tag=music")) {
			musicState = ES2.Load<bool>(SaveManager.savePath + "?tag=music");
		}
		return musicState;
	}
	
	public void saveMusicSetting(bool musicState) {
		ES2.Save(musicState, SaveManager.savePath + "?tag=music");
	}

	public bool loadEffectsSetting() {
		bool effectsState = true;
		if (ES2.Exists(SaveManager.savePath + "?tag=effects")) {
			effectsState = ES2.Load<bool>(SaveManager.savePath + "?tag=effects");
		}
		return effectsState;
	}
	
	public void saveEffectsSetting(bool effectsState) {
		ES2.Save(effectsState, SaveManager.savePath + "?tag=effects");
	}

	public bool loadVibraSetting() {
		bool vibraState = true;
		if (ES2.Exists(SaveManager.savePath + "?tag=vibra")) {
			vibraState = ES2.Load<bool>(SaveManager.savePath + "?tag=vibra");
		}
		return vibraState;
	}
	
	public void saveVibraSetting(bool vibraState) {
		ES2.Save(vibraState, SaveManager.savePath + "?tag=vibra");
	}

	public void saveShareScreenshotState(bool shareScreenshotState) {
		ES2.Save(shareScreenshotState, SaveManager.savePath + "?tag=shareShot");
	}
	
	/// <summary>
	/// Returns false when saveShareScreenshotState was never called.
	/// </summary>
	public bool loadShareScreenshot() {
		bool shareScreenshotState = false;
		if (ES2.Exists(SaveManager.savePath + "?tag=shareShot")) {
			shareScreenshotState = ES2.Load<bool>(SaveManager.savePath + "?tag=shareShot");
		}
		return shareScreenshotState;
	}

	public void saveShareStatsState(bool shareStatsState) {
		ES2.Save(shareStatsState, SaveManager.savePath + "?tag=shareStats");
	}
	
	public bool loadShareStats() {
		bool shareStatsState = false;
		if (ES2.Exists(SaveManager.savePath + "?tag=shareStats")) {
			shareStatsState = ES2.Load<bool>(SaveManager.savePath + "?tag=shareStats");
		}
		return shareStatsState;
	}

	public void saveAdFree(bool adFreeState) {
		ES2.Save(adFreeState, SaveManager.savePath + "?tag=adfree");
	}
	
	/// <summary>
	/// Ad-free reads as false until saveAdFree stores a value.
	/// </summary>
	public bool loadAdFreeState() {
		bool adFreeState = false;
		if (ES2.Exists(SaveManager.savePath + "?tag=adfree")) {
			adFreeState = ES2.Load<bool>(SaveManager.savePath + "?tag=adfree");
		}
		return adFreeState;
	}

	public bool loadDefaultColorsState() {
		bool defColors = true;
		if (ES2.Exists(SaveManager.savePath + "?tag=defColors")) {
			defColors = ES2.Load<bool>(SaveManager.savePath + "?tag=defColors");
		}
		return defColors;
	}
	
	public void saveDefaultColorsState(bool defaultColors) {
		ES2.Save(defaultColors, SaveManager.savePath + "?tag=defColors");
	}

//social shares

	public void saveSocialShares(SocialShare myShares) {
		ES2.Save(myShares, SaveManager.savePath + "?tag=socialShares");
	}
	
	/// <summary>
	/// Returns null when nothing was saved, so callers must handle a missing object;
	/// loadCustomColors behaves the same way.
	/// </summary>
	public SocialShare loadSocialShares() {
		SocialShare mySocialShares = null;
		if (ES2.Exists(SaveManager.savePath + "?tag=socialShares")) {
			mySocialShares = ES2.Load<SocialShare>(SaveManager.savePath + "?tag=socialShares");
		}
		return mySocialShares;
	}

	public void saveCustomColors(ColorsPack myColors) {
		ES2.Save(myColors, SaveManager.savePath + "?tag=custColors");
	}
	
	public ColorsPack loadCustomColors() {
		ColorsPack myCustomColors = null;
		if (ES2.Exists(SaveManager.savePath + "?tag=custColors")) {
			myCustomColors = ES2.Load<ColorsPack>(SaveManager.savePath + "?tag=custColors");
		}
		return myCustomColors;
	}

	/// <summary>
	/// Removes only the custColors tag, after which loadCustomColors returns null while every other
	/// tag stays.
	/// </summary>
	public void resetCustomColors() {
		if (ES2.Exists(SaveManager.savePath + "?tag=custColors")) {
			ES2.Delete(SaveManager.savePath + "?tag=custColors");
		}
	}

	/// <summary>
	/// Stored as a plain int in whatever unit the caller passes.
	/// </summary>
	public void saveGlobalPlayTime(int globalPlayTime) {
		ES2.Save(globalPlayTime, SaveManager.savePath + "?tag=playTime");
	}
	
	public int loadGlobalPlayTime() {
		int globalPlayTime = 0;
		if (ES2.Exists(SaveManager.savePath + "?tag=playTime")) {
			globalPlayTime = ES2.Load<int>(SaveManager.savePath + "?tag=playTime");
		}
		return globalPlayTime;
	}

	public void saveAllShots(int allShots) {
		ES2.Save(allShots, SaveManager.savePath + "?tag=shots");
	}
	
	public int loadAllShots() {
		int allShots = 0;
		if (ES2.Exists(SaveManager.savePath + "?tag=shots")) {
			allShots = ES2.Load<int>(SaveManager.savePath + "?tag=shots");
		}
		return allShots;
	}

	public void saveAllHits(int allHits) {
		ES2.Save(allHits, SaveManager.savePath + "?tag=hits");
	}
	
	public int loadAllHits() {
		int allHits = 0;
		if (ES2.Exists(SaveManager.savePath + "?tag=hits")) {
			allHits = ES2.Load<int>(SaveManager.savePath + "?tag=hits");
		}
		return allHits;
	}

	public void saveAllTriangles(int allTriangles) {
		ES2.Save(allTriangles, SaveManager.savePath + "?tag=triangles");
	}
	
	public int loadAllTriangles() {
		int allTriangles = 0;
		if (ES2.Exists(SaveManager.savePath + "?tag=triangles")) {
			allTriangles = ES2.Load<int>(SaveManager.savePath + "?tag=triangles");
		}
		return allTriangles;
	}

	public void saveAllCircles(int allCircles) {
		ES2.Save(allCircles, SaveManager.savePath + "?tag=circles");
	}
	
	public int loadAllCircles() {
		int allCircles = 0;
		if (ES2.Exists(SaveManager.savePath + "?tag=circles")) {
			allCircles = ES2.Load<int>(SaveManager.savePath + "?tag=circles");
		}
		return allCircles;
	}

	public void saveAllSquares(int allSquares) {
		ES2.Save(allSquares, SaveManager.savePath + "?tag=squares");
	}
	
	public int loadAllSquares() {
		int allSquares = 0;
		if (ES2.Exists(SaveManager.savePath + "?tag=squares")) {
			allSquares = ES2.Load<int>(SaveManager.savePath + "?tag=squares");
		}
		return allSquares;
	}

	/// <summary>
	/// Holds the best streak, while the running streak is kept separately under actHitsInRow.
	/// </summary>
	public void saveMostHitsInRow(int mostHitsInRow) {
		ES2.Save(mostHitsInRow, SaveManager.savePath + "?tag=mostHitsInRow");
	}
	
	public int loadMostHitsInRow() {
		int mostHitsInRow = 0;
		if (ES2.Exists(SaveManager.savePath + "?tag=mostHitsInRow")) {
			mostHitsInRow = ES2.Load<int>(SaveManager.savePath + "?tag=mostHitsInRow");
		}
		return mostHitsInRow;
	}

	public void saveActHitsInRow(int actHitsInRow) {
		ES2.Save(actHitsInRow, SaveManager.savePath + "?tag=actHitsInRow");
	}
	
	/// <summary>
	/// A missing running streak loads as 0, the same as a fresh start.
	/// </summary>
	public int loadActHitsInRow() {
		int actHitsInRow = 0;
		if (ES2.Exists(SaveManager.savePath + "?tag=actHitsInRow")) {
			actHitsInRow = ES2.Load<int>(SaveManager.savePath + "?tag=actHitsInRow");
		}
		return actHitsInRow;
	}
	#endregion
}
