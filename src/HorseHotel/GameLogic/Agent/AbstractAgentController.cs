/*
 * Plain C# controller that pairs an agent record with a scene agent, forwards animation calls to
 * the agent and, on Dispose, unhooks itself from both.
 */
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Minigames;
using HorseHotel.GameLogic.Minigames.StateMachine;
using UnityEngine;

namespace HorseHotel.GameLogic.Agent
{
    public abstract class AbstractAgentController : IAgentController, IMinigameTarget
    {
        #region Public

        #region Properties

        public IAgentRecord Record { get; private set; }
        public IAgent Agent { get; private set; }
        public abstract MinigameRuntime CurrentMinigameRuntime { get; set; }
        #endregion

        /// <summary>
        /// These operators let a controller be tested directly in if and &amp;&amp; expressions,
        /// giving true for any non-null reference.
        /// </summary>
        public static implicit operator bool(AbstractAgentController obj)
        {
            return !ReferenceEquals(obj, null);
        }
        public static bool operator true(AbstractAgentController obj)
        {
            return !ReferenceEquals(obj, null);
        }
        public static bool operator false(AbstractAgentController obj)
        {
            return ReferenceEquals(obj, null);
        }

        /// <summary>
        /// Requires Agent to be set; the index defaults to -1 and is passed through unchanged.
        /// </summary>
        public virtual void TriggerAnimation(string trigger, int index = -1)
        {
            Agent.TriggerAnimation(trigger, index);
        }
        public virtual void PlayAnimation(string name, int index = -1)
        {
            Agent.PlayAnimation(name, index);
        }
        /// <summary>
        /// Does nothing by default.
        /// </summary>
        public virtual void TryInteraction(AbstractHorseAgent agent) { }

        #region Dispose

        /// <summary>
        /// Clears the back-links held by the record and the agent, but keeps this controller's own
        /// Record and Agent references.
        /// </summary>
        public virtual void Dispose()
        {
            if (Record != null)
                Record.Controller = null;
            if (Agent != null)
                Agent.Controller = null;

        }

        #endregion

        #region Constructor

        /// <summary>
        /// Takes the concrete record type but stores it behind the IAgentRecord interface.
        /// </summary>
        public AbstractAgentController(AbstractAgentRecord record, IAgent agent)
        {
            Record = record;
            Agent = agent;
        }

        #endregion
        #endregion
    }
}
