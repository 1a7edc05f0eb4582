using HorseHotel.GameLogic.Horses;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Horses
{
	/// <summary>
	/// Writes the GameObject of the horse's spawned agent (null when it is not spawned).
	/// </summary>
	[AddComponentMenu("HorseHotel/Horses/Get Horse Agent")]
	public sealed class GetHorseAgent : AbstractHorseAction
	{
		[SerializeField]
		private GameObjectParameter result;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			HorseAgent agent = HorseRecord != null ? HorseRecord.Agent as HorseAgent : null;
			result.Value = agent ? agent.gameObject : null;
		}
	}
}
