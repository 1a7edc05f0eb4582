/*
 * On state entry, sets IsInteractable on the minigame runtime's target, but only when that target
 * is a HorseController; any other target, or none, is left alone.
 */
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Item;
using HorseHotel.GameLogic.Minigames;
using HorseHotel.GameLogic.Rider;
using HorseHotel.GameLogic.World.Tutorial.Actions;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames {
    [AddComponentMenu("HorseHotel/Minigame/Set Horse Is Interactable")]
    public sealed class SetHorsesIsInteractable : AbstractAction {
        /// <summary>
        /// Value written to the horse's IsInteractable flag each time the state starts.
        /// </summary>
        [SerializeField] private BoolParameter enable;

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();

            MinigameRuntime runtime = this.Runtime;
            if (runtime.Target != null && runtime.Target is HorseController) {
                (runtime.Target as HorseController).IsInteractable = this.enable;
            }
        }

        #endregion Methods
    }
}
