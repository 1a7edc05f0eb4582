namespace HorseHotel.GameLogic.Horses
{
    /// <summary>
    /// The zone of a jumping obstacle the horse is in.
    /// </summary>
    public enum ObstacleZone
    {
        None,
        PreJump,
        JumpOff,
        PostJump
    }
}
