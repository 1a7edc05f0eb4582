/*
 * Sets the minigame runtime's target from a parameter on state entry, mapping a HorseRecord to its
 * Controller. Any other value is cast to IMinigameTarget, so an object that does not implement it
 * clears the target to null.
 */
using HorseHotel.GameLogic.Horses;
using HorseHotel.GameLogic.Minigames;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Minigames.StateMachine.Actions.Minigames {
    [AddComponentMenu("HorseHotel/Minigame/Set Target")]
    public sealed class SetTarget : AbstractAction {

        [SerializeField] private InstanceParameter result;

        #region Methods

        public override void OnStateEnter() {
            base.OnStateEnter();

            MinigameRuntime runtime = this.Runtime;
            object result = this.result.Value;
            if (result is HorseRecord) {
                runtime.Target = (result as HorseRecord).Controller;
            } else {
                runtime.Target = result as IMinigameTarget;
            }
        }

        #endregion Methods
    }
}
