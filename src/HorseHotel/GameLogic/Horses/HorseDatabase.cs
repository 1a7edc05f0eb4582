using System.Collections.Generic;
using elbeRo.Database;

namespace HorseHotel.GameLogic.Horses
{
    /// <summary>
    /// Runtime database of all horse definitions.
    /// </summary>
    public sealed class HorseDatabase : AbstractGenericObjectDatabase<HorseSettings>
    {
        /// <summary>
        /// Returns an empty list when no horse database is registered.
        /// </summary>
        public static List<HorseSettings> GetAllHorseSettings()
        {
            AbstractGenericObjectDatabase<HorseSettings> database;
            if (RuntimeDatabaseManager.TryGetDatabase(out database))
            {
                return database.FindAll(settings => true);
            }

            return new List<HorseSettings>();
        }
    }
}
