using System.Collections.Generic;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

public class LeaderScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{

	private List<LeaderboardData> _data;
	public EnhancedScroller myScroller;

	//headers
	public EnhancedScrollerCellView CategoryHeaderPrefab;

	public EnhancedScrollerCellView normalSlotPrefab;
	public EnhancedScrollerCellView normalSlotNotAvailPrefab;
	public EnhancedScrollerCellView timeSlotPrefab;
	public EnhancedScrollerCellView timeSlotNotAvailPrefab;

	private List<LeadResult> _leadResults;

	// Use this for initialization
	void Start ()
	{

		_data = new List<LeaderboardData>();
		_leadResults = new List<LeadResult>();

		_data.Add(new CategoryHeaderData(){leftText="GLOBAL",rightText="RESULT"});

		//global slots
		var val = getValueToShow(0);
		_data.Add(new SlotData(){desc="COMPLETED LEVELS",value=val.ToString(),available=true,leaderboard="completed_levels"});
		// Zero stats are never queued, so a player with no progress submits nothing for the global
		// boards.
		if(val > 0){
			_leadResults.Add(new LeadResult("Completed levels", "completed_levels",true, val));
		}

		val = getValueToShow(1);
		_data.Add(new SlotData(){desc="TOTAL SHOTS",value=val.ToString(),available=true,leaderboard="total_shots"});
		if(val > 0){
			_leadResults.Add(new LeadResult("Total shots", "total_shots",true, val));
		}

		val = getValueToShow(2);
		_data.Add(new SlotData(){desc="TOTAL HITS",value=val.ToString(),available=true,leaderboard="total_hits"});
		if(val > 0){
			_leadResults.Add(new LeadResult("Total hits", "total_hits",true, val));
		}

		val = getValueToShow(3);
		_data.Add(new SlotData(){desc="MOST HITS IN A ROW",value=val.ToString(),available=true,leaderboard="most_hits_in_a_row"});
		if(val > 0){
			_leadResults.Add(new LeadResult("Most hits in a row", "most_hits_in_a_row",true, val));
		}

		val = getValueToShow(4);
		_data.Add(new SlotData(){desc="PASSED AT FIRST ATTEMPT",value=val.ToString(),available=true,leaderboard="passed_at_first_attempt"});
		if(val > 0){
			_leadResults.Add(new LeadResult("Passed at first attempt", "passed_at_first_attempt",true, val));
		}


		_data.Add(new CategoryHeaderData(){leftText="RANGES",rightText="TOTAL SHOTS"});
		
		//level ranges
		for(int i = 1; i <= 8; i++)
		{

			// Range i covers 25 levels: i=1 gives 1-25, i=8 gives 176-200, so the eight ranges
			// span levels 1 to 200.
			var desc = "LEVELS " + ((i-1) * 25 + 1) + "-" + ((i) * 25);
			// The leaderboard id joins the bounds with no separator, so range 1 gives
			// "shots_to_complete_levels_125", while the store name keeps the dash ("1-25").
			var leaderId = "shots_to_complete_levels_" + ((i-1) * 25 + 1) + "" + ((i) * 25);
			var storeName = "Shots to complete levels " + ((i-1) * 25 + 1) + "-" + ((i) * 25);
			// A range only gets a shot total and a leaderboard entry once the range check passes;
			// otherwise the slot shows an empty value and uses the not-available view.
			var available = LevelManager.Instance.checkAllPassedLevelsFromRange(i);
			var value = "";
			if(available){
				var sum = LevelManager.Instance.countAllShotsFromPassedLevelsFromRange(i);
				value = sum.ToString();
				// Shot totals are marked less-is-better, so only a lower total than the stored
				// score gets submitted.
				_leadResults.Add(new LeadResult(storeName, leaderId,false, sum));
			}


			_data.Add(new SlotData(){desc=desc,value=value,available=available,leaderboard=leaderId});
		}




		//rank best slots
		_data.Add(new CategoryHeaderData(){leftText="BEST TIMES",rightText="TIME"});
		
		var rankLevels = LevelManager.getRankLevels();
		for(int i = 0; i < rankLevels.Count; i++)
		{
			var rankLvl = rankLevels[i];
			var available = LevelManager.Instance.levelAvailable(rankLvl);
			var value = "";
			if(available){
				var bestTime = LevelManager.Instance.getBestTimeForRankLevel(rankLvl);
				// Best times are submitted as whole milliseconds, truncated: 12.3456 s becomes
				// 12345. The slot text keeps the raw seconds.
				var sum = (long)Mathf.Floor(bestTime * 1000);
				// A best time of zero or less counts as no time yet: it shows "---" and nothing is
				// queued for submission.
				if(bestTime > 0){
					value = bestTime.ToString()+"s";
					_leadResults.Add(new LeadResult("Level "+rankLvl+" best times" , "level_" + rankLvl + "_best_times", false, sum));

				}else{
					value = "---";
				}

			}
			_data.Add(new SlotData(){level = rankLvl,desc="LEVEL "+rankLvl,value=value,available=available,bestTimeSlot=true,leaderboard="level_" + rankLvl + "_best_times"});
		}

		
		// The delegate is set only after _data is complete, because the scroller asks for cell
		// counts and sizes through it.
		myScroller.Delegate = this;


		AnalyticsManager.sendDesignEvent("gui:leaderboards");
		// This runs once per screen load and compares every queued result against the stored
		// score.
		synchronizeLeaderboards();

	}

