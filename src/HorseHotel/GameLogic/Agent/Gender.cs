using System;

namespace HorseHotel.GameLogic.Agent
{
    /// <summary>
    /// Gender of horses, owners and the player; a flag mask where settings allow several.
    /// </summary>
    [Flags]
    public enum Gender
    {
        Male = 1 << 0,
        Female = 1 << 1
    }
}
