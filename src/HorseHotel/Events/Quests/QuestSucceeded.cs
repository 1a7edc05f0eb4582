using elbeRo.EventSystems.Events;

namespace HorseHotel.Events.Quests
{
    /// <summary>
    /// Pooled event sent when every goal of a quest is reached.
    /// </summary>
    public class QuestSucceeded : GameEvent
    {
    }
}
