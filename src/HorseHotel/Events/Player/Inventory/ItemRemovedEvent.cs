using HorseHotel.GameLogic.Items;

namespace HorseHotel.Events.Player.Inventory
{
    /// <summary>
    /// Pooled event sent when an item was removed from the inventory.
    /// </summary>
    public class ItemRemovedEvent : PlayerRecordEvent
    {
        public ItemRecord Item { get; set; }

        public override void OnReturnedToPool()
        {
            base.OnReturnedToPool();

            Item = null;
        }
    }
}
