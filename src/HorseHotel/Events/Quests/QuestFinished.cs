using elbeRo.EventSystems.Events;

namespace HorseHotel.Events.Quests
{
    /// <summary>
    /// Pooled event sent when a quest was finished and its reward paid.
    /// </summary>
    public class QuestFinished : GameEvent
    {
    }
}
