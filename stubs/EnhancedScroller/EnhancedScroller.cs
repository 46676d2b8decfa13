// Stand-in for the EnhancedScroller list plug-in (EnhancedUI.EnhancedScroller): a real recycling
// list. The delegate gives the count, each cell's size and its view; views are made from the prefab
// the controller passes (and recycled) for the part of the list inside the viewport.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EnhancedUI
{
	/// <summary>The scripts only import this namespace.</summary>
	public class SmallList<T> : List<T> { }
}

namespace EnhancedUI.EnhancedScroller
{
	public interface IEnhancedScrollerDelegate
	{
		int GetNumberOfCells(EnhancedScroller scroller);
		float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
		EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
	}

	public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);

	public class EnhancedScrollerCellView : MonoBehaviour
	{
		public int dataIndex;
		public bool active;
		internal EnhancedScrollerCellView prefab;
	}

	public class EnhancedScroller : MonoBehaviour
	{
		public enum TweenType { immediate }

		IEnhancedScrollerDelegate scrollerDelegate;
		bool reloadPending;
		readonly List<EnhancedScrollerCellView> visible = new List<EnhancedScrollerCellView>();
		readonly List<EnhancedScrollerCellView> recycled = new List<EnhancedScrollerCellView>();
		readonly List<float> offsets = new List<float>();

		public CellViewVisibilityChangedDelegate cellViewVisibilityChanged;
		/// <summary>The viewport's height in the list's units.</summary>
		const float viewportSize = 1000;
		float scrollPosition;

		public IEnhancedScrollerDelegate Delegate
		{
			get => scrollerDelegate;
			set { scrollerDelegate = value; reloadPending = true; }
		}

		/// <summary>The cells now in view, in list order.</summary>
		public IReadOnlyList<EnhancedScrollerCellView> VisibleCells => visible;

		void Update()
		{
			if (reloadPending) ReloadData();
		}

		public void ReloadData()
		{
			reloadPending = false;
			foreach (var cell in visible.ToList()) Recycle(cell);
			visible.Clear();
			offsets.Clear();
			if (scrollerDelegate == null) return;
			float total = 0;
			int count = scrollerDelegate.GetNumberOfCells(this);
			for (int i = 0; i < count; i++)
			{
				offsets.Add(total);
				total += scrollerDelegate.GetCellViewSize(this, i);
			}
			offsets.Add(total);
			scrollPosition = Clamp(scrollPosition);
			Refresh();
		}

		float Clamp(float pos) => Mathf.Min(new[] { System.Math.Max(0, pos), System.Math.Max(0, offsets.LastOrDefault() - viewportSize) });

		/// <summary>
		/// Only dataIndex and scrollerOffset are used. cellOffset, useSpacing and the tween
		/// settings are ignored, so the jump is always immediate and puts the cell's start at the
		/// offset point.
		/// </summary>
		public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0, float cellOffset = 0, bool useSpacing = true,
			TweenType tweenType = TweenType.immediate, float tweenTime = 0, bool jumpComplete = false)
		{
			if (reloadPending) ReloadData();
			if (dataIndex < 0 || dataIndex >= offsets.Count - 1) return;
			scrollPosition = Clamp(offsets[dataIndex] - scrollerOffset * viewportSize);
			Refresh();
		}

		/// <summary>
		/// Cells count as in view against a fixed 1000-unit window and are given no position.
		/// EnhancedScroller measures its ScrollRect and lays the cells out inside it.
		/// </summary>
		void Refresh()
		{
			var inView = new List<int>();
			for (int i = 0; i + 1 < offsets.Count; i++)
				if (offsets[i + 1] > scrollPosition && offsets[i] < scrollPosition + viewportSize) inView.Add(i);
			foreach (var cell in visible.Where(c => !inView.Contains(c.dataIndex)).ToList())
			{
				visible.Remove(cell);
				Recycle(cell);
			}
			foreach (int i in inView.Where(i => visible.All(c => c.dataIndex != i)))
			{
				var cell = scrollerDelegate.GetCellView(this, i, i);
				if (cell == null) continue;
				cell.dataIndex = i;
				cell.active = true;
				cell.gameObject.SetActive(true);
				visible.Add(cell);
				cellViewVisibilityChanged?.Invoke(cell);
			}
			visible.Sort((a, b) => a.dataIndex.CompareTo(b.dataIndex));
		}

		void Recycle(EnhancedScrollerCellView cell)
		{
			cell.active = false;
			cellViewVisibilityChanged?.Invoke(cell);
			cell.gameObject.SetActive(false);
			recycled.Add(cell);
		}

		public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
		{
			var cell = recycled.FirstOrDefault(c => c && c.prefab == cellPrefab);
			if (cell != null) recycled.Remove(cell);
			else
			{
				cell = Instantiate(cellPrefab);
				cell.prefab = cellPrefab;
				cell.transform.SetParent(transform, false);
			}
			return cell;
		}
	}
}
