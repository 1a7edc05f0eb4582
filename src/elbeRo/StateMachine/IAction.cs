namespace elbeRo.StateMachine
{
    public interface IAction
    {
        /// <summary>
        /// Read-only here; each implementer decides how it is set.
        /// </summary>
        bool Enabled { get; }
    }
}
