namespace elbeRo.Graphs
{
    public interface INode
    {
        IGraph Parent { get; }

        string UniqueName { get; }
    }
}
