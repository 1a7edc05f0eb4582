/*
 * When the state is entered, fires the Wake_Up animator trigger on a horse agent and clears its
 * sleep effect, unless force is off and the horse's record reports that it is tired.
 */
using UnityEngine;
using elbeRo.Attributes;
using elbeRo.StateMachine.Parameters;
using HorseHotel.GameLogic.Horses;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Horses
{
	[AddComponentMenu("HorseHotel/Horses/Wake up horse")]
	public class WakeUpHorse : AbstractAction
	{
		[SerializeField]
		private GameObjectParameter horseAgent;

		[SerializeField]
		private BoolParameter force = true;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			AbstractHorseAgent HorseAgent = horseAgent.Value.GetComponent<AbstractHorseAgent>();
			Animator Animator = horseAgent.Value.GetComponentInChildren<Animator>();

			// With force on, which is the default, the tiredness check is skipped, so the horse
			// wakes whenever an agent, a child animator and a record are all present.
			bool IsTired = false;

			if (!force.Value && HorseAgent)
			{
				HorseRecord HorseRecord = HorseAgent.Record as HorseRecord;
				IsTired = HorseRecord != null && HorseRecord.IsTired;
			}

			if (!IsTired && HorseAgent && Animator && HorseAgent.Record != null)
			{
				Animator.SetTrigger( "Wake_Up" );
				HorseAgent.CleanUpSleepEffect();
			}
		}
	}
}
