using System;
using System.Collections.Generic;

namespace elbeRo.General
{
    public static class EnumExtensions
    {
        /// <summary>
        /// One of the single-bit members set in the value, chosen at random. A value without any
        /// such member set is returned as it is.
        /// </summary>
        public static T GetRandomEnumValue<T>(this Enum value) where T : struct
        {
            long bits = Convert.ToInt64(value);
            List<T> candidates = new List<T>();
            foreach (T member in Enum.GetValues(typeof(T)))
            {
                long memberBits = Convert.ToInt64(member);
                if (memberBits != 0 && (memberBits & (memberBits - 1)) == 0 && (bits & memberBits) == memberBits)
                {
                    candidates.Add(member);
                }
            }
            if (candidates.Count == 0)
            {
                return (T)Enum.ToObject(typeof(T), bits);
            }
            return candidates[UnityEngine.Random.Range(0, candidates.Count)];
        }
    }
}