	//class to hold info about data from which to get best / worst and leaderboard name
	private class LeadResult
	{
		public string leaderboardName = string.Empty;
		public string leaderboardGP = string.Empty;
		public bool moreIsBetter = true;
		public long value;

		public LeadResult(string name, string leadGP, bool moreBetter, long val)
		{
			leaderboardName = name;
			leaderboardGP = leadGP;
			moreIsBetter = moreBetter;
			value = val;
		}
	}
	
	//synchronize current score with the one on Google, we send every missing or better score to google
	private void synchronizeLeaderboards()
	{
		foreach (var leadResult in _leadResults)
		{

			// Lookup uses the display name (leaderboardName), but submission uses "leaderboard_"
			// plus leaderboardGP; both must match the same board.
			var  oldVal = PlayStoreManager.Instance.findLeaderboardScoreForName(leadResult.leaderboardName);

			// -1 is treated as "no stored score", so an equal stored value skips submission while
			// a missing one always submits.
			if(oldVal != -1 && oldVal == leadResult.value){
				//the old value is up to date, do nothing
			}else{
				if(leadResult.moreIsBetter)
				{
					if(oldVal == -1 || oldVal < leadResult.value)
					{
						//new value is better than old one or have nothing to compare with, update leaderboard
						PlayStoreManager.Instance.submitScoreForLeaderboard("leaderboard_"+leadResult.leaderboardGP, leadResult.value);
					}else{
						//nothing to update
					}

				}else{
					if(oldVal == -1 ||  oldVal > leadResult.value){
						//new value is better than old one, update leaderboard
						PlayStoreManager.Instance.submitScoreForLeaderboard("leaderboard_"+leadResult.leaderboardGP, leadResult.value);
					}else{
						//nothing to update
					}
				}

			}
		}
	}
	

	#region EnhancedScroller Handlers

	/// <summary>
	/// This tells the scroller the number of cells that should have room allocated. This should be the length of your data array.
	/// </summary>
	/// <param name="scroller">The scroller that is requesting the data size</param>
	/// <returns>The number of cells</returns>
	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		// in this example, we just pass the number of our data elements
		return _data.Count;
	}

	/// <summary>
	/// This tells the scroller what the size of a given cell will be. Cells can be any size and do not have
	/// to be uniform. For vertical scrollers the cell size will be the height. For horizontal scrollers the
	/// cell size will be the width.
	/// </summary>
	/// <param name="scroller">The scroller requesting the cell size</param>
	/// <param name="dataIndex">The index of the data that the scroller is requesting</param>
	/// <returns>The size of the cell</returns>
	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		LeaderboardData data = _data[dataIndex];
		// Header rows are 70 units tall and every other row 90; these sizes must match the prefabs
		// or rows overlap.
		if(data as CategoryHeaderData != null){
			return 70;
		}else if(data as SlotData != null){
			return 90;
		}
		return 90;
	}

	/// <summary>
	/// Gets the cell to be displayed. You can have numerous cell types, allowing variety in your list.
	/// Some examples of this would be headers, footers, different row component layouts, etc.
	/// </summary>
	/// <param name="scroller">The scroller requesting the cell</param>
	/// <param name="dataIndex">The index of the data that the scroller is requesting</param>
	/// <param name="cellIndex">The index of the list. This will likely be different from the dataIndex if the scroller is looping</param>
	/// <returns>The cell for the scroller to use</returns>
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		// first, we get a cell from the scroller by passing a prefab.
		// if the scroller finds one it can recycle it will do so, otherwise
		// it will create a new cell.

		SlotView cellView = null;
		LeaderboardData data = _data[dataIndex];
		// The view type depends on the row kind, best-time flag and availability; each prefab must
		// carry the matching view component, or the cast yields null and SetData throws.
		if(data as CategoryHeaderData != null){
			cellView = scroller.GetCellView(CategoryHeaderPrefab) as CategoryHeaderView;
		}else if(data as SlotData != null){
			SlotData sData = data as SlotData;
			if(!sData.bestTimeSlot){
				if(sData.available)
					cellView = scroller.GetCellView(normalSlotPrefab) as NormalSlotAvailView;
				else
					cellView = scroller.GetCellView(normalSlotNotAvailPrefab) as NormalSlotNotAvailView;
			}else{
				if(sData.available)
					cellView = scroller.GetCellView(timeSlotPrefab) as TimeSlotAvailView;
				else
					cellView = scroller.GetCellView(timeSlotNotAvailPrefab) as TimeSlotNotAvailView;
			}
		}
		
		// in this example, we just pass the data to our cell's view which will update its UI
		cellView.SetData(_data[dataIndex]);
		
		// return the cell to the scroller
		return cellView;
	}

	#endregion

	//get the value to show for the given stat
	private int getValueToShow(int idx)
	{
		// Index order must match the order of the global slots in Start; any index outside 0-4
		// returns 0, which shows "0" and is never submitted.
		if(idx  == 0){
			return LevelManager.Instance.sumPassedLevels();
		}else if(idx == 1){
			return LevelManager.Instance.sumShots();
		}else if(idx == 2){
			return LevelManager.Instance.sumHits();
		}else if(idx == 3){
			return LevelManager.Instance.getMostHitsInRow();
		}else if(idx == 4){
			return LevelManager.Instance.sumLevelsPassedFirstAttempt();
		}
		return 0;
	}
	
	//go back to main menu
	public void backToMenu()
	{
		MusicController.Instance.playClickClip();
		Application.LoadLevel("MainMenu");
	}
}
