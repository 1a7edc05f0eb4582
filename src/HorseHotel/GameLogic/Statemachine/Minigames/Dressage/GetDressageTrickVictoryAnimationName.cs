/*
 * When the state is entered, reads the current dressage trick settings and writes that trick's
 * animation trigger name to a string parameter.
 */
using HorseHotel.GameLogic.Minigames.Dressage;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Statemachine.Minigames.Dressage
{
	[AddComponentMenu("HorseHotel/Minigame/Dressage/Get DressageTrick Victory AnimationName")]
	public class GetDressageTrickVictoryAnimationName : HorseHotel.GameLogic.Minigames.StateMachine.Actions.AbstractAction
	{
		[SerializeField]
		private InstanceParameter currentTrick;

		[SerializeField]
		private StringParameter animationName;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// The as cast gives null for anything that is not a trick, so currentTrick must hold a
			// DressageTrickSettings.
			DressageTrickSettings Trick = currentTrick.Value as DressageTrickSettings;
			animationName.Value = Trick.AnimationTrigger;
		}
	}
}
