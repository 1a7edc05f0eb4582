// Stand-in for the GoogleAnalytics plugin class (global namespace, outside code), not the real plugin: sessions are only tracked locally.
using UnityEngine;

public static class GoogleAnalytics
{
    public static bool IsSessionStarted { get; private set; }
    public static void SessionStart(string trackingId) { IsSessionStarted = true; }
    public static void SessionEnd() { IsSessionStarted = false; }
    public static void LogException(string description) { }
    public static void LogItemHit(string sku, string name, float price, string transactionId, string currencyCode)
    {
        Debug.Log("[analytics] item " + sku + " " + price + " " + currencyCode);
    }
}
