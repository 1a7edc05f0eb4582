/*
 * Tutorial step that queues a localized message once, when its state is entered; it overrides
 * neither update nor exit, so leaving the state does not touch the message.
 */
using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using HorseHotel.UI.Dialogs;
using UnityEngine;

namespace HorseHotel.GameLogic.World.Tutorial.Actions {
    /// <summary>
    /// Queues the localized tutorial message for the given time.
    /// </summary>
    [AddComponentMenu("HorseHotel/Tutorial/Show Tutorial Message")]
    public sealed class ShowTutorialMessage : AbstractAction, ITutorialStateMachineAction {
        [SerializeField] private string messageLocaId;
        /// <summary>
        /// Duration passed to the message, 3 by default.
        /// </summary>
        [SerializeField] private float time = 3f;

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();

            UITutorialMessage.Instance.Show(this.messageLocaId, true, this.time);
        }

        #endregion Methods
    }
}
