namespace elbeRo.StateMachine.Parameters
{
    using System;

    using UnityEngine;

    /// <summary>
    /// A parameter of one value type; Value reads and writes the shared parameter when bound.
    /// </summary>
    [Serializable]
    public abstract class AbstractParameter<T> : AbstractParameter
    {
        [SerializeField]
        private T value;

        public T Value
        {
            get
            {
                var shared = this.Reference as AbstractParameter<T>;
                return shared != null ? shared.Value : this.value;
            }
            set
            {
                var shared = this.Reference as AbstractParameter<T>;
                if ( shared != null )
                {
                    shared.Value = value;
                }
                else
                {
                    this.value = value;
                }
            }
        }
    }
}
