using HorseHotel.GameLogic.Items;

namespace HorseHotel.Events.Player.Inventory
{
    /// <summary>
    /// Pooled event sent when an item was added to the inventory.
    /// </summary>
    public class ItemAddedEvent : PlayerRecordEvent
    {
        public ItemRecord Item { get; set; }

        public override void OnReturnedToPool()
        {
            base.OnReturnedToPool();

            Item = null;
        }
    }
}
