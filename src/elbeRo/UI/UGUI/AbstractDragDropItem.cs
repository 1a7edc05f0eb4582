using System.Collections.Generic;
using elbeRo.General;
using UnityEngine;
using UnityEngine.EventSystems;

namespace elbeRo.UI.UGUI
{
	/// <summary>
	/// An item the player drags; while dragged it is listed in DraggedItems.
	/// </summary>
	public abstract class AbstractDragDropItem : CachedMonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		#region Members
		private static readonly List<AbstractDragDropItem> draggedItems = new List<AbstractDragDropItem>();

		private bool interactable = true;
		#endregion
		#region Properties
		/// <summary>
		/// The items being dragged now. An item disabled or destroyed has ended its drag, as Unity
		/// ends a drag whose object goes away, and is dropped from the list.
		/// </summary>
		public static List<AbstractDragDropItem> DraggedItems
		{
			get
			{
				draggedItems.RemoveAll(item => !(item && item.isActiveAndEnabled));
				return draggedItems;
			}
		}

		public static bool IsAnyDrag
		{
			get { return DraggedItems.Count > 0; }
		}

		public virtual bool Interactable
		{
			get { return interactable; }
			set { interactable = value; }
		}
		#endregion

		#region MonoBehaviour
		/// <summary>
		/// An item enabled again is not dragged: its drag ended when it was disabled.
		/// </summary>
		protected override void OnEnable()
		{
			base.OnEnable();
			draggedItems.Remove(this);
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Lists the item as dragged when it is interactable.
		/// </summary>
		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (Interactable && !draggedItems.Contains(this)) {
				draggedItems.Add(this);
			}
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
		}

		/// <summary>
		/// Removes the item from the dragged ones; eventData is null when the drag is cancelled by
		/// code.
		/// </summary>
		public virtual void OnEndDrag(PointerEventData eventData)
		{
			draggedItems.Remove(this);
		}
		#endregion
	}
}
