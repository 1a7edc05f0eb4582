using System;
using HorseHotel.GameLogic.World.Paddock;

namespace HorseHotel.Database
{
    /// <summary>
    /// The player's parcel records, one per parcel id.
    /// </summary>
    [Serializable]
    public sealed class ParcelRuntimeDatabase : AbstractRuntimeDatabase<ParcelRecord>
    {
        /// <summary>
        /// Returns the record of the parcel, creating it from the settings' initial state when the
        /// player has none yet. Null settings give null.
        /// </summary>
        public ParcelRecord LoadOrCreateRecord(ParcelSettings settings)
        {
            if (!settings)
            {
                return null;
            }

            ParcelRecord record = FindFirst(parcel => parcel.ParcelSettingsId == settings.Id);
            if (record == null)
            {
                record = new ParcelRecord(settings);
                Add(record);
            }

            return record;
        }
    }
}
