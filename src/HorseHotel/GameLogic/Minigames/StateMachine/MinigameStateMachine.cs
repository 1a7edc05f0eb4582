/*
 * Gives minigame code a typed view of a serialized state machine's node list. Properties pick out
 * the ordinary MinigameState nodes and the first start, finish and cancel nodes, and cast the
 * controller to minigame settings and its runtime to a MinigameRuntime.
 */
#region

using HorseHotel.GameLogic.Minigames.StateMachine.States;
using elbeRo.Graphs;
using elbeRo.Serialization;
using elbeRo.StateMachine;

#endregion



namespace HorseHotel.GameLogic.Minigames.StateMachine {
    public sealed class MinigameStateMachine : SerializedStateMachine {
        /// <summary>
        /// The MinigameState nodes in node order; start, finish and cancel states are left out.
        /// </summary>
        public MinigameState[] States => nodes.FindAll( n => n is MinigameState ).ConvertAll( n => (MinigameState) n ).ToArray();

        public StartState StartState => FindFirstState<StartState>();
        public FinishState FinishState => FindFirstState<FinishState>();
        public CancelState CancelState => FindFirstState<CancelState>();

        public MinigameSettings MinigameSettings => Controller as MinigameSettings;

        public MinigameRuntime Runtime => (Controller as StateMachineController).Runtime as MinigameRuntime;


        /// <summary>
        /// Scans nodes in order and returns the first node of type T, or null when none matches, so
        /// any later node of the same type is never returned.
        /// </summary>
        private T FindFirstState< T >() where T : SerializedNode {
            for (int count = nodes.Count, i = 0; i < count; i++) {
                if (nodes[i] is T) return nodes[i] as T;
            }

            return null;
        }
    }
}
