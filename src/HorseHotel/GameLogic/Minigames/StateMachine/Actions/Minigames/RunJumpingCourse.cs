using System.Collections.Generic;
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.World.Buildings;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
	/// <summary>
	/// Each frame moves the horse forward at speed and tells the first obstacle not yet passed
	/// (made Current) where the horse is, which drives the jump, the jump button and the fail.
	/// </summary>
	[AddComponentMenu("HorseHotel/Minigame/Run Jumping Course")]
	public sealed class RunJumpingCourse : AbstractAction
	{
		[SerializeField]
		private InstanceParameter horse;

		[SerializeField]
		private InstanceParameter spawnedObstacles;

		[SerializeField]
		private FloatParameter speed;

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			JumpingObstacle current = ((List<JumpingObstacle>)spawnedObstacles.Value).Find(e => e.ObstacleState != ObstacleState.Passed);
			if (current == null)
			{
				return;
			}

			Transform agent = (((HorseRecord)horse.Value).Agent as HorseAgent).transform;
			agent.position += agent.forward * (speed.Value * Time.deltaTime);

			current.ObstacleState = ObstacleState.Current;
			current.GetCurrentZone(agent.position);
		}
	}
}
