namespace elbeRo.StateMachine.Conditions
{
    using System;
    using System.Collections.Generic;

    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    /// <summary>
    /// A condition asset owned by a transition; the transition passes when all its enabled
    /// conditions validate. Its parameter fields are found by reflection.
    /// </summary>
    [Serializable]
    public abstract class SerializedCondition : ScriptableObject, ICondition
    {
        [SerializeField]
        [HideInInspector]
        private bool isEnabled = true;

        private SerializedTransition transition;

        public bool Enabled
        {
            get { return this.isEnabled; }
            set { this.isEnabled = value; }
        }

        /// <summary>
        /// The transition that owns this condition; set when the transition is instantiated.
        /// </summary>
        public SerializedTransition Transition
        {
            get { return this.transition; }
        }

        public abstract bool Validate();

        /// <summary>
        /// Called when the owning transition has been taken.
        /// </summary>
        public virtual void OnTransitioned()
        {
        }

        public virtual void OnStateEntered()
        {
        }

        public virtual void OnStateUpdated()
        {
        }

        public virtual void OnStateExit()
        {
        }

        public virtual UnityEngine.Object Instantiate(SerializedTransition parent)
        {
            SerializedCondition condition = UnityEngine.Object.Instantiate(this);
            condition.name = this.name;
            condition.transition = parent;
            return condition;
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
