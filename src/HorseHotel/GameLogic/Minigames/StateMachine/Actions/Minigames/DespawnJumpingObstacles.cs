/*
 * On entering its state, destroys the GameObject of each JumpingObstacle in the list that
 * SpawnJumpingObstacles wrote into the shared parameter.
 */
using System.Collections.Generic;
using HorseHotel.GameLogic.World.Buildings;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
	/// <summary>
	/// Destroys the spawned obstacles.
	/// </summary>
	[AddComponentMenu("HorseHotel/Minigame/Despawn Jumping Obstacles")]
	public sealed class DespawnJumpingObstacles : AbstractAction
	{
		/// <summary>
		/// Must hold a List&lt;JumpingObstacle&gt;; a null value or any other type throws here.
		/// </summary>
		[SerializeField]
		private InstanceParameter spawnedObstacles;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			((List<JumpingObstacle>)spawnedObstacles.Value).ForEach(e => Destroy(e.gameObject));
		}
	}
}
