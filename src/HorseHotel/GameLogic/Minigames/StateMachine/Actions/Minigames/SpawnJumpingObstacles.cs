using System.Collections.Generic;
using HorseHotel.GameLogic.World.Buildings;
using elbeRo.Singleton;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames
{
	/// <summary>
	/// Places count copies of the obstacle prefab on the jumping ground, the first one distance in
	/// front of the start point and each next one distance further, facing the start point. The
	/// course runs along world z, as JumpingObstacle measures its zones.
	/// </summary>
	[AddComponentMenu("HorseHotel/Minigame/Spawn Jumping Obstacles")]
	public sealed class SpawnJumpingObstacles : AbstractAction
	{
		[SerializeField]
		private JumpingObstacle obstaclePrefab;

		[SerializeField]
		private IntParameter count;

		[SerializeField]
		private FloatParameter distance;

		[SerializeField]
		private InstanceParameter spawnedObstacles;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			Transform startPoint = MonoBehaviourSingleton<JumpingGround>.Instance.StartPoint;
			Quaternion facingStart = Quaternion.LookRotation(-startPoint.forward);
			var obstacles = new List<JumpingObstacle>();

			for (int i = 1; i <= count.Value; i++)
			{
				Vector3 position = startPoint.position + startPoint.forward * (distance.Value * i);
				obstacles.Add(Instantiate(obstaclePrefab, position, facingStart, startPoint.parent));
			}

			spawnedObstacles.Value = obstacles;
		}
	}
}
