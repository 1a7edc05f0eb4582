using elbeRo.Singleton;
using UnityEngine;

namespace HorseHotel.GameLogic.World.Buildings
{
	/// <summary>
	/// The jumping course in the scene; the jumping minigame starts the horse at StartPoint.
	/// </summary>
	[AddComponentMenu("HorseHotel/GameLogic/World/Buildings/JumpingGround")]
	public sealed class JumpingGround : MonoBehaviourSingleton<JumpingGround>
	{
		#region Fields

		[SerializeField]
		private Transform startPoint;

		#endregion

		#region Properties

		public Transform StartPoint
		{
			get { return startPoint; }
		}

		#endregion
	}
}
