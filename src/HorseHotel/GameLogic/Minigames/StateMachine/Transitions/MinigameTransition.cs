/*
 * Transition type for minigame state machines whose ConditionTypes admits general state-machine
 * conditions, minigame-specific conditions and shared conditions, building a new array on each
 * read.
 */
#region

using System;
using HorseHotel.GameLogic.Minigames.StateMachine.Actions;
using HorseHotel.GameLogic.Minigames.StateMachine.Conditions;
using HorseHotel.GameLogic.Shared.StateMachine.Conditions;
using elbeRo.StateMachine;
using elbeRo.StateMachine.Conditions;

#endregion



namespace HorseHotel.GameLogic.Minigames.StateMachine.Transitions {
    public sealed class MinigameTransition : SerializedTransition {
        public override Type[] ConditionTypes => new[] {typeof( IStateMachineCondition ), typeof( IMinigameStateMachineCondition ), typeof( ISharedCondition )};
    }
}
