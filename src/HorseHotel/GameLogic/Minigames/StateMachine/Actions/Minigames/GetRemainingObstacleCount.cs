/*
 * Counts the spawned jumping obstacles whose state is Upcoming or Current and writes the number to
 * an int parameter, on state entry and on each update when everyFrame is set. The list is read
 * from its parameter only on entry and kept in a field, so later updates recount that same list
 * object.
 */
using System.Collections.Generic;
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.World.Buildings;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
	[AddComponentMenu("HorseHotel/Minigame/Get Remaining Obstacle Count")]
	public sealed class GetRemainingObstacleCount : AbstractAction
	{
		[SerializeField]
		private InstanceParameter spawnedObstacles;

		[SerializeField]
		private IntParameter count;

		[SerializeField]
		private BoolParameter everyFrame;

		/// <summary>
		/// Set in OnStateEnter, which must run before OnStateUpdated uses it.
		/// </summary>
		private List<JumpingObstacle> obstacles;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			obstacles = (List<JumpingObstacle>)spawnedObstacles.Value;
			GetRemainingCount();
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			if (everyFrame)
			{
				GetRemainingCount();
			}
		}

		private void GetRemainingCount()
		{
			// Obstacles in any other state are left out. For example, 5 obstacles with 2 Upcoming
			// and 1 Current give a count of 3.
			List<JumpingObstacle> selectedObstacles = obstacles.FindAll(obstacle => obstacle.ObstacleState == global::HorseHotel.GameLogic.Horses.ObstacleState.Upcoming || obstacle.ObstacleState == global::HorseHotel.GameLogic.Horses.ObstacleState.Current);

			count.Value = selectedObstacles.Count;
		}
	}
}
