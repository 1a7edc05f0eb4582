/*
 * Owner kinds, one bit each, so a mask can combine them, e.g. Kid | Adult = 6.
 */
#region

using System;

#endregion



namespace HorseHotel.GameLogic.Owner {
    [Flags]
    public enum OwnerType {
        Family = 1 << 0,
        Kid = 1 << 1,
        Adult = 1 << 2,
        Police = 1 << 3,
        Fireman = 1 << 4,
        Lifeguard = 1 << 5,
        Elder = 1 << 6
    }
}
