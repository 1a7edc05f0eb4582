using elbeRo.UI.UGUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace HorseHotel.Input
{
	/// <summary>
	/// A UI item the player drags: it follows the pointer while dragged and is listed in
	/// DraggedItems.
	/// </summary>
	public class DragDropItem2D : AbstractDragDropItem
	{
		[SerializeField]
		private Color inactiveColor = new Color(0.5f, 0.5f, 0.5f, 1f);

		public override void OnDrag(PointerEventData eventData)
		{
			base.OnDrag(eventData);

			if (Interactable && DraggedItems.Contains(this))
			{
				cachedTransform.position += (Vector3)eventData.delta;
			}
		}

		/// <summary>
		/// Active makes the item draggable with its own colour; Inactive greys it out.
		/// </summary>
		public void ToggleUIActivation(DragDropItemStatus status)
		{
			Interactable = status == DragDropItemStatus.Active;

			Image image = GetComponent<Image>();
			if (image)
			{
				image.color = Interactable ? Color.white : inactiveColor;
			}
		}
	}
}
