/*
 * Sets the horse record's medicine-received-today flag from a bool parameter when the state is
 * entered.
 */
using HorseHotel.GameLogic.Horses;
using elbeRo.StateMachine.Parameters;
using UnityEngine;
using elbeRo.Attributes;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Horses
{
	[AddComponentMenu("HorseHotel/Horses/Set medicine recieved today")]
	public sealed class SetMedicineRecievedToday : AbstractAction
	{
		[SerializeField]
		private InstanceParameter horse;

		[SerializeField]
		private BoolParameter medicineRecieved;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// The as cast gives null for anything that is not a HorseRecord, and the check below
			// then leaves every record unchanged.
			HorseRecord Record = horse.Value as HorseRecord;

			if (Record != null)
			{
				Record.RecievedMedicineToday = medicineRecieved.Value;
			}
		}
	}
}
