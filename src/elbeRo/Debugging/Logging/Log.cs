namespace elbeRo.Debugging.Logging
{
    /// <summary>
    /// The studio's log front end; the game logs through UnityEngine.Debug and only names this type
    /// in aliases.
    /// </summary>
    public static class Log
    {
    }
}
