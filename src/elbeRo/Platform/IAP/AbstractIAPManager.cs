using System;
using System.Collections.Generic;
using Billing;
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.Singleton;

namespace elbeRo.Platform.IAP
{
    /// <summary>
    /// Base of the game's IAP manager: connects to the store with the game's skus, keeps the
    /// store's product data, and runs purchases and restores. Paid and restored purchases are
    /// handed to OnPurchased; every purchase ends with OnPurchaseFinished.
    /// </summary>
    public abstract class AbstractIAPManager<T> : MonoBehaviourSingleton<T> where T : AbstractIAPManager<T>
    {
        /// <summary>
        /// (success, sku, restored) for every finished purchase, paid or not, and for each
        /// restored sku.
        /// </summary>
        public event Action<bool, string, bool> OnPurchaseFinished;

        public event Action OnPurchaseRestoreFinishedEvent;

        /// <summary>
        /// The store's transaction id of the purchase being handed to OnPurchased.
        /// </summary>
        protected string lastTransactionId;

        private readonly Dictionary<string, IAPData> iapData = new Dictionary<string, IAPData>();

        public bool IsConnected { get; private set; }

        /// <summary>
        /// Connects to the store unless connected; once connected the product data of all skus
        /// is read and UpdateIAPItemsEvent is sent.
        /// </summary>
        public void TryConnect()
        {
            if (IsConnected)
            {
                return;
            }

            string[] skus = GetArrayOfItemSkus();
            BillingStandIn.Connect(skus, (bool connected) =>
            {
                IsConnected = connected;

                if (connected)
                {
                    ReadProductData(skus);
                    EventSystem.Instance.SendEvent<UpdateIAPItemsEvent>();
                }
            });
        }

        /// <summary>
        /// Buys the product. Without a connection the purchase finishes unsuccessful at once.
        /// </summary>
        public void Purchase(string sku)
        {
            if (!IsConnected)
            {
                FinishPurchase(false, sku, false);
                return;
            }

            ShowProgress("Purchase", sku);

            BillingStandIn.Purchase(sku, (bool paid, string transactionId) =>
            {
                HideProgress();

                if (paid)
                {
                    lastTransactionId = transactionId;
                    OnPurchased(sku, false);
                }

                FinishPurchase(paid, sku, false);
            });
        }

        /// <summary>
        /// Asks the store for earlier purchases; each restored sku goes to OnPurchased with
        /// restored set, then OnPurchaseRestoreFinishedEvent is raised.
        /// </summary>
        public void RestoreTransactions()
        {
            if (!IsConnected)
            {
                return;
            }

            ShowProgress("Restore", string.Empty);

            BillingStandIn.Restore((string[] skus) =>
            {
                HideProgress();

                for (int i = 0; i < skus.Length; i++)
                {
                    lastTransactionId = null;
                    OnPurchased(skus[i], true);
                    FinishPurchase(true, skus[i], true);
                }

                if (OnPurchaseRestoreFinishedEvent != null)
                {
                    OnPurchaseRestoreFinishedEvent();
                }
            });
        }

        public bool TryGetIAPData(string sku, out IAPData data)
        {
            data = null;
            return sku != null && iapData.TryGetValue(sku, out data);
        }

        public bool TryGetIAPData(string sku, out string name, out string description, out string price)
        {
            IAPData data;
            if (TryGetIAPData(sku, out data))
            {
                name = data.title;
                description = data.description;
                price = data.price;
                return true;
            }

            name = null;
            description = null;
            price = null;
            return false;
        }

        /// <summary>
        /// Grants the product of a paid or restored purchase.
        /// </summary>
        protected abstract void OnPurchased(string sku, bool restored = false);

        protected virtual void ShowProgress(string title, string message)
        {
        }

        protected virtual void HideProgress()
        {
        }

        /// <summary>
        /// The skus of all products the game sells.
        /// </summary>
        protected abstract string[] GetArrayOfItemSkus();

        private void ReadProductData(string[] skus)
        {
            iapData.Clear();

            if (skus == null)
            {
                return;
            }

            for (int i = 0; i < skus.Length; i++)
            {
                BillingProduct product;
                if (BillingStandIn.TryGetProduct(skus[i], out product))
                {
                    iapData[skus[i]] = new IAPData
                    {
                        title = product.Title,
                        description = product.Description,
                        price = product.Price,
                        priceValue = product.PriceValue,
                        currencyCode = product.CurrencyCode,
                    };
                }
            }
        }

        private void FinishPurchase(bool success, string sku, bool restored)
        {
            if (OnPurchaseFinished != null)
            {
                OnPurchaseFinished(success, sku, restored);
            }
        }
    }
}
