/*
 * When the state is entered, stores the drag-drop item at the given index of the medicine minigame
 * menu singleton in an instance parameter. The action is also marked as a tutorial state machine
 * action.
 */
using HorseHotel.GameLogic.World.Tutorial.Actions;
using HorseHotel.UI.Menus;
using HorseHotel.UI.Menus.MinigameMedicine;
using HorseHotel.UI.Menus.MinigameBrush;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
	[AddComponentMenu("HorseHotel/Minigame/Get Medicine Minigame DragDropItem")]
	public sealed class GetMedicineMinigameDragDropItem : AbstractAction, ITutorialStateMachineAction
	{
		[SerializeField]
		private InstanceParameter result;
		
		[SerializeField]
		private IntParameter indexParameter;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// The index is used as given, so it must lie within the menu's DragDropItems.
			result.Value = AbstractMenuSingleton<UIMinigameMedicine>.Instance.DragDropItems[indexParameter.Value];
		}
	}
}
