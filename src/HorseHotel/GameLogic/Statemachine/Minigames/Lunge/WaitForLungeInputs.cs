using System.Collections.Generic;
using HorseHotel.GameLogic.Minigames.Lunge;
using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace HorseHotel.GameLogic.Statemachine.Minigames.Lunge {
    /// <summary>
    /// Finishes once the precision list holds one value per input of the current trick (each
    /// circle reports once, on its tap or when its window ends).
    /// </summary>
    [AddComponentMenu("HorseHotel/Minigame/Lunge/Wait For Lunge Inputs")]
    public class WaitForLungeInputs : AbstractAction {

        [SerializeField] private InstanceParameter currentTrick;
        [SerializeField] private InstanceParameter precisionList;

        #region Methods

        #region Events

        public override void OnStateEnter() {
            base.OnStateEnter();

            this.OnStateUpdated();
        }

        public override void OnStateUpdated() {
            base.OnStateUpdated();

            this.IsFinished = ((List<float>) this.precisionList.Value).Count >= ((LungeTrickSettings) this.currentTrick.Value).Inputs.Count;
        }

        #endregion Events

        #endregion Methods
    }
}
