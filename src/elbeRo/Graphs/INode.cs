/*
 * Node returned by transitions and graphs, looked up by its name.
 */
namespace elbeRo.Graphs
{
    public interface INode
    {
        /// <summary>
        /// SerializedGraph.FindNodeByName returns the first node whose name matches.
        /// </summary>
        string UniqueName { get; }
    }
}
