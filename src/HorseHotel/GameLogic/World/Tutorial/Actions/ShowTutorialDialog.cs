using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using HorseHotel.UI.Dialogs;
using UnityEngine;

namespace HorseHotel.GameLogic.World.Tutorial.Actions {
    /// <summary>
    /// Shows the tutorial dialog with the localized message and finishes once the player has
    /// closed it.
    /// </summary>
    [AddComponentMenu("HorseHotel/Tutorial/Show Tutorial Dialog")]
    public sealed class ShowTutorialDialog : AbstractAction, ITutorialStateMachineAction {
        [SerializeField] private string messageLocaId;

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();

            this.IsFinished = false;
            UITutorialDialog.Instance.Show(null, this.messageLocaId);
        }

        public override void OnStateUpdated() {
            base.OnStateUpdated();

            this.IsFinished = !UITutorialDialog.Instance.gameObject.activeSelf;
        }

        #endregion Methods
    }
}
