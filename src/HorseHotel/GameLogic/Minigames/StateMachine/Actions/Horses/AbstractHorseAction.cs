using HorseHotel.GameLogic.Horses;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Horses
{
	/// <summary>
	/// Base of actions on one horse, given as a HorseRecord parameter.
	/// </summary>
	public abstract class AbstractHorseAction : AbstractAction
	{
		[SerializeField] private InstanceParameter horse;

		/// <summary>
		/// Null when the parameter holds no HorseRecord.
		/// </summary>
		public HorseRecord HorseRecord => horse.Value as HorseRecord;
	}
}
