using System;
using UnityEngine;

namespace elbeRo.General
{
    [Serializable]
    public struct MinMaxFloat
    {
        public float min;
        public float max;

        public MinMaxFloat(float min, float max)
        {
            this.min = min;
            this.max = max;
        }

        /// <summary>
        /// A random value between min and max (both inclusive).
        /// </summary>
        public float RandomRange()
        {
            return UnityEngine.Random.Range(min, max);
        }
    }
}
