namespace elbeRo.UI.Transition
{
    /// <summary>
    /// An object that holds transitions (usually its children's).
    /// </summary>
    public interface ITransitionContainer
    {
    }
}
