using System;

namespace HorseHotel.GameLogic.Horses
{
    /// <summary>
    /// What a guest horse suffers from; missions pick one from a flag mask.
    /// </summary>
    [Flags]
    public enum HorseDisease
    {
        Healthy = 1 << 0,
        Sick = 1 << 1
    }
}
