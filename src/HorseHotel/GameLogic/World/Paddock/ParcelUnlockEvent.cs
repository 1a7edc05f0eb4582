/*
 * Pooled event that carries the ParcelRecord whose unlock state changed.
 */
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;

namespace HorseHotel.GameLogic.World.Paddock
{
	public class ParcelUnlockEvent : GameEvent
	{
		public ParcelRecord Record { get; set; }

		public override void OnReturnedToPool()
		{
			base.OnReturnedToPool();

			// Cleared so a pooled event does not keep the record alive.
			Record = null;
		}
	}
}
