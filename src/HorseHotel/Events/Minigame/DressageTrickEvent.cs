using HorseHotel.GameLogic.Minigames.Dressage;
using elbeRo.EventSystems.Events;

namespace HorseHotel.Events.Minigame
{
    /// <summary>
    /// Pooled event sent when a dressage trick starts, succeeds, fails, or when the last one is done.
    /// </summary>
    public class DressageTrickEvent : GameEvent
    {
        public enum DressageTrickEventType
        {
            Start,
            Success,
            Fail,
            Finished
        }

        public DressageTrickSettings Trick { get; set; }

        /// <summary>
        /// Index of the trick in this run, starting at 0.
        /// </summary>
        public int TrickCount { get; set; }

        public DressageTrickEventType EventType { get; set; }

        public override void OnReturnedToPool()
        {
            base.OnReturnedToPool();

            Trick = null;
            TrickCount = 0;
            EventType = DressageTrickEventType.Start;
        }
    }
}
