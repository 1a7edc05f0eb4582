// Stand-in for the app-store billing service (outside code: the store's in-app purchase plugin).
// It connects, serves product data made from the skus it is given, answers EVERY purchase as not
// paid (cancelled) and restores nothing. Only a test's own call to AnswerPaidForTest makes the
// next purchase of one sku answer paid; no start option, setting or file can switch it to paid.
using System;
using System.Collections.Generic;

namespace Billing
{
    /// <summary>
    /// Store data of one product, as the store reports it.
    /// </summary>
    public sealed class BillingProduct
    {
        public string Sku { get; internal set; }
        public string Title { get; internal set; }
        public string Description { get; internal set; }
        /// <summary>Formatted price, e.g. "0.99 EUR".</summary>
        public string Price { get; internal set; }
        /// <summary>Price number as text, e.g. "0.99".</summary>
        public string PriceValue { get; internal set; }
        public string CurrencyCode { get; internal set; }
    }

    public static class BillingStandIn
    {
        private const string priceValue = "0.99";
        private const string currencyCode = "EUR";

        private static readonly Dictionary<string, BillingProduct> products = new Dictionary<string, BillingProduct>();
        private static readonly HashSet<string> paidAnswers = new HashSet<string>();
        private static int transactionCounter;

        public static bool IsConnected { get; private set; }

        /// <summary>
        /// Connects (always succeeds) and serves product data for the given skus: title = sku,
        /// description "Description of &lt;sku&gt;", price "0.99 EUR".
        /// </summary>
        public static void Connect(string[] skus, Action<bool> onConnected)
        {
            IsConnected = true;

            if (skus != null)
            {
                foreach (string sku in skus)
                {
                    if (!string.IsNullOrEmpty(sku) && !products.ContainsKey(sku))
                    {
                        products.Add(sku, new BillingProduct
                        {
                            Sku = sku,
                            Title = sku,
                            Description = "Description of " + sku,
                            Price = priceValue + " " + currencyCode,
                            PriceValue = priceValue,
                            CurrencyCode = currencyCode,
                        });
                    }
                }
            }

            if (onConnected != null)
            {
                onConnected(true);
            }
        }

        public static bool TryGetProduct(string sku, out BillingProduct product)
        {
            product = null;
            return IsConnected && sku != null && products.TryGetValue(sku, out product);
        }

        /// <summary>
        /// Answers the purchase at once through onFinished(paid, transactionId). The answer is
        /// "not paid" (transactionId null) unless a test called AnswerPaidForTest(sku) before;
        /// that answer is used up by this purchase.
        /// </summary>
        public static void Purchase(string sku, Action<bool, string> onFinished)
        {
            bool paid = IsConnected && sku != null && products.ContainsKey(sku) && paidAnswers.Remove(sku);
            string transactionId = paid ? "standin-" + (++transactionCounter) : null;

            if (onFinished != null)
            {
                onFinished(paid, transactionId);
            }
        }

        /// <summary>
        /// Restores nothing: onRestored gets an empty list of skus.
        /// </summary>
        public static void Restore(Action<string[]> onRestored)
        {
            if (onRestored != null)
            {
                onRestored(new string[0]);
            }
        }

        /// <summary>
        /// For tests only: the next purchase of this sku answers paid.
        /// </summary>
        public static void AnswerPaidForTest(string sku)
        {
            paidAnswers.Add(sku);
        }
    }
}
