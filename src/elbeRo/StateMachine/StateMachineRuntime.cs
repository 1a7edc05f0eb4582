namespace elbeRo.StateMachine
{
    using System.Collections.Generic;

    using elbeRo.Graphs;

    /// <summary>
    /// Runs one copy of a StateMachineController: enters the first valid state, updates the
    /// current state each frame and then takes the first valid transition, any-state transitions
    /// (of the whole machine, nested ones included) before the state's own.
    /// </summary>
    public class StateMachineRuntime
    {
        private readonly StateMachineController controller;

        private IState currentState;

        private bool isRunning;

        public StateMachineRuntime(StateMachineController settings)
        {
            this.controller = settings.Instantiate(this);
        }

        /// <summary>
        /// The copy of the settings this runtime owns.
        /// </summary>
        public StateMachineController Controller
        {
            get { return this.controller; }
        }

        public IState CurrentState
        {
            get { return this.currentState; }
        }

        public bool IsRunning
        {
            get { return this.isRunning; }
        }

        /// <summary>
        /// Sets the named parameters from the arguments (may be null) and enters the machine's
        /// first valid state.
        /// </summary>
        public virtual void Start(StateMachineArgument[] arguments)
        {
            this.controller.ApplyArguments(arguments);
            this.isRunning = true;

            SerializedStateMachine stateMachine = this.controller.StateMachine;
            if ( stateMachine != null )
            {
                this.ChangeState(stateMachine.GetFirstValidNode() as IState, null);
            }
        }

        public virtual void Update()
        {
            if ( !this.isRunning || this.currentState == null )
            {
                return;
            }

            this.currentState.OnUpdate();

            // An action may have ended the run or changed the state.
            if ( !this.isRunning )
            {
                return;
            }

            ITransition transition = this.FindValidTransition();
            if ( transition != null )
            {
                this.ChangeState(transition.GetNextNode() as IState, transition);
            }
        }

        /// <summary>
        /// Stops the run and destroys the copy it ran on.
        /// </summary>
        public virtual void Dispose()
        {
            this.isRunning = false;
            this.currentState = null;

            if ( this.controller != null )
            {
                UnityEngine.Object.DestroyImmediate(this.controller, true);
            }
        }

        /// <summary>
        /// Leaves the current state, tells the transition (if any) that it was taken, then
        /// enters <paramref name="next"/>. A null state leaves the machine idle.
        /// </summary>
        protected void ChangeState(IState next, ITransition transition)
        {
            if ( this.currentState != null )
            {
                this.currentState.OnExit();
            }

            if ( transition != null )
            {
                transition.OnTransitioned();
            }

            // Set before entering: an action may change the state again while it is entered.
            this.currentState = next;

            if ( next != null )
            {
                next.OnEnter();

                if ( this.currentState == next )
                {
                    this.OnStateEntered(next);
                }
            }
        }

        protected virtual void OnStateEntered(IState state)
        {
        }

        protected void Stop()
        {
            this.isRunning = false;
        }

        private ITransition FindValidTransition()
        {
            List<ITransition> anyStateTransitions = this.controller.StateMachine.AnyStateTransitionsRecursive;
            for ( int i = 0; i < anyStateTransitions.Count; i++ )
            {
                if ( anyStateTransitions[i] != null && anyStateTransitions[i].Validate() )
                {
                    return anyStateTransitions[i];
                }
            }

            var node = this.currentState as SerializedNode;
            if ( node != null )
            {
                List<Graphs.SerializedTransition> transitions = node.Transitions;
                for ( int i = 0; i < transitions.Count; i++ )
                {
                    var transition = transitions[i] as ITransition;
                    if ( transition != null && transition.Validate() )
                    {
                        return transition;
                    }
                }
            }

            return null;
        }
    }
}
