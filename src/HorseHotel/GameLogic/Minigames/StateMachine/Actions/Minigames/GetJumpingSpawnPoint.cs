/*
 * When the state is entered, copies the position and rotation of the jumping ground singleton's
 * start point into the output parameters.
 */
using HorseHotel.GameLogic.World.Buildings;
using elbeRo.Singleton;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
	[AddComponentMenu("HorseHotel/Minigame/Get Jumping Spawn Point")]
	public sealed class GetJumpingSpawnPoint : AbstractAction
	{
		[SerializeField]
		private Vector3Parameter resultPosition;

		[SerializeField]
		private QuaternionParameter resultRotation;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// With no jumping ground present, both outputs keep their earlier values.
			if (MonoBehaviourSingleton<JumpingGround>.Instance != null)
			{
				resultPosition.Value = MonoBehaviourSingleton<JumpingGround>.Instance.StartPoint.position;
				resultRotation.Value = MonoBehaviourSingleton<JumpingGround>.Instance.StartPoint.rotation;
			}
		}
	}
}
