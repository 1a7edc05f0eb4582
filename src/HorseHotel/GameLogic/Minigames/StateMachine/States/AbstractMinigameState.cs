/*
 * Defines the minigame state types. A shared abstract base exposes the owning MinigameStateMachine
 * and lists the action interfaces its states accept. Four empty sealed subclasses mark start,
 * finish, cancel and ordinary states by their type alone.
 */
#region

using System;
using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using HorseHotel.GameLogic.Shared.StateMachine.Actions;
using elbeRo.StateMachine;

#endregion



namespace HorseHotel.GameLogic.Minigames.StateMachine.States {
    public abstract class AbstractMinigameState : SerializedState {
        protected AbstractMinigameState() {}

        public MinigameStateMachine StateMachine => Parent as MinigameStateMachine;

        public override Type[] ActionTypes => new[] {typeof( IStateMachineAction ), typeof( IMinigameStateMachineAction ), typeof( ISharedAction )};
    }




    public sealed class CancelState : AbstractMinigameState {}




    public sealed class FinishState : AbstractMinigameState {}




    public sealed class MinigameState : AbstractMinigameState {}




    public sealed class StartState : AbstractMinigameState {}
}
