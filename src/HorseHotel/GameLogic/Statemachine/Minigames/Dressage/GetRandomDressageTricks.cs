/*
 * When the state is entered, gets the dressage trick database from the runtime database manager
 * and stores a random selection of trickCount tricks in an instance parameter.
 */
using HorseHotel.GameLogic.Minigames.Dressage;
using elbeRo.Database;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Statemachine.Minigames.Dressage
{
	[AddComponentMenu("HorseHotel/Minigame/Dressage/Get Random Dressage Tricks")]
	public class GetRandomDressageTricks : HorseHotel.GameLogic.Minigames.StateMachine.Actions.AbstractAction
	{
		[SerializeField]
		private IntParameter trickCount;

		[SerializeField]
		private InstanceParameter dressageTricks;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			AbstractGenericObjectDatabase<DressageTrickSettings> Database;
			// If no database is registered, the output keeps its earlier value. The database that
			// is found is cast to DressageTrickDatabase to reach its random-pick method.
			if (RuntimeDatabaseManager.TryGetDatabase<DressageTrickSettings>(out Database))
			{
				dressageTricks.Value = (Database as DressageTrickDatabase).GetRandomTricks(trickCount);
			}
		}
	}
}
