/*
 * Tells the minigame runtime to cancel the running minigame when the state is entered.
 */
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
	[AddComponentMenu("HorseHotel/Minigame/Cancel")]
	public sealed class CancelMinigame : AbstractAction
	{
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			Runtime.CancelMinigame();
		}
	}
}
