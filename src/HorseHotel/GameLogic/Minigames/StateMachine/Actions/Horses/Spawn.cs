/*
 * When the state is entered, asks the horse manager to spawn the horse record supplied by the base
 * horse action at a position and rotation taken from parameters.
 */
using HorseHotel.GameLogic.Horses;
using elbeRo.Attributes;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Horses
{
	[AddComponentMenu("HorseHotel/Horses/Spawn")]
	public sealed class Spawn : AbstractHorseAction
	{
		[SerializeField]
		private Vector3Parameter position;

		[SerializeField]
		private QuaternionParameter rotation;

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			// The parameter objects themselves are passed here, not their Value.
			HorseManager.SpawnHorse(HorseRecord, false, null, position, rotation);
		}
	}
}
