using System;

namespace elbeRo.Platform.IAP
{
    /// <summary>
    /// Store data of one product.
    /// </summary>
    [Serializable]
    public class IAPData
    {
        public string title;
        public string description;
        /// <summary>Formatted price for display, e.g. "0.99 EUR".</summary>
        public string price;
        /// <summary>Price number as text, e.g. "0.99".</summary>
        public string priceValue;
        public string currencyCode;
    }
}
