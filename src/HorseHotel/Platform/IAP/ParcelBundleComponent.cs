/*
 * Purchase reward that unlocks every parcel listed on the component, in array order, on each call;
 * the restored flag is ignored, so a restore runs the same unlocks.
 */
using UnityEngine;
using HorseHotel.GameLogic.World.Paddock;
using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.World;

using Log = elbeRo.Debugging.Logging.Log;

namespace HorseHotel.Platform.IAP
{
[AddComponentMenu("Parcel Bundle")]
public sealed class ParcelBundleComponent : AbstractIAPItemComponent
{
	[SerializeField] private ParcelSettings[] parcels;
	
	
	public override void OnPurchased(bool restored)
	{
	    for(int n=0; n<parcels.Length; n++)
	    {
	        LocalPlayer.Instance.UnlockParcel(parcels[n]);
	    }
	}
}

}
