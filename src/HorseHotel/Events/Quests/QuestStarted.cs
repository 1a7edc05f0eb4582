using elbeRo.EventSystems.Events;

namespace HorseHotel.Events.Quests
{
    /// <summary>
    /// Pooled event sent when a quest was added.
    /// </summary>
    public class QuestStarted : GameEvent
    {
    }
}
