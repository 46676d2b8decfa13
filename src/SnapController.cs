/*
 * Sets the shared LevelsOnDemandView.dragging flag to true when a drag begins here and to false
 * when it ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using EnhancedUI.EnhancedScroller;

public class SnapController : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
		public EnhancedScroller scroller;

		public void OnBeginDrag (PointerEventData data)
		{
				LevelsOnDemandView.dragging = true;
		}

		public void OnEndDrag (PointerEventData data)
		{
				LevelsOnDemandView.dragging = false;
		}
}
