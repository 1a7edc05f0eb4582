/*
 * A single row of the IAP shop, showing an item's localized name, store description and price, its
 * bought and new markers, an optional animated preview, and buy and card buttons that both start
 * the purchase. UpdateData(item) swaps the preview only when the item changes, fills the texts,
 * then asks IAPManager for store data and shows the buy button only when the item is unbought and
 * the manager is connected. Each row listens to every purchase result and reacts only to a
 * successful one whose sku matches its item, playing an effect and switching the preview to
 * unlocked. When the row goes back to the pool it drops its item and its preview.
 */
using elbeRo.AssetVerifier.Attributes;
using UnityEngine;
using UnityEngine.EventSystems;

using Text = UnityEngine.UI.Text;

using elbeRo.General;
using elbeRo.UI.UGUI;
using elbeRo.Singleton;
using elbeRo.Extensions;
using elbeRo.Pooling;
using HorseHotel.Platform.IAP;
using HorseHotel.GameLogic.Player;
using HorseHotel.Platform;

namespace HorseHotel.UI.Dialogs.IAP {
    /// <summary>
    /// Class that represents a shop item.
    /// </summary>
    [AddComponentMenu("HorseHotel/UI/Dialogs/UI: IAP Shop Item")]
    public sealed class IAPShopItem : CachedMonoBehaviour, IPointerClickHandler {
        [SerializeField, VerifyNotNull] Transform previewContainer = null;

        [Header("Buttons"), SerializeField, VerifyNotNull] GameObject buyButton = null;
        [SerializeField, VerifyNotNull] GameObject cardButton = null;
        
        [Header("Texts"), SerializeField, VerifyNotNull] Text titleText = null;
        [SerializeField, VerifyNotNull] Text descriptionText = null;
        [SerializeField, VerifyNotNull] Text priceText = null;

        [Header("Status Indicator"), SerializeField, VerifyNotNull] GameObject boughtIndicator = null;
        [SerializeField, VerifyNotNull] GameObject newIndicator = null;

        [Header("Effects"), SerializeField, VerifyNotNull] GameObject purchaseEffect = null;

        // Private Fields   ---------------------
        GameObject previewInstance;
        /// <summary>
        /// Taken from the spawned preview; null when there is no preview or the preview has no
        /// Animator, and every use checks it.
        /// </summary>
        Animator previewAnimator;

        /// <summary>
        /// Animator parameter ids, computed once in Awake and reused for every preview this row
        /// spawns.
        /// </summary>
        int unlockedHash;
        int randomOffsetHash;

        public IAPItemSettings Item { get; private set; }

        // Unity Methods   ---------------------

        protected override void Awake() {
            base.Awake();

            // Removing before adding keeps exactly one subscription per source even if this runs
            // twice; the buy and card buttons both lead to the same handler.
            UGUIEventListener.Get(buyButton).onPointerClick -= HandleBuyButtonClickEvent;
            UGUIEventListener.Get(buyButton).onPointerClick += HandleBuyButtonClickEvent;

            // card button
            UGUIEventListener.Get(cardButton).onPointerClick -= HandleBuyButtonClickEvent;
            UGUIEventListener.Get(cardButton).onPointerClick += HandleBuyButtonClickEvent;

            IAPManager.Instance.OnPurchaseFinished -= HandlePurchaseFinishedEvent;
            IAPManager.Instance.OnPurchaseFinished += HandlePurchaseFinishedEvent;
            
            unlockedHash = Animator.StringToHash("IsUnlocked");
            randomOffsetHash = Animator.StringToHash("RandomOffset");
        }

        public void UpdateData() {
            UpdateData(Item);
        }

        public void UpdateData(IAPItemSettings item) {
            // The preview is rebuilt only when a different item arrives, so the parameterless
            // refresh keeps the spawned preview and its animation state.
            if(item != Item) UpdatePreview(item);

            Item = item;
            
            bool connected = IAPManager.Instance.IsConnected;
            bool bought = item.IsPurchased;
            bool isNew = item.IsNew;

            boughtIndicator.SetActive(bought);
            newIndicator.SetActive(isNew);

            string title = elbeRo.Localization.Localizer.Get(item.Name);
            string description = elbeRo.Localization.Localizer.Get(item.Description);
            string price = string.Empty;

            descriptionText.text = description;
            titleText.text = title;

            // Default State -------------------------
            buyButton.gameObject.SetActive(false);

            // Fetch data -----------------------------

            string name;
            // On failure the method stops with the buy button still hidden and the price text
            // keeping its previous value.
            if(!IAPManager.Instance.TryGetIAPData(Item.Sku, out name, out description, out price)) {
                Debug.LogError("UIIAPShopItem.UpdateData: Failed to retrieve IAP item data - sku: " + Item.Sku);
                return;
            }

            titleText.text = title;
            // The localized description is replaced by the one from the store data, while the
            // title stays the localized name.
            descriptionText.text = description;

            priceText.text = price;

            // Update button activity
            buyButton.gameObject.SetActive(!bought && connected);
        }

        void ClearPreview() {
            if (previewInstance) {
                GameObjectPool.ReturnToPool(previewInstance);
                previewInstance = null;
            }

            previewAnimator = null;
        }

        void UpdatePreview(IAPItemSettings item) {
            ClearPreview();

            // A null item or one without a PreviewPrefab leaves the row with no preview after
            // ClearPreview.
            if (item && item.PreviewPrefab){
                previewInstance = GameObjectPool.Instantiate(item.PreviewPrefab, previewContainer);
                previewInstance.transform.localPosition = Vector3.zero;
                previewAnimator = previewInstance.GetComponent<Animator>();
                if (previewAnimator) {
                    // Random.value gives each preview its own offset between 0 and 1, and
                    // IsUnlocked starts from the item's purchase state.
                    previewAnimator.SetFloat(randomOffsetHash, UnityEngine.Random.value);
                    previewAnimator.SetBool(unlockedHash, item.IsPurchased);
                }
            }
        }

        // Event Handling -----------------------------
        void HandleBuyButtonClickEvent(GameObject button) {
            // Purchased items ignore clicks from both the buy button and the card button.
            if (Item.IsPurchased) { return; }

            // The player record is loaded directly when LocalPlayer is not yet initialized; the
            // tracked day count falls back to 0 when no record is obtained.
            PlayerRecord record = LocalPlayer.Instance.IsInitialized ? LocalPlayer.Instance.Record : LocalPlayer.LoadRecord();
            Tracking.LogIAPEvent(Item.name, "IAP Klick", record ? record.Days : 0);
            Item.Purchase();
        }

        void HandlePurchaseFinishedEvent(bool success, string sku, bool restored) {
            // Every row receives every purchase result, and the success and sku checks pick out
            // this row; a failed purchase or one for another sku changes nothing here.
            if(success && Item != null && sku.Equals(Item.Sku)) {
                // The effect is parented to the transform of the nearest CanvasGroup on this
                // object or an ancestor and placed at this row's position, so such a CanvasGroup
                // must exist.
                GameObjectPool.Instantiate(purchaseEffect, GetComponentInParent<CanvasGroup>().transform, cachedTransform.position);

                if(previewAnimator) { previewAnimator.SetBool(unlockedHash, true); }

                Item.IsNew = false;
            }
        }

        /// <summary>
        /// The item is marked as seen and cleared, so a reused row starts with no stale item; the
        /// handlers added in Awake stay, as Awake does not run again for a reused row.
        /// </summary>
        void OnReturnedToPool() {
            Item.IsNew = false;
            Item = null;
            
            ClearPreview();
        }

        public void OnPointerClick(PointerEventData eventData) {
        }
    }
}
