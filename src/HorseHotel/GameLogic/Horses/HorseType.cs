using System;

namespace HorseHotel.GameLogic.Horses
{
    /// <summary>
    /// Breed of a horse; a flag mask where missions accept several.
    /// </summary>
    [Flags]
    public enum HorseType
    {
        Quarter = 1 << 0
    }
}
