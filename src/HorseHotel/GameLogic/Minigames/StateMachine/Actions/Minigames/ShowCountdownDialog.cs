/*
 * Shows the singleton countdown dialog for the configured length on state entry. When
 * waitTillFinished is set, it holds the state unfinished until the dialog's completion callback
 * runs.
 */
using HorseHotel.GameLogic.Shared.StateMachine.Actions;
using HorseHotel.UI.Dialogs;
using elbeRo.Singleton;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames {
    [AddComponentMenu("HorseHotel/Minigame/Show Countdown Dialog")]
    public sealed class ShowCountdownDialog : AbstractSharedAction {
        [SerializeField] private IntParameter countdownLength;
        [SerializeField] private bool waitTillFinished;

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();

            // Set before Show, so a callback that runs at once still leaves IsFinished true; with
            // waitTillFinished off the state counts as finished immediately and the countdown runs
            // on its own.
            this.IsFinished = !this.waitTillFinished;
            MonoBehaviourSingleton<UICountdownDialog>.Instance.Show(() => {
                this.HandleFinish();
            }, this.countdownLength.Value);
        }

        private void HandleFinish() {
            this.IsFinished = true;
            Debug.Log("Countdown is finished");
        }

        #endregion Methods
    }
}
