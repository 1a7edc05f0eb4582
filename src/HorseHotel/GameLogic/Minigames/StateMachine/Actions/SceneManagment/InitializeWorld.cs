/*
 * On state entry, has the local player initialize the world; it takes no parameters and leaves
 * IsFinished as the base action set it.
 */
using HorseHotel.GameLogic.Missions;
using HorseHotel.GameLogic.Player;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.SceneManagment {
    [AddComponentMenu("HorseHotel/Scene Management/Initialize World")]
    public class InitializeWorld : AbstractAction {

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();

            LocalPlayer.Instance.InitializeWorld();
        }

        #endregion Methods

    }

}
