namespace elbeRo.Graphs
{
    using System.Collections.Generic;

    /// <summary>
    /// A graph of nodes that may sit inside another graph.
    /// </summary>
    public interface IGraph
    {
        /// <summary>
        /// The enclosing graph, or null for a top-level graph.
        /// </summary>
        IGraph Parent { get; }

        /// <summary>
        /// Adds this graph's transitions that leave the nested graph <paramref name="from"/>.
        /// </summary>
        void GetGraphTransitions(List<ITransition> result, IGraph from);

        INode GetFirstValidNode();
    }
}
