using HorseHotel.GameLogic.Quests.Records;
using elbeRo.EventSystems.Events;

namespace HorseHotel.Events.Quests
{
    /// <summary>
    /// Pooled event sent when a quest was added.
    /// </summary>
    public class QuestStarted : GameEvent
    {
        public QuestRecord Quest { get; set; }

        public override void OnReturnedToPool()
        {
            base.OnReturnedToPool();

            Quest = null;
        }
    }
}
