namespace elbeRo.General
{
    /// <summary>
    /// How the next entry of an audio object or effect is chosen.
    /// </summary>
    public enum PickType
    {
        Disabled,
        Random,
        Sequence,
        RandomNotTwice,
        LoopStartingWithFirst
    }
}
