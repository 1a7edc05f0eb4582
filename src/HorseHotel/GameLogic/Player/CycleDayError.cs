using System;

namespace HorseHotel.GameLogic.Player
{
    /// <summary>
    /// Why the day cannot be cycled; None means it can.
    /// </summary>
    [Flags]
    public enum CycleDayError
    {
        None = 0,
        HorseNeedsFood = 1 << 0,
        HorseNeedsWater = 1 << 1,
        StableIsDirty = 1 << 2
    }
}
