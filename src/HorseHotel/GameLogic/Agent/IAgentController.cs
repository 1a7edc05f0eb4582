using System;
using HorseHotel.GameLogic.Minigames;

namespace HorseHotel.GameLogic.Agent
{
    /// <summary>
    /// Links an agent record with its agent in the scene. A controller can be the target of a
    /// minigame, so a record's controller can be assigned to MinigameRuntime.Target.
    /// </summary>
    public interface IAgentController : IMinigameTarget, IDisposable
    {
        IAgentRecord Record { get; }

        IAgent Agent { get; }
    }
}
