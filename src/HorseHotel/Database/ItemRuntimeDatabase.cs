using System;
using HorseHotel.GameLogic.Items;

namespace HorseHotel.Database
{
    /// <summary>
    /// The player's inventory: one record per item id that carries the count.
    /// </summary>
    [Serializable]
    public sealed class ItemRuntimeDatabase : AbstractRuntimeDatabase<ItemRecord>
    {
        /// <summary>
        /// An item already held adds its count to the held record; a new one is stored.
        /// </summary>
        public override bool Add(ItemRecord itemRecord)
        {
            if (!itemRecord)
            {
                return false;
            }

            ItemRecord held = FindById(itemRecord.ItemSettingsId);
            if (held != null && held != itemRecord)
            {
                held.Count += itemRecord.Count;
                return true;
            }

            return base.Add(itemRecord);
        }

        /// <summary>
        /// Takes the record's count from the held record of the same id; the held record itself
        /// stands for one unit. A record that is used up is removed. Fails when too few are held.
        /// </summary>
        public override bool Remove(ItemRecord itemRecord)
        {
            if (!itemRecord)
            {
                return false;
            }

            ItemRecord held = FindById(itemRecord.ItemSettingsId);
            int amount = held == itemRecord ? 1 : itemRecord.Count;
            if (held == null || held.Count < amount)
            {
                return false;
            }

            held.Count -= amount;
            if (held.Count <= 0)
            {
                base.Remove(held);
            }

            return true;
        }

        private ItemRecord FindById(string itemSettingsId)
        {
            return FindFirst(item => item.ItemSettingsId == itemSettingsId);
        }
    }
}
