/*
 * On state entry, asks the local player to clear the world; it takes no parameters and leaves
 * IsFinished as the base action set it.
 */
using HorseHotel.GameLogic.Missions;
using HorseHotel.GameLogic.Player;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.SceneManagment {
    [AddComponentMenu("HorseHotel/Scene Management/Clear World")]
    public class ClearWorld : AbstractAction {

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();
            LocalPlayer.Instance.ClearWorld();
        }

        #endregion Methods
    }

}
