/*
 * Fills one pooled wheel slice with an item's image, its slice color and a count label, and keeps
 * the item and color so the wheel can report the winner.
 */
using UnityEngine;
using UnityEngine.UI;
using BrightLib.Properties;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Database;
using elbeRo.Extensions;
using elbeRo.General;
using HorseHotel.GameLogic.Items;

namespace HorseHotel.UI.Dialogs
{
	[AddComponentMenu( "HorseHotel/UI/Dialogs/UI: Spinning Wheel Item" )]
	public sealed class UISpinningWheelItem : CachedMonoBehaviour
	{
		[SerializeField, VerifyNotNull]
		private Image image = null;
		[SerializeField, VerifyNotNull]
		private Image slice = null;
		[SerializeField, VerifyNotNull]
		private Text countText = null;

		public ItemSettings Item { get; private set; }
		public Color32 Color { get; private set; }

		public void UpdateData( ItemSettings item, Color32 color )
		{
			Color = color;
			Item = item;
			image.ApplySprite( item.Image );
			slice.color = color;
			// Coin items show their count as credits; any other item shows a multiplier such as
			// "x3".
			if ( item.GetComponent<CoinComponent>() )
			{
				countText.text = item.Count.ToCredits();
			}
			else
			{
				countText.text = "x" + item.Count;
			}
		}



		/// <summary>
		/// Clears Item, so a slice reused from the pool keeps no settings from its last use until
		/// UpdateData runs again.
		/// </summary>
		private void OnReturnedToPool()
		{
			Item = null;
		}
	}
}
