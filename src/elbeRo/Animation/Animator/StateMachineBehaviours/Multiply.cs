/*
 * Multiplies Animator float and int parameters by configured factors when a state or sub-state
 * machine is entered or exited. Enter factors apply on entry and exit factors on exit, while
 * trigger and bool entries are skipped. After the behaviour sees its first state machine entry, a
 * flag limits it to the machine-level callbacks, so the plain state callbacks stop applying
 * factors.
 */
using UnityEngine;

namespace elbeRo.Animation.Animator.StateMachineBehaviours
{
    public class Multiply: StateMachineBehaviourWrapper
    {
        #region Fields

        /// <summary>
        /// Each entry names a parameter by hash and carries the factor that matches its type.
        /// </summary>
        [SerializeField, HideInInspector]
        AnimatorParameter[] onEnterParameters;

        [SerializeField, HideInInspector]
        AnimatorParameter[] onExitParameters;

        [SerializeField]
        bool log;
        [SerializeField]
        string logName;

        /// <summary>
        /// Set on the first state machine entry and never cleared, so it latches this instance into
        /// machine mode.
        /// </summary>
        bool isStateMachine;

        #endregion

        #region Callbacks

        public override void OnStateMachineEnter(UnityEngine.Animator animator, int stateMachinePathHash)
        {
            string logMessage = logName + ": OnStateMachineEnter\n";

            isStateMachine = true;

            MultiplyParameters(onEnterParameters, animator, logMessage);

            base.OnStateMachineEnter(animator, stateMachinePathHash);
        }

        public override void OnStateMachineExit(UnityEngine.Animator animator, int stateMachinePathHash)
        {
            // Exit factors apply here only if the machine entry was seen, mirroring the enter
            // side.
            if (isStateMachine)
            {
                string logMessage = logName + ": OnStateMachineExit\n";

                MultiplyParameters(onExitParameters, animator, logMessage);
            }

            base.OnStateMachineExit(animator, stateMachinePathHash);
        }

        public override void OnStateEnter(UnityEngine.Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Skipped in machine mode so that states inside the machine do not apply the factors
            // again.
            if (!isStateMachine)
            {
                string logMessage = logName + ": OnStateEnter\n";

                MultiplyParameters(onEnterParameters, animator, logMessage);
            }

            base.OnStateEnter(animator, stateInfo, layerIndex);
        }

        public override void OnStateExit(UnityEngine.Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (!isStateMachine)
            {
                string logMessage = logName + ": OnStateExit\n";

                MultiplyParameters(onExitParameters, animator, logMessage);
            }

            base.OnStateExit(animator, stateInfo, layerIndex);
        }

        #endregion

        void MultiplyParameters(AnimatorParameter[] parameters, UnityEngine.Animator animator, string logMessage = null)
        {
            for (int i = 0; i < parameters.Length; i++)
            {
                AnimatorParameter p = parameters[i];

                switch (p.type)
                {
                    case AnimatorControllerParameterType.Trigger:

                        break;

                    case AnimatorControllerParameterType.Float:

                        // Reads the current value and writes back the product: 0.5 with a factor
                        // of 4 becomes 2. Repeated entries compound, so a second entry gives 8.
                        float floatValue = animator.GetFloat(p.Hash);
                        floatValue = floatValue * p.floatValue;
                        animator.SetFloat(p.Hash, floatValue);

                        logMessage += string.Format("{0} Parameter - {1} set to: {2}\n", "Float", p.name, floatValue);

                        break;

                    case AnimatorControllerParameterType.Int:

                        int intValue = animator.GetInteger(p.Hash);
                        // Integer multiplication; a factor of 0 zeroes the parameter, and repeated
                        // entries compound.
                        intValue = intValue * p.intValue;
                        animator.SetInteger(p.Hash, intValue);

                        logMessage += string.Format("{0} Parameter - {1} set to: {2}\n", "Int", p.name, intValue);

                        break;

                    case AnimatorControllerParameterType.Bool:

                        break;
                }
            }

            // The message collects one line per changed parameter and is written at error level
            // when logging is on.
            if (log)
                Debug.LogError(logMessage);
        }
    }
}
