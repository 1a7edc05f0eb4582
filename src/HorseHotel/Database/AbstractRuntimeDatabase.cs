using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

namespace HorseHotel.Database
{
    /// <summary>
    /// Saved list of records held by the player record. Only records are kept, never Unity
    /// objects, so it can be saved with BinaryFormatter.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class AbstractRuntimeDatabase<T> where T : class
    {
        [SerializeField, DataMember] protected List<T> records = new List<T>();

        [IgnoreDataMember]
        public int Count
        {
            get { return records.Count; }
        }

        /// <summary>
        /// Adds the record once; adding it again returns false.
        /// </summary>
        public virtual bool Add(T record)
        {
            if (record == null || records.Contains(record))
            {
                return false;
            }

            records.Add(record);
            return true;
        }

        public virtual bool Remove(T record)
        {
            return records.Remove(record);
        }

        public void Clear()
        {
            records.Clear();
        }

        /// <summary>
        /// Runs over a copy, so the action may add or remove records.
        /// </summary>
        public void ForEach(Action<T> action)
        {
            T[] copy = records.ToArray();
            for (int i = 0; i < copy.Length; ++i)
            {
                action(copy[i]);
            }
        }

        public List<T> FindAll(Predicate<T> predicate)
        {
            return records.FindAll(predicate);
        }

        public T FindFirst(Predicate<T> predicate)
        {
            return records.Find(predicate);
        }

        public T[] ToArray()
        {
            return records.ToArray();
        }
    }
}
