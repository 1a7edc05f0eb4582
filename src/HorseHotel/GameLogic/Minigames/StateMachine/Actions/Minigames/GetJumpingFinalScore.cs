/*
 * When the state is entered, scores a jumping run as the share of spawned obstacles that are not
 * marked as failed, and writes that score to a float parameter.
 */
using System.Collections.Generic;
using HorseHotel.GameLogic.World.Buildings;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
	[AddComponentMenu("HorseHotel/Minigame/Get Jumping Final Score")]
	public sealed class GetJumpingFinalScore : AbstractAction
	{
		[SerializeField]
		private InstanceParameter spawnedObstacles;

		[SerializeField]
		private FloatParameter finalScore;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			List<JumpingObstacle> Obstacles = (List<JumpingObstacle>)spawnedObstacles.Value;

			float Score = 0f;
			Obstacles.ForEach(obstacle =>
			{
				if (!obstacle.HasFailed)
				{
					Score += 1f;
				}
			});

			// Dividing by the obstacle count keeps the score between 0 and 1. For example, 8
			// obstacles with 2 failed give 6 / 8 = 0.75.
			Score /= Obstacles.Count;
			finalScore.Value = Score;
		}
	}
}
