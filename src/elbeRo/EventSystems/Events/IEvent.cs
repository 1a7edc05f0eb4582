namespace elbeRo.EventSystems.Events
{
    /// <summary>
    /// An event sent through the EventSystem.
    /// </summary>
    public interface IEvent
    {
    }
}
