namespace HorseHotel.GameLogic.Horses
{
    /// <summary>
    /// Where a jumping obstacle stands relative to the horse's run.
    /// </summary>
    public enum ObstacleState
    {
        Upcoming,
        Current,
        Passed
    }
}
