using System;
using HorseHotel.GameLogic.Horses;

namespace HorseHotel.Database
{
    /// <summary>
    /// The horses in the player's stable.
    /// </summary>
    [Serializable]
    public sealed class HorseRuntimeDatabase : AbstractRuntimeDatabase<HorseRecord>
    {
        /// <summary>
        /// Returns null when no horse has the Guid.
        /// </summary>
        public HorseRecord GetByGUID(string guid)
        {
            return FindFirst(horse => horse.Guid == guid);
        }
    }
}
