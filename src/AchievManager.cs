/*
 * Keeps one persistent list of achievements and decides which are complete from game totals read
 * from LevelManager. Each achievement has a category, an image name and a target number. Awake
 * builds the list, derives shield levels and the category display order, binds one check function
 * per category, then runs a silent first evaluation and preloads the sprites. Later calls to
 * actualizeAchievments or actualizeHiddenLevelsAchievs refresh the cached totals, mark newly
 * reached achievements as fresh and unlock them through PlayStoreManager. The UI reads the list,
 * category order, shield levels, fresh counts and sprites, and clears the fresh marks after
 * showing them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AchievManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to run Awake; any later instance destroys its own GameObject and
	/// leaves this reference unchanged.
	/// </summary>
	public static AchievManager Instance;
	
	/// <summary>
	/// Built once in initAchievmentsList. A list index is also the index into shields, so
	/// getShieldsByIdx takes a position in this list.
	/// </summary>
	private List<Achievment> achievs;

	/// <summary>
	/// Category IDs in the order they first appear in achievs; with the current list it starts with
	/// 8 because the level-completion group is added first.
	/// </summary>
	private List<int> categoryOrder;

	//краткие счётчики
	private int completeLevels;
	/// <summary>
	/// These totals are copied from LevelManager by actualizeStates and read by the check
	/// functions, so a check function called before actualizeStates sees stale or zero values.
	/// </summary>
	private int totalShots;
	private int totalHits;
	private int hitsInRow;
	private int passedAtFirstAttempt;
	private int totalHitsSquares;
	private int totalHitsCircles;
	private int totalHitsTriangles;
	private int hiddenLevels;
	private int passedMoreThanOnce;
	private int improvedBestTimes;
	private int watchedAds;
	private int usedUndos;
	/// <summary>
	/// Unlike the counters, these two flags make their check functions return either 0 or 100 with
	/// nothing in between.
	/// </summary>
	private bool sharedScreenshot;
	private bool sharedStats;

	//массив щитов
	private Sprite[] shields = new Sprite[127];


	// Use this for initialization
	void Awake()
	{
		// When a scene holding this object loads again, a second copy runs Awake; this check keeps
		// only the first one alive across scenes.
		if(Instance != null)
		{
			Destroy(this.gameObject);
		}
		else
		{
			DontDestroyOnLoad(this.gameObject);
			Instance = this;
			
			// The order matters: shield values, category order and check functions all iterate
			// achievs, and actualizeAchievments needs the check functions bound.
			// initAchievmentsList and actualizeStates read LevelManager.Instance, so LevelManager
			// must already be set up when this Awake runs.
			initAchievmentsList();
			setShieldsValues();
			setCategoryOrderList();

			initCheckFunctions();
			// Passing true makes this first pass mark already reached achievements complete
			// without setting FreshCompleted or sending Google Play unlocks, so progress from
			// earlier sessions is not shown as new.
			actualizeAchievments(true);

			initShieldsImages();
		}
	}

	public List<Achievment> getAchievmentsList()
	{
		// Returns the field itself, so changes made by the caller change the state this class
		// checks.
		return achievs;
	}

	public List<int> getCategoryOrder()
	{
		return categoryOrder;
	}


	private void showAchievments()
	{
		for(int i = 0; i < achievs.Count; i++)
		{
			Achievment ac = achievs [i];
		}
	}

	//обновляет краткие счётчики состояний
	private void actualizeStates()
	{
		// Each total is read whole from LevelManager; nothing here is incremented, so these always
		// mirror LevelManager's own sums at the time of the call.
		completeLevels = LevelManager.Instance.sumPassedLevels();
		totalShots = LevelManager.Instance.sumShots();
		totalHits = LevelManager.Instance.sumHits();
		hitsInRow = LevelManager.Instance.getMostHitsInRow();
		passedAtFirstAttempt = LevelManager.Instance.sumLevelsPassedFirstAttempt();
		hiddenLevels = LevelManager.Instance.sumDiscoveredHiddenLevels();
		totalHitsCircles = LevelManager.Instance.getAllCircles();
		totalHitsSquares = LevelManager.Instance.getAllSquares();
		totalHitsTriangles = LevelManager.Instance.getAllTriangles();
		passedMoreThanOnce = LevelManager.Instance.sumLevelsPassedMoreThanOnce();
		improvedBestTimes = LevelManager.Instance.sumRankLevelsImproveBestTime();
		usedUndos = LevelManager.Instance.getUsedUndo();
		watchedAds = LevelManager.Instance.getWatchedAds();
		sharedStats = LevelManager.Instance.getSharedStats();
		sharedScreenshot = LevelManager.Instance.getSharedScreenshots();
	}


	//обновляет ачивки, в зависимости от их состояний
	//даёт счётчие для ачивочного прогрессбара
	//лочит ачивку, если переданный параметр равен 100
	public int actualizeAchievments(bool initLoop)
	{
		// Counts achievements completed in this call; during the initial pass it stays 0 because
		// nothing is counted as fresh.
		int result = 0;

		// Refreshing every cached total first lets each check function compare against current
		// LevelManager figures.
		actualizeStates();
		
		for(int i = 0; i < achievs.Count; i++)
		{
			Achievment ac = achievs[i];

			// Completed achievements are never re-checked, so a completed one keeps whatever
			// Counter it had from its last incomplete check.
			if(ac.Completed == false)
			{
				// Achievements whose CategoryID has no case in initCheckFunctions keep a null
				// checkFunc and are skipped here.
				if(ac.checkFunc != null)
				{
					// The check returns a floored percentage of RangeForComplete, with 100 meaning
					// reached; for example 40 hits against a range of 50 gives 80.
					int counterVal = ac.checkFunc(ac.RangeForComplete);

					if(counterVal == 100)
					{
						// Setting Completed means later passes skip this entry, so each
						// achievement is unlocked on Google Play at most once per run.
						ac.Completed = true;
						if(initLoop == false)
						{
							ac.FreshCompleted = true;
							result++;

							//Google Play Unlocks
							PlayStoreManager.Instance.unlockAchievement(ac.AchievNameGP);
						}
					}
					else
					{
						// Counter is only written below 100.
						ac.Counter = counterVal;
					}
				}
			}
		}

		return result;
	}


	//обновляет ачивки, относящиеся к открытым скрытым уровням
	public void actualizeHiddenLevelsAchievs()
	{
		// Only the hidden-level total is refreshed, so this pass must stay limited to category 4,
		// whose check reads hiddenLevels; other checks would see older totals.
		hiddenLevels = LevelManager.Instance.sumDiscoveredHiddenLevels();

		for(int i = 0; i < achievs.Count; i++)
		{
			Achievment ac = achievs[i];

			if(ac.CategoryID != 4)
			{
				continue;
			}

			if(ac.Completed == false)
			{
				if(ac.checkFunc != null)
				{
					int counterVal = ac.checkFunc(ac.RangeForComplete);
					
					// Unlike actualizeAchievments there is no initial-pass flag, so every
					// completion here is marked fresh and sent to Google Play, and no count is
					// returned.
					if(counterVal == 100)
					{
						ac.Completed = true;
						ac.FreshCompleted = true;
						
						//set Google Play Unlocks
						PlayStoreManager.Instance.unlockAchievement(ac.AchievNameGP);
					}
					else
					{
						ac.Counter = counterVal;
					}
				}
			}
		}
	}


	//считает размер полностью выполненой части ачивки
	//для подсчёта размера щита
	public int countAllCompleted()
	{
		// Counts completed achievements over all categories; after resetGameProgress this is 0
		// until the next evaluation.
		int result = 0;
		
		for(int i = 0; i < achievs.Count; i++)
		{
			Achievment ac = achievs[i];
			
			if(ac.Completed == true)
			{
				result += 1;
			}
		}

		return result;
	}
	
	//для находящихся в разделе ачивок колонок щитов
	public int getShieldLevelByCategory(int categoryToCheck)
	{
		// Starts at 1, which is returned when no achievement of the category is complete;
		// otherwise it is the highest ShieldValue among completed ones.
		int result = 1;

		for(int i = 0; i < achievs.Count; i++)
		{
			Achievment ac = achievs[i];
			
			if(ac.CategoryID != categoryToCheck)
			{	
				continue;
			}
			
			if(ac.Completed == false)
			{
				continue;
			}
			
			// Keeping the maximum makes the result independent of the order achievements were
			// completed in.
			if(ac.ShieldValue > result)
			{
				result = ac.ShieldValue;
			}
		}

		return result;
	}


	//свежевыполненные ачивки, для анимации
	public int countFreshCompletedByCategory(int categoryToCheck)
	{
		// Counts entries still flagged FreshCompleted, which stay set until clearFreshCompleted,
		// switchOffFreshCompleted or resetGameProgress clears them.
		int result = 0;

		for(int i = 0; i < achievs.Count; i++)
		{
			Achievment ac = achievs[i];
			
			if(ac.CategoryID != categoryToCheck)
			{
				continue;
			}
			
			if(ac.FreshCompleted == false)
			{
				continue;
			}

			result += 1;
		}

		return result;
	}


	//Очищает отметки свежевыполненных ачивок
	public void clearFreshCompleted()
	{
		// Clears the marks in every category at once, unlike switchOffFreshCompleted, which clears
		// a single entry.
		for(int i = 0; i < achievs.Count; i++)
		{
			Achievment ac = achievs[i];

			if(ac.FreshCompleted == true)
			{
				ac.FreshCompleted = false;
			}
		}
	}

	//check functions for completing Achievments
	public int totalCompleteLevels(int range)
	{
		// Each counted check follows this pattern: 100 once the total reaches range, otherwise the
		// total as a floored percentage of range. For example 12 of 15 levels gives 80, and 14 of
		// 15 gives 93 rather than 93.33. The early return also means a range of 0 is never divided
		// by while the total is not negative.
		if(completeLevels >= range) return 100;
		return (int)Mathf.Floor((float)completeLevels / range * 100);
	}

	public int totalShotsCompleteLevel(int range)
	{
		if(totalShots >= range) return 100;
		return (int)Mathf.Floor((float)totalShots / range * 100);
	}

	public int totalHitsCompleteLevel(int range)
	{
		if(totalHits >= range) return 100;
		return (int)Mathf.Floor((float)totalHits / range * 100);
	}

	public int hitsInRowCompleteLevel(int range)
	{
		if(hitsInRow >= range) return 100;
		return (int)Mathf.Floor((float)hitsInRow / range * 100);
	}

	public int discoveredHiddenLevels(int range)
	{
		if(hiddenLevels >= range) return 100;
		return (int)Mathf.Floor((float)hiddenLevels / range * 100);
	}

	public int totalPassedAtFirstAttempt(int range)
	{
		if(passedAtFirstAttempt >= range) return 100;
		return (int)Mathf.Floor((float)passedAtFirstAttempt / range * 100);
	}

	public int totalPassedMoreThanOnce(int range)
	{
		if(passedMoreThanOnce >= range) return 100;
		return (int)Mathf.Floor((float)passedMoreThanOnce / range * 100);
	}

	public int totalImprovedBestTime(int range)
	{
		if(improvedBestTimes >= range) return 100;
		return (int)Mathf.Floor((float)improvedBestTimes / range * 100);
	}

	public int totalHitsAtCircles(int range)
	{
		if(totalHitsCircles >= range) return 100;
		return (int)Mathf.Floor((float)totalHitsCircles / range * 100);
	}

	public int totalHitsAtTriangles(int range)
	{
		if(totalHitsTriangles >= range) return 100;
		return (int)Mathf.Floor((float)totalHitsTriangles / range * 100);
	}

	public int totalHitsAtSquares(int range)
	{
		if(totalHitsSquares >= range) return 100;
		return (int)Mathf.Floor((float)totalHitsSquares / range * 100);
	}

	public int shareScreenshot(int range)
	{
		// The range argument is ignored; the shared flag alone decides the result.
		if(sharedScreenshot) return 100;
		return 0;
	}

	public int shareStatistics(int range)
	{
		if(sharedStats) return 100;
		return 0;
	}

	public int totalUsedUndo(int range)
	{
		if(usedUndos >= range) return 100;
		return (int)Mathf.Floor((float)usedUndos / range * 100);
	}

	public int totalWatchedAds(int range)
	{
		if(watchedAds >= range) return 100;
		return (int)Mathf.Floor((float)watchedAds / range * 100);
	}
	//--end



	private void initCheckFunctions()
	{
		// Binds one check per CategoryID with +=, so running this twice would leave two handlers
		// on each delegate; in this class it is called only from Awake.
		for(int i = 0; i < achievs.Count; i++)
		{
			Achievment ac = achievs[i];

			switch(ac.CategoryID)
			{
			// These numbers must match the categories given in initAchievmentsList; an unmatched
			// ID leaves checkFunc null.
			case 1:
				ac.checkFunc += totalShotsCompleteLevel;
				break;			
			case 2:
				ac.checkFunc += totalHitsCompleteLevel;
				break;	
			case 3:
				ac.checkFunc += hitsInRowCompleteLevel;
				break;
			case 4:
				ac.checkFunc += discoveredHiddenLevels;
				break;
			case 5:
				ac.checkFunc += totalHitsAtCircles;
				break;
			case 6:
				ac.checkFunc += totalHitsAtSquares;
				break;
			case 7:
				ac.checkFunc += totalHitsAtTriangles;
				break;
			case 8:
				ac.checkFunc += totalCompleteLevels;
				break;
			case 9:
				ac.checkFunc += totalPassedAtFirstAttempt;
				break;
			case 10:
				ac.checkFunc += totalPassedMoreThanOnce;
				break;
			case 11:
				ac.checkFunc += totalImprovedBestTime;
				break;
			case 12:
				ac.checkFunc += shareScreenshot;
				break;
			case 13:
				ac.checkFunc += shareStatistics;
				break;
			case 14:
				ac.checkFunc += totalUsedUndo;
				break;
			case 15:
				ac.checkFunc += totalWatchedAds;
				break;
			}
		}
	}

	private void initAchievmentsList()
	{
		// The list holds 127 entries, the same as the length of shields; initShieldsImages writes
		// shields at each list index, so adding an entry means enlarging that array. Entries are
		// grouped by category, which setCategoryOrderList relies on.
		achievs = new List<Achievment>();

		achievs.Add(new Achievment(8,  "NOVICE",										"COMPLETE 5 LEVELS", 					"completed01",		5,		string.Empty));
		achievs.Add(new Achievment(8,  "BEGINNER",										"COMPLETE 15 LEVELS", 					"completed02",		15,		string.Empty));
		achievs.Add(new Achievment(8,  "CADET",											"COMPLETE 25 LEVELS", 					"completed03",		25,		string.Empty));
		achievs.Add(new Achievment(8,  "CAPTAIN",										"COMPLETE 50 LEVELS", 					"completed04",		50,		string.Empty));
		achievs.Add(new Achievment(8,  "EXPERT",										"COMPLETE 75 LEVELS", 					"completed05",		75,		string.Empty));
		achievs.Add(new Achievment(8,  "VETERAN",										"COMPLETE 100 LEVELS", 					"completed06",		100,	string.Empty));
		achievs.Add(new Achievment(8,  "MASTER",										"COMPLETE 125 LEVELS", 					"completed07",		125,	string.Empty));
		achievs.Add(new Achievment(8,  "LEADER",										"COMPLETE 150 LEVELS", 					"completed08",		150,	string.Empty));
		achievs.Add(new Achievment(8,  "CHALLENGER",									"COMPLETE 175 LEVELS",					"completed09",		175,	string.Empty));
		achievs.Add(new Achievment(8,  "ALIEN",											"COMPLETE ALL LEVELS", 					"completed10",		200,	string.Empty));
					
		achievs.Add(new Achievment(1,  "SLING",											"SHOOT 10 TIMES",	 					"101-min",			10,		string.Empty));
		achievs.Add(new Achievment(1,  "WATER GUN",										"SHOOT 25 TIMES",	 					"101-min",			25,		string.Empty));
		achievs.Add(new Achievment(1,  "AIRSOFT",										"SHOOT 50 TIMES", 						"102-min",			50,		string.Empty));
		achievs.Add(new Achievment(1,  "AIR RIFLE",										"SHOOT 100 TIMES", 						"103-min",			100,	string.Empty));
		achievs.Add(new Achievment(1,  "HANDGUN",										"SHOOT 250 TIMES", 						"104-min",			250,	string.Empty));
		achievs.Add(new Achievment(1,  "REVOLVER",										"SHOOT 500 TIMES", 						"105-min",			500,	string.Empty));
		achievs.Add(new Achievment(1,  "SHOTGUN",										"SHOOT 1000 TIMES", 					"106-min",			1000,	string.Empty));
		achievs.Add(new Achievment(1,  "PM PISTOL",										"SHOOT 2000 TIMES", 					"107-min",			2000,	string.Empty));
		achievs.Add(new Achievment(1,  "SUBMACHINE GUN",								"SHOOT 3000 TIMES", 					"108-min",			3000,	string.Empty));
		achievs.Add(new Achievment(1,  "ASSAULT RIFLE",									"SHOOT 4000 TIMES", 					"109-min",			4000,	string.Empty));
		achievs.Add(new Achievment(1,  "MACHINE GUN",									"SHOOT 5000 TIMES", 					"110-min",			5000,	string.Empty));
		achievs.Add(new Achievment(1,  "HEAVY MACHINE GUN",								"SHOOT 7500 TIMES", 					"111-min",			7500,	string.Empty));
		achievs.Add(new Achievment(1,  "MINIGUN",										"SHOOT 10000 TIMES", 					"112-min",			10000,	string.Empty));

		achievs.Add(new Achievment(2,  "BOOT",											"HIT 5 TIMES",		 					"601-min",			5,		string.Empty));
		achievs.Add(new Achievment(2,  "ROOKIE",										"HIT 10 TIMES",		 					"602-min",			10,		string.Empty));
		achievs.Add(new Achievment(2,  "RECRUIT",										"HIT 25 TIMES", 						"603-min",			25,		string.Empty));
		achievs.Add(new Achievment(2,  "RIFLEMAN",										"HIT 50 TIMES", 						"604-min",			50,		string.Empty));
		achievs.Add(new Achievment(2,  "SHOOTER",										"HIT 100 TIMES", 						"605-min",			100,	string.Empty));
		achievs.Add(new Achievment(2,  "MILITARY",										"HIT 250 TIMES", 						"606-min",			250,	string.Empty));
		achievs.Add(new Achievment(2,  "GUNNER",										"HIT 500 TIMES", 						"607-min",			500,	string.Empty));
		achievs.Add(new Achievment(2,  "MARKSMAN",										"HIT 750 TIMES", 						"608-min",			750,	string.Empty));
		achievs.Add(new Achievment(2,  "SNIPER",										"HIT 1000 TIMES", 						"609-min",			1000,	string.Empty));
		achievs.Add(new Achievment(2,  "SHARPSHOOTER",									"HIT 1500 TIMES", 						"610-min",			1500,	string.Empty));
		achievs.Add(new Achievment(2,  "DEADEYE",										"HIT 2000 TIMES", 						"611-min",			2000,	string.Empty));
		achievs.Add(new Achievment(2,  "WILHELM TELL",									"HIT 3000 TIMES", 						"612-min",			3000,	string.Empty));

		achievs.Add(new Achievment(3,  "ROUTINE",										"COMPLETE 10 HITS IN A ROW", 			"501-min",			10,		string.Empty));
		achievs.Add(new Achievment(3,  "REPETITIVE",									"COMPLETE 20 HITS IN A ROW", 			"502-min",			20,		string.Empty));
		achievs.Add(new Achievment(3,  "LONG-RUNNING",									"COMPLETE 30 HITS IN A ROW", 			"503-min",			30,		string.Empty));
		achievs.Add(new Achievment(3,  "LUCKY GUNNER",									"COMPLETE 40 HITS IN A ROW", 			"504-min",			40,		string.Empty));
		achievs.Add(new Achievment(3,  "MASTERMIND",									"COMPLETE 50 HITS IN A ROW", 			"505-min",			50,		string.Empty));
		achievs.Add(new Achievment(3,  "TRICKSTER",										"COMPLETE 75 HITS IN A ROW", 			"506-min",			75,		string.Empty));
		achievs.Add(new Achievment(3,  "CHEATER",										"COMPLETE 100 HITS IN A ROW", 			"507-min",			100,	string.Empty));
		achievs.Add(new Achievment(3,  "UNBELIEVABLE",									"COMPLETE 125 HITS IN A ROW", 			"508-min",			125,	string.Empty));
		achievs.Add(new Achievment(3,  "HOW?!",											"COMPLETE 150 HITS IN A ROW", 			"509-min",			150,	string.Empty));
		achievs.Add(new Achievment(3,  "INHUMAN",										"COMPLETE 200 HITS IN A ROW", 			"510-min",			200,	string.Empty));
		achievs.Add(new Achievment(3,  "DEMIGOD",										"COMPLETE 250 HITS IN A ROW", 			"511-min",			250,	string.Empty));
		achievs.Add(new Achievment(3,  "SENSEI",									 	"COMPLETE 500 HITS IN A ROW", 			"512-min",			500,	string.Empty));

		achievs.Add(new Achievment(4,  "COINCIDENCE, AM I RIGHT?", 						"DISCOVER 1 HIDDEN LEVEL", 				"704-min",			1,		string.Empty));
		achievs.Add(new Achievment(4,  "FOUND THE RULE?",								"DISCOVER 3 HIDDEN LEVELS", 			"706-min",			3,		string.Empty));
		achievs.Add(new Achievment(4,  "CRYPTOLOGIST",									"DISCOVER 5 HIDDEN LEVELS", 			"708-min",			5,		string.Empty));
		achievs.Add(new Achievment(4,  "BRAIN FULL OF IDEAS",							"DISCOVER 10 HIDDEN LEVELS", 			"710-min",			10,		string.Empty));
		// This target is read from LevelManager during Awake, so LevelManager's level data must
		// already be available.
		achievs.Add(new Achievment(4,  "SHERLOCK, IS THAT YOU?",						"DISCOVER ALL HIDDEN LEVELS", 			"712-min",			LevelManager.Instance.countHiddenLevels(),		string.Empty));

		achievs.Add(new Achievment(9,  "APPRENTICE",									"COMPLETE 3 LEVELS AT FIRST ATTEMPT", 	"one_try",			3,		string.Empty));
		achievs.Add(new Achievment(9,  "PROSPECT",										"COMPLETE 5 LEVELS AT FIRST ATTEMPT", 	"one_try",			5,		string.Empty));
		achievs.Add(new Achievment(9,  "HANDY",											"COMPLETE 10 LEVELS AT FIRST ATTEMPT", 	"one_try",			10,		string.Empty));
		achievs.Add(new Achievment(9,  "AGILE",											"COMPLETE 15 LEVELS AT FIRST ATTEMPT", 	"one_try",			15,		string.Empty));
		achievs.Add(new Achievment(9,  "SKILLED",										"COMPLETE 20 LEVELS AT FIRST ATTEMPT", 	"one_try",			20,		string.Empty));
		achievs.Add(new Achievment(9,  "CUNNING",										"COMPLETE 25 LEVELS AT FIRST ATTEMPT", 	"one_try",			25,		string.Empty));
		achievs.Add(new Achievment(9,  "MASTER HAND",									"COMPLETE 30 LEVELS AT FIRST ATTEMPT", 	"one_try",			30,		string.Empty));
		achievs.Add(new Achievment(9,  "BETTER THAN THE REST",							"COMPLETE 35 LEVELS AT FIRST ATTEMPT", 	"one_try",			35,		string.Empty));
		achievs.Add(new Achievment(9,  "NEAR PERFECT",									"COMPLETE 40 LEVELS AT FIRST ATTEMPT", 	"one_try",			40,		string.Empty));
		achievs.Add(new Achievment(9,  "IDEAL",											"COMPLETE 45 LEVELS AT FIRST ATTEMPT", 	"one_try",			45,		string.Empty));
		achievs.Add(new Achievment(9,  "SIMPLY THE BEST",								"COMPLETE 50 LEVELS AT FIRST ATTEMPT", 	"one_try",			50,		string.Empty));

		achievs.Add(new Achievment(5,  "CIRCLE FREAK",									"HIT AT LEAST 5 CIRCLES", 				"301-min",			5,		string.Empty));
		achievs.Add(new Achievment(5,  "CIRCLE ENJOYER",								"HIT AT LEAST 10 CIRCLES", 				"302-min",			10,		string.Empty));
		achievs.Add(new Achievment(5,  "CIRCLEMAN",										"HIT AT LEAST 25 CIRCLES",	 			"303-min",			25,		string.Empty));
		achievs.Add(new Achievment(5,  "CAPTAIN CIRCLE",								"HIT AT LEAST 50 CIRCLES", 				"304-min",			50,		string.Empty));
		achievs.Add(new Achievment(5,  "CIRCLE EXPERT",									"HIT AT LEAST 75 CIRCLES", 				"305-min",			75,		string.Empty));
		achievs.Add(new Achievment(5,  "CIRCLE VETERAN",								"HIT AT LEAST 100 CIRCLES",				"306-min",			100,	string.Empty));
		achievs.Add(new Achievment(5,  "CIRCLE SNIPER",									"HIT AT LEAST 150 CIRCLES", 			"307-min",			150,	string.Empty));
		achievs.Add(new Achievment(5,  "CIRCLE SEARCHER",								"HIT AT LEAST 250 CIRCLES",				"308-min",			250,	string.Empty));
		achievs.Add(new Achievment(5,  "CIRCLE SEEKER",									"HIT AT LEAST 350 CIRCLES", 			"309-min",			350,	string.Empty));
		achievs.Add(new Achievment(5,  "CIRCLE FINDER",									"HIT AT LEAST 500 CIRCLES", 			"310-min",			500,	string.Empty));
		achievs.Add(new Achievment(5,  "CIRCLE HUNTER",									"HIT AT LEAST 750 CIRCLES", 			"311-min",			750,	string.Empty));
		achievs.Add(new Achievment(5,  "MASTER OF CIRCLES",								"HIT AT LEAST 1000 CIRCLES",			"312-min",			1000,	string.Empty));

		achievs.Add(new Achievment(6,  "SQUARE FREAK",									"HIT AT LEAST 5 SQUARES", 				"401-min",			5,		string.Empty));
		achievs.Add(new Achievment(6,  "SQUARE ENJOYER",								"HIT AT LEAST 10 SQUARES", 				"402-min",			10,		string.Empty));
		achievs.Add(new Achievment(6,  "SQUAREMAN",										"HIT AT LEAST 25 SQUARES", 				"403-min",			25,		string.Empty));
		achievs.Add(new Achievment(6,  "CAPTAIN SQUARE",								"HIT AT LEAST 50 SQUARES", 				"404-min",			50,		string.Empty));
		achievs.Add(new Achievment(6,  "SQUARE EXPERT",									"HIT AT LEAST 75 SQUARES", 				"405-min",			75,		string.Empty));
		achievs.Add(new Achievment(6,  "SQUARE VETERAN",								"HIT AT LEAST 100 SQUARES", 			"406-min",			100,	string.Empty));
		achievs.Add(new Achievment(6,  "SQUARE SNIPER",									"HIT AT LEAST 150 SQUARES", 			"407-min",			150,	string.Empty));
		achievs.Add(new Achievment(6,  "SQUARE SEARCHER",								"HIT AT LEAST 250 SQUARES", 			"408-min",			250,	string.Empty));
		achievs.Add(new Achievment(6,  "SQUARE SEEKER",									"HIT AT LEAST 350 SQUARES", 			"409-min",			350,	string.Empty));
		achievs.Add(new Achievment(6,  "SQUARE FINDER",									"HIT AT LEAST 500 SQUARES", 			"410-min",			500,	string.Empty));
		achievs.Add(new Achievment(6,  "SQUARE HUNTER",									"HIT AT LEAST 750 SQUARES", 			"411-min",			750,	string.Empty));
		achievs.Add(new Achievment(6,  "MASTER OF SQUARES",								"HIT AT LEAST 1000 SQUARES", 			"412-min",			1000,	string.Empty));

		achievs.Add(new Achievment(7,  "TRIANGLE FREAK",								"HIT AT LEAST 5 TRIANGLES", 			"201-min",			5,		string.Empty));
		achievs.Add(new Achievment(7,  "TRIANGLE ENJOYER",								"HIT AT LEAST 10 TRIANGLES", 			"202-min",			10,		string.Empty));
		achievs.Add(new Achievment(7,  "TRIANGLEMAN",									"HIT AT LEAST 25 TRIANGLES", 			"203-min",			25,		string.Empty));
		achievs.Add(new Achievment(7,  "CAPTAIN TRIANGLE",								"HIT AT LEAST 50 TRIANGLES", 			"204-min",			50,		string.Empty));
		achievs.Add(new Achievment(7,  "TRIANGLE EXPERT",								"HIT AT LEAST 75 TRIANGLES", 			"205-min",			75,		string.Empty));
		achievs.Add(new Achievment(7,  "TRIANGLE VETERAN",								"HIT AT LEAST 100 TRIANGLES", 			"206-min",			100,	string.Empty));
		achievs.Add(new Achievment(7,  "TRIANGLE SNIPER",								"HIT AT LEAST 150 TRIANGLES", 			"207-min",			150,	string.Empty));
		achievs.Add(new Achievment(7,  "TRIANGLE SEARCHER",								"HIT AT LEAST 250 TRIANGLES", 			"208-min",			250,	string.Empty));
		achievs.Add(new Achievment(7,  "TRIANGLE SEEKER",								"HIT AT LEAST 350 TRIANGLES", 			"209-min",			350,	string.Empty));
		achievs.Add(new Achievment(7,  "TRIANGLE FINDER",								"HIT AT LEAST 500 TRIANGLES", 			"210-min",			500,	string.Empty));
		achievs.Add(new Achievment(7,  "TRIANGLE HUNTER",								"HIT AT LEAST 750 TRIANGLES", 			"211-min",			750,	string.Empty));
		achievs.Add(new Achievment(7,  "MASTER OF TRIANGLES",							"HIT AT LEAST 1000 TRIANGLES", 			"212-min",			1000,	string.Empty));

		achievs.Add(new Achievment(10, "LIKE THIS ONE?",								"COMPLETE 1 LEVEL MORE THAN ONCE", 		"more_than_one01",	1,		string.Empty));
		achievs.Add(new Achievment(10, "MORE GOOD LEVELS?",								"COMPLETE 5 LEVELS MORE THAN ONCE", 	"more_than_one02",	5,		string.Empty));
		achievs.Add(new Achievment(10, "BOREDOM?",										"COMPLETE 10 LEVELS MORE THAN ONCE", 	"more_than_one03",	10,		string.Empty));
		achievs.Add(new Achievment(10, "OR GREAT LEVEL DESIGN?",						"COMPLETE 25 LEVELS MORE THAN ONCE", 	"more_than_one04",	25,		string.Empty));
		achievs.Add(new Achievment(10, "AT LEAST 50 IS WELL DONE",						"COMPLETE 50 LEVELS MORE THAN ONCE", 	"more_than_one05",	50,		string.Empty));
		achievs.Add(new Achievment(10, "AREN’T YOU ADDICTED?",							"COMPLETE 75 LEVELS MORE THAN ONCE", 	"more_than_one06",	75,		string.Empty));
		achievs.Add(new Achievment(10, "WAITING TO SEE THE DOC?",						"COMPLETE 100 LEVELS MORE THAN ONCE", 	"more_than_one07",	100,	string.Empty));
		achievs.Add(new Achievment(10, "MAN, YOU ARE A MACHINE",						"COMPLETE 150 LEVELS MORE THAN ONCE", 	"more_than_one08",	150,	string.Empty));
		achievs.Add(new Achievment(10, "PASS THE GAME TWICE",							"COMPLETE ALL LEVELS MORE THAN ONCE", 	"more_than_one09",	200,	string.Empty));
					
		achievs.Add(new Achievment(11, "DECENT TIME",									"IMPROVE THE BEST TIME AT 1 RANK LEVEL", 			"beat_time",	1,		string.Empty));
		achievs.Add(new Achievment(11, "SELF-IMPROVEMENT",								"IMPROVE THE BEST TIME AT 3 RANK LEVELS", 			"beat_time",	3,		string.Empty));
		achievs.Add(new Achievment(11, "COMPETITOR",									"IMPROVE THE BEST TIME AT 5 RANK LEVELS", 			"beat_time",	5,		string.Empty));
		achievs.Add(new Achievment(11, "CONTESTANT",									"IMPROVE THE BEST TIME AT 10 RANK LEVELS", 			"beat_time",	10,		string.Empty));
		achievs.Add(new Achievment(11, "SPORTSMAN",										"IMPROVE THE BEST TIME AT 20 RANK LEVELS", 			"beat_time",	20,		string.Empty));
		achievs.Add(new Achievment(11, "RACER",											"IMPROVE THE BEST TIME AT 30 RANK LEVELS",				"beat_time",	30,		string.Empty));
		// As with the hidden-level entry, this target is LevelManager's rank-level count at
		// startup.
		achievs.Add(new Achievment(11, "WORLD CHAMPION",								"IMPROVE THE BEST TIME AT ALL RANK LEVELS", 		"beat_time",	LevelManager.Instance.countRankLevels(),	string.Empty));
					
		achievs.Add(new Achievment(12, "SCREENSHOOTER",									"SHARE SCREENSHOT", 					"share_gameplay",	1,	string.Empty));

		achievs.Add(new Achievment(13, "STATISTICIAN",									"SHARE STATISTICS", 					"share_stats",		1,	string.Empty));
					
		achievs.Add(new Achievment(14, "REWIND",								 		"REWIND WRONG SHOT USING UNDO", 		"undo_master",		1,		string.Empty));
		achievs.Add(new Achievment(14, "THROWBACK",								 		"REWIND 10 WRONG SHOTS USING UNDO", 	"undo_master",		10,		string.Empty));
		achievs.Add(new Achievment(14, "BACK TO THE… PAST",								"REWIND 50 WRONG SHOTS USING UNDO", 	"undo_master",		50,		string.Empty));
		achievs.Add(new Achievment(14, "MISTAKES DON’T MATTER",							"REWIND 100 WRONG SHOTS USING UNDO", 	"undo_master",		100,	string.Empty));
		achievs.Add(new Achievment(14, "TIME MACHINE",									"REWIND 250 WRONG SHOTS USING UNDO", 	"undo_master",		250,	string.Empty));
					
		achievs.Add(new Achievment(15, "VIEWER",										"WATCH VIDEO AD", 						"video_master",		1,		string.Empty));
		achievs.Add(new Achievment(15, "MOVIEGOER",										"WATCH 10 VIDEO ADS", 					"video_master",		10,		string.Empty));
		achievs.Add(new Achievment(15, "FILM BUFF",										"WATCH 50 VIDEO ADS", 					"video_master",		50,		string.Empty));
		achievs.Add(new Achievment(15, "HOME CINEMA",									"WATCH 100 VIDEO ADS", 					"video_master",		100,	string.Empty));
		achievs.Add(new Achievment(15, "THE TOAST OF HOLLYWOOD",						"WATCH 250 VIDEO ADS", 					"video_master",		250,	string.Empty));
	}


	private void setShieldsValues()
	{
		for(int i = 0; i < achievs.Count; i++)
		{
			Achievment ac = achievs [i];

			// Categories above 7 are skipped, leaving their ShieldValue as the Achievment
			// constructor set it.
			if(ac.CategoryID > 7) continue;

			// Takes the two characters after the first: "612-min" gives "12" and shield value 12,
			// "101-min" gives 1. The name must be at least three characters long, since only
			// FormatException is caught.
			string shieldName = ac.Shield.Substring(1, 2);
			
			try
			{
				int shieldVal = int.Parse(shieldName);
				ac.ShieldValue = shieldVal;
			}
			catch (FormatException)
			{
				// A name whose two characters are not digits keeps its existing ShieldValue.
				continue;
			}
		}
	}


	private void setCategoryOrderList()
	{
		// A category is added each time the ID changes between neighbouring entries, giving 8, 1,
		// 2, 3, 4, 9, 5, 6, 7 and then 10 to 15 for the current list; a category split into
		// separate runs would appear more than once. Starting from 0 works because no entry uses
		// category 0.
		categoryOrder = new List<int>();
		int lastCategoryID = 0;

		for(int i = 0; i < achievs.Count; i++)
		{
			Achievment ac = achievs [i];

			if(ac.CategoryID != lastCategoryID)
			{
				categoryOrder.Add(ac.CategoryID);
				lastCategoryID = ac.CategoryID;
			}
		}
	}



	//Обнуление ачивок, при сбросе прогресса
	public void resetGameProgress()
	{
		// Only the achievement flags are cleared; the next actualizeAchievments call recomputes
		// from LevelManager's totals, so those must be reset too or achievements complete again,
		// this time as fresh.
		for(int i = 0; i < achievs.Count; i++)
		{
			Achievment ac = achievs[i];
			
			ac.Completed = false;
			ac.Counter = 0;
			ac.FreshCompleted = false;
		}
	}


	//Отключить риббон "Новое"
	public void switchOffFreshCompleted(int catID, int rangeComplete)
	{
		// Identifies an entry by category and target, clearing only the first match in list order.
		for(int i = 0; i < achievs.Count; i++)
		{
			Achievment ac = achievs[i];

			if(ac.CategoryID == catID && ac.RangeForComplete == rangeComplete)
			{
				ac.FreshCompleted = false;
				break;
			}
		}
	}

	//МЕТОДЫ ИНИЦИАЛИЗАЦИИ ИЗОБРАЖЕНИЙ
	//при запуске игры, запускаются методы, вызывающие как
	//собственно загрузку изображений, так и их формирование, чтобы
	//впоследствии вывести их используя такие методы, как
	//getShieldsByIdx

	//инициализация ачивочных щитов
	private void initShieldsImages()
	{
		// Category 8 and up take sprites from the Achievs resource folder and lower categories
		// from Shields; shields[i] lines up with achievs[i]. Entries sharing a name, such as all
		// "one_try" ones, each load the same asset, and a name with no asset leaves a null sprite.
		for(int i = 0; i < achievs.Count; i++)
		{
			Achievment ac = achievs[i];

			if(ac.CategoryID >= 8)
			{
				shields[i] = Resources.Load<Sprite>("Achievs/" + ac.Shield);
			}
			else
			{
				shields[i] = Resources.Load<Sprite> ("Shields/" + ac.Shield);
			}
		}
	}

	//МЕТОДЫ ДЛЯ ВЫВОДА ИЗОБРАЖЕНИЙ СОХРАНЁННЫХ В ПАМЯТИ
	//входящий параметр: индекс в массиве загруженных изображений

	//возвращает загруженные в память изображения щитов
	public Sprite getShieldsByIdx(int shieldIdx)
	{
		// shieldIdx is a position in the achievement list, from 0 to 126 for the current list; no
		// range check is made here.
		return shields[shieldIdx];
	}
}
