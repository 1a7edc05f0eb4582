/*
 * On state entry, shows or hides the jump button of the jumping minigame menu singleton, following
 * the show parameter as it stands at each entry.
 */
using HorseHotel.UI.Menus;
using HorseHotel.UI.Menus.MinigameJumping;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames {
    [AddComponentMenu("HorseHotel/Minigame/Toggle Jump Button")]
    public sealed class ToggleJumpButton : AbstractAction {
        [SerializeField] private BoolParameter show;

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();

            AbstractMenuSingleton<UIMinigameJumping>.Instance.ToggleJumpButton(this.show.Value);
        }

        #endregion Methods
    }

}
