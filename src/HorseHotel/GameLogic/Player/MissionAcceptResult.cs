/*
 * Result of accepting a mission, with two outcomes: Accepted or Failed.
 */
namespace HorseHotel.GameLogic.Player
{
    public enum MissionAcceptResult
    {
        Accepted,
        Failed
    }
}
