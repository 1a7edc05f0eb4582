namespace HorseHotel.GameLogic.Agent
{
    /// <summary>
    /// Saved data of an agent; the controller and agent links exist only at runtime.
    /// </summary>
    public interface IAgentRecord
    {
        IAgentController Controller { get; set; }
    }
}
