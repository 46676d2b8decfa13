/*
 * Builds a fixed list of credit entries in Start and feeds it to an EnhancedScroller as that
 * scroller's delegate. The scroller asks for the cell count, each cell's height and a view for
 * each data index. Headers and slots are told apart by their runtime type and are drawn from
 * separate prefabs. The delegate is assigned only after the list is filled, so the callbacks index
 * into a populated list.
 */
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

public class AboutScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
	/// <summary>
	/// Mixed list of AboutHeader and AboutSlot entries; list order is the on-screen order.
	/// </summary>
	private List<AboutData> _data;

	//scroller references
	public EnhancedScroller myScroller;
	public EnhancedScrollerCellView aboutHeaderPrefab;
	public EnhancedScrollerCellView aboutHeaderLongPrefab;
	public EnhancedScrollerCellView aboutSlotPrefab;

	void Start(){
		_data = new List<AboutData>();
		// isShort selects aboutHeaderPrefab in GetCellView; headers left without it, like the
		// second one, use aboutHeaderLongPrefab.
		_data.Add(new AboutHeader(){headerText = "CREW", isShort = true});
		_data.Add(new AboutSlot(){content = "PETER NOVAK"});
		_data.Add(new AboutSlot(){content = "MARK HOLDEN"});
		_data.Add(new AboutSlot(){content = "ERIC HOLDEN"});
		_data.Add(new AboutSlot(){content = "LUKE NOVAK"});
		_data.Add(new AboutSlot(){content = "OSCAR BRANDT"});
		_data.Add(new AboutHeader(){headerText = "SPECIAL THANKS"});
		_data.Add(new AboutSlot(){content = "ANNA HOLDEN"});
		_data.Add(new AboutSlot(){content = "FELIX RAND"});
		_data.Add(new AboutSlot(){content = "MARIA NOVAK"});
		_data.Add(new AboutSlot(){content = "CLARA WEST"});
		_data.Add(new AboutSlot(){content = "NINA STONE"});
		_data.Add(new AboutHeader(){headerText = "MUSIC", isShort = true});
		_data.Add(new AboutSlot(){content = "MAIN THEME - SAMUEL GREY ARCHER"});
		_data.Add(new AboutSlot(){content = "http://www.composer.example"});

		//init the scroller
		myScroller.Delegate = this;
	}

	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return _data.Count;
	}

	/// <summary>
	/// Headers are 70 tall and slots 60; any other AboutData subtype falls back to 60 too.
	/// </summary>
	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		if(_data[dataIndex] is AboutHeader)
			return 70;
		else if(_data[dataIndex] is AboutSlot)
			return 60;
		else
			return 60;
	}

	/// <summary>
	/// Only dataIndex is used. The scroller supplies a view built from the given prefab, which is
	/// cast to the matching view type and filled from the entry.
	/// </summary>
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		if(_data[dataIndex] is AboutHeader){
			AboutHeader item = _data[dataIndex] as AboutHeader;
			AboutHeaderView cellView;
			if(item.isShort)
				cellView = scroller.GetCellView(aboutHeaderPrefab) as AboutHeaderView;
			else
				cellView = scroller.GetCellView(aboutHeaderLongPrefab) as AboutHeaderView;
			cellView.SetData(item);
			return cellView;
		}else if(_data[dataIndex] is AboutSlot){
			AboutSlot item = _data[dataIndex] as AboutSlot;
			AboutSlotView cellView = scroller.GetCellView(aboutSlotPrefab) as AboutSlotView;
			cellView.SetData(item);
			return cellView;
		}else
			return null;
	}

}
