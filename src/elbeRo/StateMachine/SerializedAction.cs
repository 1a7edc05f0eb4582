namespace elbeRo.StateMachine
{
    using System;
    using System.Collections.Generic;

    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    /// <summary>
    /// An action asset owned by a state; the state calls it in list order while it is active.
    /// Its parameter fields are found by reflection.
    /// </summary>
    [Serializable]
    public abstract class SerializedAction : ScriptableObject, IAction
    {
        [SerializeField]
        [HideInInspector]
        private bool isEnabled = true;

        private SerializedState state;

        public bool Enabled
        {
            get { return this.isEnabled; }
            set { this.isEnabled = value; }
        }

        /// <summary>
        /// The state that owns this action; set when the state is instantiated.
        /// </summary>
        public SerializedState State
        {
            get { return this.state; }
        }

        public virtual void OnStateEnter()
        {
        }

        public virtual void OnStateUpdated()
        {
        }

        public virtual void OnStateExit()
        {
        }

        public virtual void OnStateLateUpdated()
        {
        }

        public virtual void OnStateFixedUpdated()
        {
        }

        public virtual void OnAnimatorIK(int layer)
        {
        }

        public virtual UnityEngine.Object Instantiate(SerializedState parent)
        {
            SerializedAction action = UnityEngine.Object.Instantiate(this);
            action.name = this.name;
            action.state = parent;
            return action;
        }

        public void CollectObjectsUsingParameters(IList<AbstractParameter> list)
        {
            AbstractParameter.CollectFields(this, list);
        }

        public bool IsUsingParameter(string name)
        {
            return AbstractParameter.IsUsedBy(this, name);
        }
    }
}
