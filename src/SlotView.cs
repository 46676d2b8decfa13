using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// Base cell for leaderboard rows; subclasses override SetData to fill their fields.
/// </summary>
public class SlotView : EnhancedScrollerCellView
{
		protected LeaderboardData _data;

		/* set data and fill fields with data */

		public virtual void SetData (LeaderboardData data)
		{
				this._data = data;
		}
}
