using elbeRo.Database;

namespace HorseHotel.Platform.IAP
{
    public sealed class IAPItemDatabase : AbstractGenericObjectDatabase<IAPItemSettings>
    {
        // Static Methods

        /// <summary>
        /// All products of the registered database, or an empty array when none is registered.
        /// </summary>
        public static IAPItemSettings[] GetArrayOfItems()
        {
            AbstractGenericObjectDatabase<IAPItemSettings> database;
            if (RuntimeDatabaseManager.TryGetDatabase(out database))
            {
                return database.FindAll(delegate (IAPItemSettings item) { return true; }).ToArray();
            }

            return new IAPItemSettings[0];
        }

        /// <summary>
        /// The skus of all products, in database order.
        /// </summary>
        public static string[] GetArrayOfItemSkus()
        {
            IAPItemSettings[] items = GetArrayOfItems();
            string[] skus = new string[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                skus[i] = items[i].Sku;
            }

            return skus;
        }

        /// <summary>
        /// The product with the sku, or null when no database is registered or no product has it.
        /// </summary>
        public static IAPItemSettings GetIAPItemBySku(string sku)
        {
            AbstractGenericObjectDatabase<IAPItemSettings> database;
            if (RuntimeDatabaseManager.TryGetDatabase(out database))
            {
                return database.FindFirst(delegate (IAPItemSettings item) { return item.Sku == sku; });
            }

            return null;
        }
    }
}
