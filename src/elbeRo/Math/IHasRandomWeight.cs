namespace elbeRo.Math
{
    /// <summary>
    /// An entry that WeightedRandomList picks with a chance proportional to its weight.
    /// </summary>
    public interface IHasRandomWeight
    {
        float RandomWeight { get; }
    }
}
