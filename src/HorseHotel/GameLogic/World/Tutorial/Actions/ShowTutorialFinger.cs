using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using HorseHotel.UI.Dialogs;
using UnityEngine;

namespace HorseHotel.GameLogic.World.Tutorial.Actions {
    /// <summary>
    /// Points the tutorial finger at the shown object of the given name while the state is active.
    /// </summary>
    [AddComponentMenu("HorseHotel/Tutorial/Show Tutorial Finger")]
    public sealed class ShowTutorialFinger : AbstractAction, ITutorialStateMachineAction {
        [SerializeField] private string targetName;

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();

            UITutorialFinger.Instance.Show(GameObject.Find(this.targetName));
        }

        public override void OnStateExit() {
            base.OnStateExit();

            UITutorialFinger.Instance.Hide();
        }

        #endregion Methods
    }
}
