using System;
using HorseHotel.GameLogic.Player;
using elbeRo.EventSystems.Events;

namespace HorseHotel.Events.Player
{
    /// <summary>
    /// Pooled event sent when the player record changes; Type says what changed.
    /// </summary>
    public class PlayerRecordEvent : GameEvent
    {
        [Flags]
        public enum RecordChangeType
        {
            Ok = 0,
            Credits = 1 << 0,
            Days = 1 << 1,
            Inventory = 1 << 2
        }

        public RecordChangeType Type { get; set; }

        public IPlayer Player { get; set; }

        public override void OnReturnedToPool()
        {
            base.OnReturnedToPool();

            Type = RecordChangeType.Ok;
            Player = null;
        }
    }
}
