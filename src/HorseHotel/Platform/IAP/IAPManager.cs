/*
 * Routes completed purchases and restores into the game. The item asset found for the SKU applies
 * its reward, and a fresh purchase is logged with the player's day count. OnTransaction then
 * passes the SKU and transaction id on. Progress requests become parameterless events, and their
 * title and message are dropped.
 */
using UnityEngine;
using System;
using HorseHotel.GameLogic.Player;

using Log = elbeRo.Debugging.Logging.Log;


namespace HorseHotel.Platform.IAP
{
public sealed class IAPManager : elbeRo.Platform.IAP.AbstractIAPManager<IAPManager>
{
    public event Action OnShowProgress;
    
    public event Action OnHideProgress;

    public event Action<string, string, bool> OnTransaction;


    protected override void OnPurchased(string sku, bool restored = false)
    {
        IAPItemSettings iapItem = IAPItemDatabase.GetIAPItemBySku(sku);
        if (iapItem)
        {
            iapItem.OnPurchased(restored);
        }
        
        if (!restored)
        {
            // Uses the live record once the player is initialized, and otherwise loads the stored
            // one; a missing record logs day 0.
            PlayerRecord record = LocalPlayer.Instance.IsInitialized ? LocalPlayer.Instance.Record : LocalPlayer.LoadRecord();
            Tracking.LogIAPEvent(iapItem.name, "IAP Bought", record ? record.Days : 0);
        }
        
        if (OnTransaction != null)
        {
            OnTransaction(sku, lastTransactionId, restored);
        }
    }

    protected override void ShowProgress(string title, string message)
    {
        if (OnShowProgress != null)
        {
            OnShowProgress();
        }
    }

    protected override void HideProgress()
    {
        if (OnHideProgress != null)
        {
            OnHideProgress();
        }
    }

    protected override string[] GetArrayOfItemSkus()
    {
        return IAPItemDatabase.GetArrayOfItemSkus();
    }
}

}
