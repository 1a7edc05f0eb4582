using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using HorseHotel.GameLogic.Player;
using UnityEngine;

namespace HorseHotel.GameLogic.World.Tutorial.Actions {
    /// <summary>
    /// Records the running tutorial (its minigame id) in the local player's tutorials, so it is not
    /// started again.
    /// </summary>
    [AddComponentMenu("HorseHotel/Tutorial/Set Tutorial Finished")]
    public sealed class SetTutorialFinished : AbstractAction, ITutorialStateMachineAction {

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();

            LocalPlayer.Instance.Record.Tutorials.Add(this.Runtime.MinigameSettingsInstance.Id);
        }

        #endregion Methods
    }
}
