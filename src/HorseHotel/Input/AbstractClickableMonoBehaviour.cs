/*
 * Base class for clickable scene objects. It forwards a click to HandleClickEvent only when the
 * pointer was not dragged far and ValidateClick allows it. The drag handlers record the drag start
 * point and whether a drag is in progress.
 */
using elbeRo.General;
using elbeRo.UI.Window;
using UnityEngine;
using UnityEngine.EventSystems;

namespace HorseHotel.Input
{
	public abstract class AbstractClickableMonoBehaviour : CachedMonoBehaviour, IPointerClickHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
	{
		// Public Properties

		public bool IsInteractable { get { return isInteractable; } set { isInteractable = value; } }

		// Field

		private bool currentlyDragging = false;

		private Vector2 dragStartPosition = Vector2.zero;

		// Fields

		private bool isInteractable = true;

		// IPointerClickHandler (Public) Methode

		public void OnPointerClick(PointerEventData eventData)
		{
			// A click still counts when a drag is flagged, if the pointer moved less than 10
			// pixels (squared distance under 100). Example: from (0,0) to (6,7) gives 85 and
			// counts, while (6,8) gives 100 and is ignored.
			if (!currentlyDragging || (eventData.position - dragStartPosition).sqrMagnitude < 100F)
			{
				if (ValidateClick(eventData))
				{
					HandleClickEvent(eventData);
				}
			}
		}

		// Public Methods

		public abstract void HandleClickEvent(PointerEventData eventData);

		public virtual bool ValidateClick(PointerEventData eventData)
		{
			// Clicks are blocked while a minigame is running, during a menu transition, or when
			// the object is not interactable.
			return GameLogic.Minigames.MinigameRuntimeManager.Current == null &&
				   !MenuManager.Instance.IsPendingTransition &&
				   IsInteractable;
		}

		// IBeginDragHandler (Public) Methodes

		public void OnBeginDrag(PointerEventData eventData)
		{
			// Saved so OnPointerClick can measure how far the pointer moved.
			dragStartPosition = eventData.position;

			currentlyDragging = true;
		}

		// IDragHandler (Public) Methodes

		public void OnDrag(PointerEventData eventData)
		{
		}

		// IEndDragHandler (Public) Methodes

		public void OnEndDrag(PointerEventData eventData)
		{
			currentlyDragging = false;
		}
	}
}
