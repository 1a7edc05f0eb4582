namespace elbeRo.StateMachine
{
    using System.Collections.Generic;

    using elbeRo.Graphs;

    public interface IStateMachine : IGraph
    {
        /// <summary>
        /// This machine's any-state transitions, then those of its nested machines, depth first.
        /// </summary>
        List<ITransition> AnyStateTransitionsRecursive { get; }
    }
}
