/*
 * When the state is entered, writes the horse record of the minigame's target if that target is a
 * horse controller. Any other target leaves the result unchanged.
 */
using HorseHotel.GameLogic.Horses;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
	[AddComponentMenu("HorseHotel/Minigame/Get Horse")]
	public sealed class GetHorse : AbstractAction
	{
		[SerializeField]
		private InstanceParameter result;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			MinigameRuntime Runtime = this.Runtime;
			if (Runtime.Target != null && Runtime.Target is HorseController)
			{
				HorseController Horse = Runtime.Target as HorseController;
				result.Value = Horse.HorseRecord;
			}
		}
	}
}
