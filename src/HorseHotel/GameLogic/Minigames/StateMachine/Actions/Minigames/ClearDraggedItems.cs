/*
 * When the state is entered and a drag is in progress, ends each drag and destroys each dragged
 * item's game object, each step only if its option is set. It then empties the shared
 * dragged-items list.
 */
using elbeRo.Attributes;
using elbeRo.StateMachine.Parameters;
using elbeRo.UI.UGUI;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
	[AddComponentMenu("HorseHotel/Minigame/Clear Dragged Items")]
	public sealed class ClearDraggedItems : AbstractAction
	{
		[SerializeField]
		private BoolParameter destroyItems = true;

		[SerializeField]
		private BoolParameter cancelDrag = false;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			if (AbstractDragDropItem.IsAnyDrag)
			{
				// Walking from the end keeps the remaining indices valid even if an item leaves
				// the list during OnEndDrag.
				for (int i = AbstractDragDropItem.DraggedItems.Count - 1; i >= 0; i--)
				{
					AbstractDragDropItem DragDropItem = AbstractDragDropItem.DraggedItems[i];

					if (cancelDrag.Value)
					{
						DragDropItem.OnEndDrag(null);
					}

					if (destroyItems)
					{
						Destroy(DragDropItem.cachedGameObject);
					}
				}

				AbstractDragDropItem.DraggedItems.Clear();
			}
		}
	}
}
