using System;

namespace HorseHotel.GameLogic.Horses
{
    /// <summary>
    /// The attributes every horse has, each on a scale of 0 to 100. Items use them as a flag mask.
    /// </summary>
    [Flags]
    public enum HorseAttributeType
    {
        Agility = 1 << 0,
        Care = 1 << 1,
        Energy = 1 << 2,
        Health = 1 << 3,
        Strength = 1 << 4,
        Trust = 1 << 5
    }
}
