/*
 * Shop popup that sells one chosen item and, next to it, a bundle. Show picks the item and bundle,
 * UpdateDataInternal fills prices, names and icons, and each button's background shows whether the
 * player can afford it. A buy first removes the price in credits, then adds the item or items to
 * the player's inventory, tracks the purchase achievement and plays a collect animation from the
 * shop icon to the item's target position in the UI. Bundle contents are granted one by one from a
 * coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using elbeRo.Database;
using elbeRo.AssetVerifier.Attributes;
using HorseHotel.UI.Dialogs;
using elbeRo.General;
using elbeRo.Storage;
using elbeRo.Audio;
using elbeRo.Extensions;
using HorseHotel.GameLogic.Items;
using HorseHotel.GameLogic.Player;
using HorseHotel.Platform.Social.Achievements;
using HorseHotel.Extensions;
using elbeRo.UI.UGUI;
using elbeRo.Localization;
using Coroutine = elbeRo.General.Coroutine;


namespace HorseHotel.UI.Menus.MinigameTreat
{
	[AddComponentMenu("PetHotel/UI/Dialogs/UI: Shop Dialog")]
	public sealed class UIShopDialog : AbstractDialog<UIShopDialog>
	{
		//-------------------------------------------------------------------------
		[SerializeField, VerifyNotNull, Header("Treat Settings")]
		private Image icon			 = null;
		[SerializeField, VerifyNotNull]
		private GameObject buyButton = null;
		[SerializeField, VerifyNotNull ]
		private GameObject tile		 = null;

        [SerializeField, VerifyNotNull]
        private Text priceText = null;        
        [SerializeField, VerifyNotNull]
        private Text itemTitleText = null;		
		//-------------------------------------------------------------------------
		[SerializeField, VerifyNotNull, Header("Bundle Settings")]
		private Image bundleIcon			   = null;
		[SerializeField, VerifyNotNull ]
		private GameObject bundleButton = null;
        [SerializeField, VerifyNotNull]
        private Text bundleTitleText = null;
        [SerializeField, VerifyNotNull]
        private Text bundlePriceText = null;

		//-------------------------------------------------------------------------
		[SerializeField, VerifyNotNull, Header("Button States")]
		private Sprite defaultBackground  = null;
		[SerializeField, VerifyNotNull ]
		private Sprite disabledBackground = null;
        /// <summary>
        /// Set by Show; UpdateDataInternal and the buy handler read it without a null check, so
        /// Show must get an item.
        /// </summary>
        private ItemSettings currentItem;
        private ItemSettings bundleItem;

		//-------------------------------------------------------------------------        
		protected override void OnAwake()
		{
			base.OnAwake();

			UGUIEventListener.Get(buyButton).onPointerClick += HandleBuyButtonClickEvent;
            UGUIEventListener.Get(bundleButton).onPointerClick += HandleBundleButtonClickEvent;
		}



		/// <summary>
		/// Without an explicit bundle, the first database item with an ItemBundleComponent is used.
		/// If the database is not available, the bundle from the previous Show stays.
		/// </summary>
		public void Show(ItemSettings item, ItemSettings bundleItem = null)
		{
			this.currentItem = item;

			if (bundleItem != null)
			{
				this.bundleItem = bundleItem;
			}
            else
            {
                if (RuntimeDatabaseManager.TryGetDatabase<ItemSettings>(out var itemDb))
				{
					this.bundleItem = itemDb.FindFirst(e=>e.GetComponent<ItemBundleComponent>() != null);
				}
            }
			
			ShowInternal();
		}

		
		
		protected override void UpdateDataInternal ()
		{
			priceText.text = currentItem.Price.ToCredits();
			icon.ApplySprite(currentItem.Image);
			itemTitleText.text = Localizer.Get(currentItem.Name);
				// The button stays clickable when the player can't afford the item; only its
				// sprite changes, and the click handler checks again.
				buyButton.GetComponent<Image>().ApplySprite(LocalPlayer.Instance.CanAfford(currentItem.Price) ? 
					defaultBackground : disabledBackground);

			// With no bundle, its texts and icon are left as they were.
			if (bundleItem != null)
			{
				bundleTitleText.text = Localizer.Get(bundleItem.Name);
				bundlePriceText.text = bundleItem.Price.ToCredits();
				bundleIcon.ApplySprite(bundleItem.Image);
				bundleButton.GetComponent<Image>().ApplySprite(LocalPlayer.Instance.CanAfford(bundleItem.Price) ?
					defaultBackground : disabledBackground);
			}
        }

        private void HandleBuyButtonClickEvent(GameObject button)
        {
            // Both checks must pass; the item is only added after RemoveCredits reports success.
            if (LocalPlayer.Instance.CanAfford(currentItem.Price) && LocalPlayer.Instance.RemoveCredits(currentItem.Price))
            {
                LocalPlayer.Instance.AddItem(new ItemRecord(currentItem));
				AchievementsManager.TrackAchievement("Treat_Buy", 1);
				// The collect animation flies from the shop icon to the UI position the canvas
				// gives for this item.
				var targetPosition = UICanvas.GetTargetPosition(currentItem);
                UICanvas.ShowItemCollectMessage(
                    currentItem.Image, 
                    null,
                    currentItem.PickSound,
					currentItem.RewardSound,
                    icon.transform.position,
                    targetPosition,
                    null
                );
			}
		}



		//-------------------------------------------------------------------------
		private void HandleBundleButtonClickEvent (GameObject button)
		{
            // The whole bundle price is taken once, before any contained item is granted.
            if (bundleItem != null && LocalPlayer.Instance.CanAfford(bundleItem.Price) && LocalPlayer.Instance.RemoveCredits(bundleItem.Price))
            {
                Coroutine.Create(AddBundleItems(), true);
            }
		}



		//-------------------------------------------------------------------------
		private System.Collections.IEnumerator AddBundleItems ()
		{
			Vector3 targetPosition = UICanvas.GetTargetPosition(bundleItem);
			var cItemBundle = bundleItem.GetComponent<ItemBundleComponent>();

			for ( int i = 0; i < cItemBundle.BundleItems.Count; i++ )
			{
				var item = new ItemRecord(cItemBundle.BundleItems[i]);
				LocalPlayer.Instance.AddItem(item);
				AchievementsManager.TrackAchievement("Treat_Buy", 1);

				UICanvas.ShowItemCollectMessage(
					cItemBundle.BundleItems[i].Image, 
					null,
					cItemBundle.BundleItems[i].PickSound,
					cItemBundle.BundleItems[i].RewardSound,
					bundleIcon.transform.position,
					targetPosition,
					null
				);

                // The 0.1 s gap staggers the collect animations so each item flies on its own.
                yield return new WaitForSeconds(0.1f);
            }
		}
	}
}
