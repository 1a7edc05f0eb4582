using HorseHotel.GameLogic.Agent;
using HorseHotel.GameLogic.Minigames;
using HorseHotel.GameLogic.Minigames.StateMachine;
using UnityEngine;

namespace HorseHotel.GameLogic.Horses
{
    /// <summary>
    /// Links a horse record with its spawned agent; it is the target of the horse's minigames.
    /// </summary>
    public sealed class HorseController : AbstractAgentController
    {
        public HorseController(HorseRecord record, HorseAgent agent)
            : base(record, agent)
        {
            record.Controller = this;
            agent.Controller = this;
        }

        public HorseRecord HorseRecord
        {
            get { return Record as HorseRecord; }
        }

        public HorseAgent HorseAgent
        {
            get { return Agent as HorseAgent; }
        }

        /// <summary>
        /// The brush zones in the order body, mane, face, tail.
        /// </summary>
        public GameObject[] BrushMinigameColliders
        {
            get { return HorseAgent.BrushMinigameColliders; }
        }

        public bool IsInteractable
        {
            get { return HorseAgent.IsInteractable; }
            set { HorseAgent.IsInteractable = value; }
        }

        public override MinigameRuntime CurrentMinigameRuntime { get; set; }

        /// <summary>
        /// A tap on the horse opens its close-up.
        /// </summary>
        public override void TryInteraction(AbstractHorseAgent agent)
        {
            MinigameRuntimeManager.StartMinigame(MinigameDatabase.CloseUpMinigame, this);
        }
    }
}
