using HorseHotel.GameLogic.Quests.Records;
using elbeRo.EventSystems.Events;

namespace HorseHotel.Events.Quests
{
    /// <summary>
    /// Pooled event sent when every goal of a quest is reached.
    /// </summary>
    public class QuestSucceeded : GameEvent
    {
        public QuestRecord Quest { get; set; }

        public override void OnReturnedToPool()
        {
            base.OnReturnedToPool();

            Quest = null;
        }
    }
}
