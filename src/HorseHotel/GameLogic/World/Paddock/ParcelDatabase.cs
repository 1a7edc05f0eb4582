using elbeRo.Database;

namespace HorseHotel.GameLogic.World.Paddock
{
	public class ParcelDatabase : AbstractGenericObjectDatabase<ParcelSettings>
	{
		// Static Methods

		public static ParcelSettings FindById(string id)
		{
			AbstractGenericObjectDatabase<ParcelSettings> database;
			// Returns null when no database is loaded or no parcel has a matching id.
			if (RuntimeDatabaseManager.TryGetDatabase(out database))
			{
				return database.FindFirst(delegate (ParcelSettings r) { return r.Id.Equals(id); });
			}

			return null;
		}

		/// <summary>
		/// Gets the total parcel count in the database
		/// </summary>
		/// <returns>Total number of parcels</returns>
		public static int GetMaximumParcelCount()
		{
			AbstractGenericObjectDatabase<ParcelSettings> database;
			if (RuntimeDatabaseManager.TryGetDatabase(out database))
			{
				// Returns 0 when no database is loaded.
				return database.GetAssetCount();
			}

			return 0;
		}
	}
}
