/*
 * When the state is entered, stores the drag-drop item at the given index of the brush minigame
 * menu singleton in an instance parameter.
 */
using HorseHotel.UI.Menus;
using HorseHotel.UI.Menus.MinigameBrush;
using elbeRo.UI.UGUI;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
	[AddComponentMenu("HorseHotel/Minigame/Get Brush Minigame DragDropItem")]
	public sealed class GetBrushMinigameDragDropItem : AbstractAction
	{
		[SerializeField]
		private InstanceParameter result;
		
		[SerializeField]
		private IntParameter indexParameter;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// The index is used as given, so it must lie within the menu's DragDropItems.
			result.Value = AbstractMenuSingleton<UIMinigameBrush>.Instance.DragDropItems[indexParameter.Value];

		}
	}
}
