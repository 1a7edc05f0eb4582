using UnityEngine;

namespace HorseHotel.GameLogic.Items
{
	/// <summary>
	/// Marks an item as coins: adding it to the inventory adds Count times Price credits instead.
	/// </summary>
	[AddComponentMenu("Coin")]
	[elbeRo.Attributes.DisallowMultipleComponent(typeof(CoinComponent))]
	public sealed class CoinComponent : AbstractItemComponent
	{
	}
}
