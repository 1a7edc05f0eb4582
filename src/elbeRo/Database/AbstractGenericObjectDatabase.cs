using System;
using System.Collections.Generic;
using UnityEngine;

namespace elbeRo.Database
{
    /// <summary>
    /// Asset that lists the assets of one type; registered with RuntimeDatabaseManager to be
    /// found at runtime.
    /// </summary>
    public abstract class AbstractGenericObjectDatabase<T> : ScriptableObject where T : UnityEngine.Object
    {
        [SerializeField]
        protected List<T> assets = new List<T>();

        /// <summary>
        /// A new list, so callers may change it.
        /// </summary>
        public List<T> FindAll(Predicate<T> match)
        {
            return assets.FindAll(match);
        }

        /// <summary>
        /// The first matching asset, or null.
        /// </summary>
        public T FindFirst(Predicate<T> match)
        {
            return assets.Find(match);
        }

        public int GetAssetCount()
        {
            return assets.Count;
        }

        public T GetAssetAt(int index)
        {
            return assets[index];
        }
    }
}
