using System;
using UnityEngine;

namespace elbeRo.General
{
    [Serializable]
    public struct MinMaxInt
    {
        public int min;
        public int max;

        public MinMaxInt(int min, int max)
        {
            this.min = min;
            this.max = max;
        }

        /// <summary>
        /// A random value from min to max; max is included only when maxInclusive is set.
        /// </summary>
        public int RandomRange(bool maxInclusive)
        {
            return UnityEngine.Random.Range(min, maxInclusive ? max + 1 : max);
        }
    }
}
