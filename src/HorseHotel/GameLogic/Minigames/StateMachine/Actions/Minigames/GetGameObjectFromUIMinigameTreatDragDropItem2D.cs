/*
 * When the state is entered, reads the item settings held in the treat parameter and writes that
 * item's 3D prefab to a game object parameter.
 */
using HorseHotel.GameLogic.Items;
using HorseHotel.UI.Menus;
using HorseHotel.UI.Menus.MinigameBrush;
using elbeRo.UI.UGUI;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
	[AddComponentMenu("HorseHotel/Minigame/Get GameObject from Treat DragDropItem")]
	public sealed class GetGameObjectFromUIMinigameTreatDragDropItem2D : AbstractAction
	{
		[SerializeField]
		private ObjectParameter treatItem;

		[SerializeField]
		private GameObjectParameter resultGameObject;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// If the treat parameter is empty, resultGameObject keeps its earlier value.
			if (treatItem.Value != null)
			{
				ItemSettings Item = treatItem.Value as ItemSettings;
				resultGameObject.Value = Item.Prefab3DItem;
			}
		}
	}
}
