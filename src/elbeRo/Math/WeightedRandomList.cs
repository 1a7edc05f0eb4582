using System.Collections.Generic;

namespace elbeRo.Math
{
    /// <summary>
    /// Picks entries with a chance proportional to their RandomWeight. The list keeps its own copy
    /// of the entries, so removing picks leaves the source collection unchanged.
    /// </summary>
    public class WeightedRandomList<T> where T : IHasRandomWeight
    {
        private readonly List<T> items;

        public WeightedRandomList(IEnumerable<T> items)
        {
            this.items = new List<T>(items);
        }

        /// <summary>
        /// Returns the entry whose cumulative weight span contains r01 (0..1) times the total
        /// weight. With weights 1 and 3, r01 below 0.25 gives the first entry, otherwise the
        /// second. Entries with a weight of 0 or less are never picked; without any positive
        /// weight the result is default(T).
        /// </summary>
        public T GetItem(float r01)
        {
            int index = GetIndex(r01);
            return index < 0 ? default(T) : items[index];
        }

        /// <summary>
        /// Like GetItem, but the picked entry is removed, so later picks cannot return it again.
        /// </summary>
        public T GetAndRemoveItem(float r01)
        {
            int index = GetIndex(r01);

            if (index < 0)
            {
                return default(T);
            }

            T item = items[index];
            items.RemoveAt(index);
            return item;
        }

        private int GetIndex(float r01)
        {
            float totalWeight = 0f;
            int lastPositive = -1;

            for (int i = 0; i < items.Count; i++)
            {
                float weight = items[i].RandomWeight;

                if (weight > 0f)
                {
                    totalWeight += weight;
                    lastPositive = i;
                }
            }

            if (lastPositive < 0)
            {
                return -1;
            }

            float target = r01 * totalWeight;
            float sum = 0f;

            for (int i = 0; i < lastPositive; i++)
            {
                float weight = items[i].RandomWeight;

                if (weight > 0f)
                {
                    sum += weight;

                    if (target < sum)
                    {
                        return i;
                    }
                }
            }

            // r01 of 1 (or rounding at the top end) lands on the last weighted entry.
            return lastPositive;
        }
    }
}
