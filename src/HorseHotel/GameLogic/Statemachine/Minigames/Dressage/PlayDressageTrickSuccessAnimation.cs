/*
 * When the state is entered, sets the animator trigger named by the current dressage trick, on the
 * animator provided by the base animator action, and logs the trigger name.
 */
using HorseHotel.GameLogic.Minigames.Dressage;
using elbeRo.StateMachine.Actions.Animator;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Statemachine.Minigames.Dressage
{
	[AddComponentMenu("HorseHotel/Minigame/Dressage/Play Dressage Trick Success Animation")]
	public class PlayDressageTrickSuccessAnimation : AbstractAnimatorAction
	{
		[SerializeField]
		private InstanceParameter currentTrick;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// The cast requires currentTrick to hold a DressageTrickSettings.
			string Trigger = ((DressageTrickSettings)currentTrick.Value).AnimationTrigger;
			Debug.Log("Set Trigger: " + Trigger);
			animator.SetTrigger(Trigger);
		}
	}
}
