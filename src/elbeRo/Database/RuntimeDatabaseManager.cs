using System.Collections.Generic;
using UnityEngine;

namespace elbeRo.Database
{
    /// <summary>
    /// The databases that the game registered at start, found by the type of asset they hold.
    /// </summary>
    public static class RuntimeDatabaseManager
    {
        private static readonly List<ScriptableObject> databases = new List<ScriptableObject>();

        /// <summary>
        /// Adds an AbstractGenericObjectDatabase. A database of the same asset type that was
        /// registered before is replaced.
        /// </summary>
        public static void Register(ScriptableObject database)
        {
            if (database == null)
            {
                return;
            }
            System.Type elementType = GetElementType(database.GetType());
            if (elementType == null)
            {
                Debug.LogError("RuntimeDatabaseManager: " + database.name + " is not an AbstractGenericObjectDatabase.");
                return;
            }
            databases.RemoveAll(d => d == null || GetElementType(d.GetType()) == elementType);
            databases.Add(database);
        }

        /// <summary>
        /// The registered database of assets of type T.
        /// </summary>
        public static bool TryGetDatabase<T>(out AbstractGenericObjectDatabase<T> database) where T : UnityEngine.Object
        {
            for (int i = 0; i < databases.Count; i++)
            {
                database = databases[i] as AbstractGenericObjectDatabase<T>;
                if (database != null)
                {
                    return true;
                }
            }
            database = null;
            return false;
        }

        /// <summary>
        /// The asset with the id in the registered database of assets of type T.
        /// </summary>
        public static bool TryGetAsset<T>(string id, out T asset) where T : IdAsset
        {
            AbstractGenericObjectDatabase<T> database;
            if (id != null && TryGetDatabase(out database))
            {
                asset = database.FindFirst(a => a != null && a.Id == id);
                return asset != null;
            }
            asset = null;
            return false;
        }

        private static System.Type GetElementType(System.Type type)
        {
            for (System.Type t = type; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(AbstractGenericObjectDatabase<>))
                {
                    return t.GetGenericArguments()[0];
                }
            }
            return null;
        }
    }
}
