/*
 * Owns a StateMachineRuntime built from the serialized controller and ties its lifetime to the
 * component: it is created and started in Start, advanced in Update and disposed in OnDestroy.
 * SetBool and SetTrigger write into the runtime's controller parameters.
 */
namespace elbeRo.GameObjectStateMachine
{
    using elbeRo.StateMachine;
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    /// <summary>
    /// Runs a state machine on a GameObject, one update per frame; its parameters are set from
    /// outside with SetBool and SetTrigger. Without a controller it does nothing.
    /// </summary>
    public class GameObjectRuntime : MonoBehaviour
    {
        [SerializeField]
        private StateMachineController controller;

        private StateMachineRuntime runtime;

        private void Start()
        {
            if ( this.controller != null )
            {
                // The runtime exists only after Start and only when a controller is set, so the
                // other methods check for null and ignore calls made before then.
                this.runtime = new StateMachineRuntime(this.controller);
                this.runtime.Start(null);
            }
        }

        private void Update()
        {
            if ( this.runtime != null )
            {
                this.runtime.Update();
            }
        }

        private void OnDestroy()
        {
            if ( this.runtime != null )
            {
                this.runtime.Dispose();
            }
        }

        public void SetBool(string name, bool value)
        {
            if ( this.runtime != null )
            {
                // When GetParameter yields null for the name, the value is dropped without any
                // error.
                BoolParameter parameter = this.runtime.Controller.GetParameter<BoolParameter>(name);
                if ( parameter != null )
                {
                    parameter.Value = value;
                }
            }
        }

        public void SetTrigger(string name)
        {
            if ( this.runtime != null )
            {
                this.runtime.Controller.SetTrigger(name);
            }
        }
    }
}
