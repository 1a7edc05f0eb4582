#region

using HorseHotel.GameLogic.Minigames.StateMachine.States;
using elbeRo.StateMachine;

#endregion



namespace HorseHotel.GameLogic.Minigames.StateMachine {
    /// <summary>
    /// Runs one minigame on a copy of its settings. Entering the top-level FinishState or
    /// CancelState ends the run; FinishMinigame and CancelMinigame go there from any state.
    /// </summary>
    public sealed class MinigameRuntime : StateMachineRuntime {
        private IMinigameTarget target;


        public MinigameRuntime( MinigameSettings minigame, IMinigameTarget target ) : base( minigame ) {
            Target = target;
        }


        /// <summary>
        /// The target's CurrentMinigameRuntime follows this property.
        /// </summary>
        public IMinigameTarget Target {
            get { return target; }
            set {
                if (target != null && ReferenceEquals( target.CurrentMinigameRuntime, this )) target.CurrentMinigameRuntime = null;

                target = value;

                if (target != null) target.CurrentMinigameRuntime = this;
            }
        }

        public MinigameSettings MinigameSettingsInstance => Controller as MinigameSettings;

        private MinigameStateMachine StateMachine => Controller.StateMachine as MinigameStateMachine;


        /// <summary>
        /// Becomes MinigameRuntimeManager.Current before the first state is entered.
        /// </summary>
        public override void Start( StateMachineArgument[] arguments ) {
            MinigameRuntimeManager.Current = this;

            base.Start( arguments );
        }


        public void FinishMinigame() {
            End( StateMachine != null ? StateMachine.FinishState : null );
        }


        public void CancelMinigame() {
            End( StateMachine != null ? StateMachine.CancelState : null );
        }


        public override void Dispose() {
            if (IsRunning) End( null );

            if (target != null && ReferenceEquals( target.CurrentMinigameRuntime, this )) target.CurrentMinigameRuntime = null;

            base.Dispose();
        }


        protected override void OnStateEntered( IState state ) {
            MinigameStateMachine stateMachine = StateMachine;

            if (stateMachine != null && (state == (IState) stateMachine.FinishState || state == (IState) stateMachine.CancelState)) End( null );
        }


        /// <summary>
        /// Enters the given end state (which ends the run through OnStateEntered), or ends the
        /// run at once when there is none or it is already current.
        /// </summary>
        private void End( AbstractMinigameState endState ) {
            if (!IsRunning) return;

            if (endState != null && CurrentState != (IState) endState) {
                ChangeState( endState, null );
                return;
            }

            Stop();
            MinigameRuntimeManager.OnMinigameEnded( this );
        }


        public static implicit operator bool( MinigameRuntime runtime ) {
            return !ReferenceEquals( runtime, null );
        }
    }
}
