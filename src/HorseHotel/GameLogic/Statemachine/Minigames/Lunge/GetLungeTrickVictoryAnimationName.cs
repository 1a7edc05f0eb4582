/*
 * On state entry, copies the current lunge trick's VictoryAnimationParameter into a string
 * parameter, making the name available to other actions.
 */
using HorseHotel.GameLogic.Minigames.Lunge;
using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using elbeRo.StateMachine.Parameters;
using elbeRo.Utility;
using UnityEngine;
using Component = UnityEngine.Component;

namespace HorseHotel.GameLogic.Statemachine.Minigames.Lunge {
    [AddComponentMenu("HorseHotel/Minigame/Lunge/Get LungeTrick Victory AnimationName")]
    public class GetLungeTrickVictoryAnimationName : AbstractAction {

        [SerializeField] private InstanceParameter currentTrick;
        [SerializeField] private StringParameter animationName;

        #region Methods

        #region Events

        public override void OnStateEnter() {
            base.OnStateEnter();

            // The value is cast with 'as', so the parameter has to hold a LungeTrickSettings for
            // the name to be read.
            LungeTrickSettings trick = currentTrick.Value as LungeTrickSettings;

            animationName.Value = trick.VictoryAnimationParameter;
        }

        #endregion Events 

        #endregion Methods

    }
}
