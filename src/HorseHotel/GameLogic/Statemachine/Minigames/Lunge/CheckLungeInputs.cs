/*
 * Checks the precision values collected for a lunge trick on state entry and sets success to true
 * only when every value is above zero. An empty list counts as success, since no entry can fail
 * the test.
 */
using System.Collections.Generic;
using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using elbeRo.StateMachine.Parameters;
using elbeRo.Utility;
using UnityEngine;
using Component = UnityEngine.Component;

namespace HorseHotel.GameLogic.Statemachine.Minigames.Lunge {
    [AddComponentMenu("HorseHotel/Minigame/Lunge/Check Lunge Inputs")]
    public class CheckLungeInputs : AbstractAction {

        [SerializeField] private InstanceParameter precisionList;
        [SerializeField] private BoolParameter success;

        #region Methods

        #region Events

        public override void OnStateEnter() {
            base.OnStateEnter();

            bool validInput = true;
            List<float> precisions = (precisionList.Value as List<float>);
            for (int i = 0; i < precisions.Count; i++) {
                // A zero or negative precision marks a miss; the loop goes on after a miss, but
                // the result stays false.
                if(precisions[i] <= 0) {
                    validInput = false;
                }
            }
            Debug.Log(validInput ? "All inputs valid" : "One or more inputs invalid");
            success.Value = validInput;
        }

        #endregion Events 

        #endregion Methods

    }
}
