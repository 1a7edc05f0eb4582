using elbeRo.EventSystems.Events;

namespace HorseHotel.Events.Player
{
    /// <summary>
    /// Pooled event sent when the local player has loaded its record and set up the world.
    /// </summary>
    public class PlayerInitializedEvent : GameEvent
    {
    }
}
