/*
 * Tells the minigame runtime to finish the running minigame when the state is entered.
 */
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
	[AddComponentMenu("HorseHotel/Minigame/Finish")]
	public sealed class FinishMinigame : AbstractAction
	{
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			Runtime.FinishMinigame();
		}
	}
}
