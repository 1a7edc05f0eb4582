using UnityEngine;

namespace elbeRo.Animation.Animator.StateMachineBehaviours
{
    /// <summary>
    /// Base of the framework's state machine behaviours: the Animator callbacks as overridable
    /// methods that do nothing by default, so overrides can always call base.
    /// </summary>
    public abstract class StateMachineBehaviourWrapper : StateMachineBehaviour
    {
        #region Callbacks

        public override void OnStateEnter(UnityEngine.Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public override void OnStateExit(UnityEngine.Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public override void OnStateMachineEnter(UnityEngine.Animator animator, int stateMachinePathHash)
        {
        }

        public override void OnStateMachineExit(UnityEngine.Animator animator, int stateMachinePathHash)
        {
        }

        #endregion
    }
}
