namespace elbeRo.StateMachine.Actions.Animator
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    /// <summary>
    /// Base of actions that drive an animator: the first animator on the target object or its
    /// children, looked up on each state entry (null when there is none).
    /// </summary>
    public abstract class AbstractAnimatorAction : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private GameObjectParameter target;

        protected UnityEngine.Animator animator;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            GameObject gameObject = this.target != null ? this.target.Value : null;
            this.animator = gameObject != null ? gameObject.GetComponentInChildren<UnityEngine.Animator>() : null;
        }
    }
}
