using System.Collections.Generic;
using UnityEngine;

using elbeRo.Attributes;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Platform;

namespace HorseHotel.Platform.IAP
{
    /// <summary>
    /// A shop product: its store sku, its loca ids and preview, and the parts that grant it. The
    /// purchased and new flags are kept in the PlayerPrefs under the sku.
    /// </summary>
    public sealed class IAPItemSettings : ScriptableObject
    {
        [SerializeField]
        [VerifyNotNullOrEmpty]
        private string sku;

        [SerializeField]
        [LocalizedString]
        [Tooltip("This will be used as loca id.")]
        private string itemName;

        [SerializeField]
        [LocalizedString]
        private string itemDescription;

        [SerializeField]
        private bool displayInShop = true;

        [SerializeField]
        private GameObject previewPrefab;

        [SerializeField]
        [VerifyNotNull]
        private List<AbstractIAPItemComponent> components = new List<AbstractIAPItemComponent>();

        public string Sku
        {
            get { return sku; }
        }

        public string Name
        {
            get { return itemName; }
        }

        public string Description
        {
            get { return itemDescription; }
        }

        public bool DisplayInShop
        {
            get { return displayInShop; }
        }

        public GameObject PreviewPrefab
        {
            get { return previewPrefab; }
        }

        /// <summary>
        /// Set once the product was bought or restored.
        /// </summary>
        public bool IsPurchased
        {
            get { return PlayerPrefsManager.GetBool("IAP.Purchased." + sku); }
        }

        /// <summary>
        /// True until the product was seen in the shop or bought.
        /// </summary>
        public bool IsNew
        {
            get { return PlayerPrefsManager.GetBool("IAP.New." + sku, true); }
            set { PlayerPrefsManager.SetBool("IAP.New." + sku, value); }
        }

        /// <summary>
        /// Buys the product from the store; the IAP manager calls OnPurchased when it is paid.
        /// </summary>
        public void Purchase()
        {
            IAPManager.Instance.Purchase(sku);
        }

        /// <summary>
        /// Marks the product as purchased and lets each of its parts grant its share.
        /// </summary>
        public void OnPurchased(bool restored)
        {
            PlayerPrefsManager.SetBool("IAP.Purchased." + sku, true);

            for (int i = 0; i < components.Count; i++)
            {
                if (components[i])
                {
                    components[i].OnPurchased(restored);
                }
            }
        }
    }
}
