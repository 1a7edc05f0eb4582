using HorseHotel.GameLogic.Quests.Records;
using elbeRo.EventSystems.Events;

namespace HorseHotel.Events.Quests
{
    /// <summary>
    /// Pooled event sent when a quest's progress changed.
    /// </summary>
    public class QuestChangedEvent : GameEvent
    {
        public QuestRecord Quest { get; set; }

        public override void OnReturnedToPool()
        {
            base.OnReturnedToPool();

            Quest = null;
        }
    }
}
