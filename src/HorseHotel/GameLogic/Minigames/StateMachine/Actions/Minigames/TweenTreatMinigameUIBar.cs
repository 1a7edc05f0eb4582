/*
 * On state entry, plays the treat minigame menu's interaction bar transition in when tweenIn is
 * true and out when it is false.
 */
using HorseHotel.GameLogic.Missions;
using HorseHotel.GameLogic.Player;
using HorseHotel.UI.Menus;
using HorseHotel.UI.Menus.MinigameTreat;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames {
    [AddComponentMenu("HorseHotel/Minigame/Tween TreatMinigame UI Bar")]
    public sealed class TweenTreatMinigameUIBar : AbstractAction {

        /// <summary>
        /// Read at each entry, so one component can drive both directions if the parameter changes
        /// between entries.
        /// </summary>
        [SerializeField] private BoolParameter tweenIn;

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();
            if (this.tweenIn.Value) {
                AbstractMenuSingleton<UIMinigameTreat>.Instance.InteractionBarTransition.TweenIn();
            } else {
                AbstractMenuSingleton<UIMinigameTreat>.Instance.InteractionBarTransition.TweenOut();
            }
        }

        #endregion Methods

    }

}
