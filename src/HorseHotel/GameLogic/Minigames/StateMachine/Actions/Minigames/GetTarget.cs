/*
 * When the state is entered, copies the minigame runtime's current target, of whatever type, into
 * an instance parameter.
 */
using UnityEngine;

using elbeRo.StateMachine.Parameters;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
	[AddComponentMenu("HorseHotel/Minigame/Get Target")]
	public sealed class GetTarget : AbstractAction
	{
		[SerializeField]
		private InstanceParameter result;

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			
			result.Value = Runtime.Target;
		}
	}
}
