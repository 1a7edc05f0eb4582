using System;
using HorseHotel.GameLogic.Horses;

namespace HorseHotel.Database
{
    /// <summary>
    /// The player's state of each horse definition (unlocked or not).
    /// </summary>
    [Serializable]
    public sealed class HorseSettingsRuntimeDatabase : AbstractRuntimeDatabase<HorseSettingsRecord>
    {
        /// <summary>
        /// Returns the record of the horse settings, creating it from the asset's initial unlock
        /// state when the player has none yet.
        /// </summary>
        public HorseSettingsRecord CreateOrLoad(HorseSettings settings)
        {
            HorseSettingsRecord record = FindFirst(r => r.HorseSettingsId == settings.Id);
            if (record == null)
            {
                record = new HorseSettingsRecord(settings);
                Add(record);
            }

            return record;
        }

        public bool IsUnlocked(HorseSettings settings)
        {
            HorseSettingsRecord record = FindFirst(r => r.HorseSettingsId == settings.Id);
            return record != null && record.Unlocked;
        }
    }
}
