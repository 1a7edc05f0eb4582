/*
 * Base MonoBehaviour for clickable scene agents: it moves its cached transform directly, exposes
 * its record only through the attached controller, and leaves animation to subclasses.
 */
using HorseHotel.Input;
using HorseHotel.GameLogic.Minigames.StateMachine;
using UnityEngine;
using UnityEngine.EventSystems;
using HorseHotel.GameLogic.Minigames;

namespace HorseHotel.GameLogic.Agent
{
    public abstract class AbstractAgent : AbstractClickableMonoBehaviour, IAgent
    {
        #region Public

        public Transform Transform { get { return cachedTransform; } }

        public virtual IAgentController Controller { get; set; }

        /// <summary>
        /// Null whenever no controller is attached, because the agent keeps no record reference of
        /// its own.
        /// </summary>
        public IAgentRecord Record
        {
            get
            {
                if (Controller != null)
                    return Controller.Record;
                else
                    return null;
            }
        }


        protected virtual void OnDestroy()
        {
            // Record is read through Controller, so the record's link is cleared first.
            if (Record != null)
                Record.Controller = null;
            Controller = null;
        }

        /// <summary>
        /// Sets the world position directly; it is virtual so subclasses can replace the direct
        /// assignment.
        /// </summary>
        public virtual void MovePosition(Vector3 position)
        {
            cachedTransform.position = position;
        }

        public virtual void MoveRotation(Quaternion rotation)
        {
            cachedTransform.rotation = rotation;
        }

        public abstract void TriggerAnimation(string trigger, int index = -1);
        public abstract void PlayAnimation(string name, int index = -1);

        /// <summary>
        /// Clicks are ignored here; subclasses override this to react.
        /// </summary>
        public override void HandleClickEvent(PointerEventData eventData) { }

        #region Constructor

        protected AbstractAgent() { }

        #endregion

        #endregion
    }
}
