namespace elbeRo.General
{
    public interface IPausable
    {
        bool IsPaused { get; }

        /// <summary>
        /// Returns false when there was nothing to pause.
        /// </summary>
        bool Pause();

        /// <summary>
        /// Returns false when there was nothing to continue.
        /// </summary>
        bool Continue();
    }
}
