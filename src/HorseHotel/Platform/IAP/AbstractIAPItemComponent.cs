using UnityEngine;

namespace HorseHotel.Platform.IAP
{
    /// <summary>
    /// A part of a shop product, kept as a sub-asset of its IAPItemSettings; it grants its share of
    /// the product when the product is bought or restored.
    /// </summary>
    public abstract class AbstractIAPItemComponent : ScriptableObject
    {
        public abstract void OnPurchased(bool restored);
    }
}
