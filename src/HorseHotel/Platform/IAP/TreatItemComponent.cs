/*
 * Purchase reward that gives the local player one new item record built from the configured treat
 * settings on each call, whether the purchase is fresh or restored.
 */
using UnityEngine;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Player;

using Log = elbeRo.Debugging.Logging.Log;

namespace HorseHotel.Platform.IAP
{
[AddComponentMenu("Treat Item")]
public sealed class TreatItemComponent : AbstractIAPItemComponent
{
    [SerializeField] private ItemSettings treatItem;
	
    
    public override void OnPurchased(bool restored)
    {
        LocalPlayer.Instance.AddItem(new ItemRecord(treatItem));
    }
}

}
