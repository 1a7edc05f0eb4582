/*
 * Builds and maintains the in-app purchase shop list. Each time the dialog is enabled it
 * subscribes to event-system and IAPManager callbacks, asks the manager to connect, and spawns one
 * pooled IAPShopItem row for each database entry flagged DisplayInShop. Disabling it unsubscribes
 * and returns every row to the pool, so the list is rebuilt from the database on the next enable.
 * Item-list updates, finished purchases, finished restores and a regained connection all lead to
 * UpdateData, while the manager's show and hide progress callbacks switch a loading effect on and
 * off.
 */
using elbeRo.AssetVerifier.Attributes;
using UnityEngine;

using Button = UnityEngine.UI.Button;

using elbeRo.EventSystems;
using stmEvents = elbeRo.EventSystems.Events;
using elbeRo.Extensions;
using elbeRo.Pooling;
using elbeRo.UI.UGUI;
using elbeRo.Audio;
using System.Collections.Generic;
using HorseHotel.Platform.IAP;

namespace HorseHotel.UI.Dialogs.IAP {
    [AddComponentMenu("HorseHotel/UI/Menus/Shop/IAPShopMenu")]
    public class IAPShopDialog : AbstractDialog<IAPShopDialog> {
        // Serialized Fields ------------------------
        [Header("Buttons"), SerializeField, VerifyNotNull] GameObject restoreButton;
        /// <summary>
        /// Template for every row; it needs an IAPShopItem component, because FillGrid reads one
        /// from each instance and uses it without a null check.
        /// </summary>
        [Header("Shop Data"), SerializeField, VerifyNotNull] GameObject shopItemPrefab = null;
        [SerializeField, VerifyNotNull] Transform itemContainer = null;

        [Header("Loading FX"), SerializeField, VerifyNotNull] GameObject loadingEffect = null;

        // Private Fields ---------------------------
        List<IAPShopItem> shopItems;

        // Unity Methods ---------------------------
        protected override void OnAwake() {
            // The row list is created here, before any enable, so ClearGrid and UpdateDataInternal
            // always find a list.
            base.OnAwake();

            restoreButton.SetActive(false);

            // Member
            shopItems = new List<IAPShopItem>();
        }

        protected override void OnEnable() {
            base.OnEnable();

            EventSystem.Instance.AddListener<stmEvents.UpdateIAPItemsEvent>(HandleUpdateIAPItemsEvent);
            EventSystem.Instance.AddListener<stmEvents.NetworkReachabilityEvent>(HandleNetworkReachabilityEvent);

            IAPManager.Instance.OnShowProgress += HandleShowProgressEvent;
            IAPManager.Instance.OnHideProgress += HandleHideProgressEvent;
            IAPManager.Instance.OnPurchaseFinished += HandlePurchaseFinishedEvent;
            IAPManager.Instance.OnPurchaseRestoreFinishedEvent += HandlePurchaseRestoreFinishedEvent;
            // Handlers are attached before TryConnect, so any callback the connection attempt
            // raises already finds them.
            IAPManager.Instance.TryConnect();

            // The template itself is kept inactive; FillGrid switches on each pooled copy
            // explicitly instead.
            shopItemPrefab.SetActive(false);

            FillGrid();
        }

        void OnDisable() {
            EventSystem.Instance.RemoveListener<stmEvents.UpdateIAPItemsEvent>(HandleUpdateIAPItemsEvent);
            EventSystem.Instance.RemoveListener<stmEvents.NetworkReachabilityEvent>(HandleNetworkReachabilityEvent);

            IAPManager.Instance.OnShowProgress -= HandleShowProgressEvent;
            IAPManager.Instance.OnHideProgress -= HandleHideProgressEvent;
            IAPManager.Instance.OnPurchaseFinished -= HandlePurchaseFinishedEvent;
            IAPManager.Instance.OnPurchaseRestoreFinishedEvent -= HandlePurchaseRestoreFinishedEvent;

            // Rows are handed back on every disable, pairing with FillGrid in OnEnable so rows do
            // not pile up across show and hide cycles.
            ClearGrid();
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        public void Show(System.Action onComplete = null, System.Action onHide = null) {
            ShowInternal(onHide, onComplete);
        }

        /// <summary>
        /// Refreshes every row in place with the item it already holds, so price, purchase state
        /// and buy button can change without rebuilding the grid.
        /// </summary>
        protected override void UpdateDataInternal() {
            for (int i = 0; i < shopItems.Count; i++) {
                shopItems[i].UpdateData();
            }
        }

        void FillGrid() {
            // Only entries with DisplayInShop become rows, in database order; with none flagged
            // the grid stays empty.
            IAPItemSettings[] allShopItems = IAPItemDatabase.GetArrayOfItems();
            for (int i = 0; i < allShopItems.Length; i++) {
                if (allShopItems[i].DisplayInShop) {
                    GameObject itemGO = GameObjectPool.Instantiate(shopItemPrefab, itemContainer);
                    itemGO.SetActive(true);

                    IAPShopItem item = itemGO.GetComponent<IAPShopItem>();
                    item.UpdateData(allShopItems[i]);
                    shopItems.Add(item);
                }
            }
        }

        void ClearGrid() {
            if (shopItems != null) {
                int i = shopItems.Count;
                // Walks from the end with a pre-decrement, so i runs from Count-1 down to 0 and an
                // empty list does nothing; the list is emptied only after every row is back in the
                // pool.
                while (--i >= 0) {
                    GameObjectPool.ReturnToPool(shopItems[i].gameObject);
                }
                shopItems.Clear();
            }
        }

        // IAP HANDLING ---------------------------

        /// <summary>
        /// Callback sent when the network reachability changes.
        /// </summary>
        public void HandleNetworkReachabilityEvent(stmEvents.NetworkReachabilityEvent ev) {
            // Only a reachable network leads to action: without a connection the manager is asked
            // to connect, otherwise the rows are refreshed straight away.
            if (ev.Reachability == NetworkReachability.NotReachable) {
            } else {
                if (!IAPManager.Instance.IsConnected) {
                    IAPManager.Instance.TryConnect();
                }
                else {
                    HandleUpdateIAPItemsEvent(null);
                }
            }
        }

        void HandleUpdateIAPItemsEvent(stmEvents.UpdateIAPItemsEvent ev) {
            UpdateData();
        }

        /// <summary>
        /// Every purchase result refreshes all rows regardless of success or sku, so a bought item
        /// loses its buy button on the next refresh.
        /// </summary>
        void HandlePurchaseFinishedEvent(bool success, string sku, bool restored) {
            UpdateData();
        }

        void HandleShowProgressEvent() {
            // The null check lets the dialog run without a loading effect assigned.
            if (loadingEffect) loadingEffect.SetActive(true);
        }

        void HandleHideProgressEvent() {
            if (loadingEffect) loadingEffect.SetActive(false);
        }

        public void HandlePurchaseRestoreFinishedEvent() {
            HandleUpdateIAPItemsEvent(null);
        }

        // EVENT HANDLING ----------------------------------

        #region EventHandlers

        protected override void HandleBlockerClickedEvent(GameObject go) {
            // Deactivated: Cheat option!!
        }

        void HandleRestoreButtonClickEvent(GameObject go) {
            IAPManager.Instance.RestoreTransactions();
        }

        #endregion
    }
}
