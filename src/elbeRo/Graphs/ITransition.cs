namespace elbeRo.Graphs
{
    public interface ITransition
    {
        bool Validate();

        INode GetNextNode();

        /// <summary>
        /// Called when the transition has been taken.
        /// </summary>
        void OnTransitioned();
    }
}
