/*
 * Plays the current lunge trick's victory animation on state entry by finding its
 * VictoryAnimationParameter among the animator's parameters. It fires that parameter the way its
 * type requires, as a trigger or by setting a bool to true. Parameters are scanned by index from 0
 * until a match is acted on or GetParameter throws past the last one.
 */
using System;
using elbeRo.StateMachine.Actions.Animator;
using elbeRo.StateMachine.Parameters;
using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using elbeRo.Utility;
using UnityEngine;
using Component = UnityEngine.Component;

namespace HorseHotel.GameLogic.Statemachine.Minigames.Lunge {
    [AddComponentMenu("HorseHotel/Minigame/Lunge/Play Lunge Trick Success Animation")]
    public class PlayLungeTrickSuccessAnimation : AbstractAnimatorAction {

        [SerializeField]
        private InstanceParameter currentTrick;

        #region Methods

        #region Events

        public override void OnStateEnter() {
            base.OnStateEnter();
            string animationParameterName = ((HorseHotel.GameLogic.Minigames.Lunge.LungeTrickSettings)currentTrick.Value).VictoryAnimationParameter;
            this.SetAnimatorBoolOrTrigger(animationParameterName);
        }

        private void SetAnimatorBoolOrTrigger(string parameterName) {

            bool searching = true;
            int paraIndex = 0;
            while (searching) {
                AnimatorControllerParameter para = new AnimatorControllerParameter();
                // The exception from GetParameter is what ends the scan, since no parameter count
                // is read first; a name that is never found ends here after the index is logged.
                try {
                    para = this.animator.GetParameter(paraIndex);
                } catch (Exception) {
                    Debug.Log("No Parameter at "+paraIndex);
                    searching = false;
                    break;
                }

                // A name match of any type other than trigger or bool is logged as an error and
                // the scan continues, so it then ends only when the index runs out.
                if (para.name.Equals(parameterName)) {
                    if (para.type == AnimatorControllerParameterType.Trigger) {
                        animator.SetTrigger(parameterName);
                        Debug.Log("Animate " + parameterName);
                        break;
                    } else if (para.type == AnimatorControllerParameterType.Bool) {
                        animator.SetBool(parameterName, true);
                        Debug.Log("Animate " + parameterName + "!");
                        break;
                    } else {
                        Debug.LogError("Given Parameter isn't a bool nor a trigger");
                    }
                }
                paraIndex++;
            }
        }

        #endregion Events 

        #endregion Methods

    }
}
