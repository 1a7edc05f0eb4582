/*
 * On state entry, writes the enable parameter's value to PetTrailActivated on the pet minigame
 * menu singleton, switching the pet trail on or off.
 */
using HorseHotel.UI.Menus;
using HorseHotel.UI.Menus.MinigamePet;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames {
    [AddComponentMenu("HorseHotel/Minigame/Toggle Pet Trail")]
    public sealed class TogglePetTrail : AbstractAction {
        [SerializeField] private BoolParameter enable;

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();

            AbstractMenuSingleton<UIMinigamePet>.Instance.PetTrailActivated = this.enable.Value;
        }

        #endregion Methods
    }
}
