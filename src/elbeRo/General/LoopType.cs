namespace elbeRo.General
{
    /// <summary>
    /// How an audio object or effect repeats: Clip loops one audio clip, Effect loops one effect;
    /// the Sequence modes run through all entries.
    /// </summary>
    public enum LoopType
    {
        None,
        Clip,
        Effect,
        SequenceRandomOrder,
        Sequence,
        SequenceLoopLast,
        SequenceOnce
    }
}
