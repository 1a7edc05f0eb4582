/*
 * Analytics layer on top of FlurryTracking. It repeats Facebook app activation at launch and on
 * resume. It runs a Google Analytics session from initialization or resume until pause, shutdown
 * or quit. Once initialized, it hooks purchase, transaction and exception-log events and reports
 * them. Static Log methods give game code one-line events. Most helpers carry
 * Conditional("HORSEHOTEL_FREE"), so in builds without that symbol their calls are removed: no
 * hooks, sessions or Log events happen, but Facebook activation still runs.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SocialPlatforms;

using Facebook.Unity;

using elbeRo;
using elbeRo.Localization;
using elbeRo.Platform.Tracking;
using elbeRo.Platform.IAP;
using elbeRo.Platform.PlayerPrefs;
using elbeRo.Platform.Social;
using elbeRo.Platform.Rating;

using elbeRo.Singleton;
using elbeRo.Debugging;
using HorseHotel.UI.Dialogs;
using HorseHotel.Platform.IAP;
using HorseHotel.GameLogic.Missions;
using HorseHotel.GameLogic.Player;
using HorseHotel.GameLogic.Items;
using HorseHotel.Platform.Environment;

namespace HorseHotel.Platform
{
[AddComponentMenu("HorseHotel/Platform/Tracking")]
public class Tracking : FlurryTracking
{

    protected override void OnAwake()
    {
        base.OnAwake();
        // Activates at once if the SDK is ready; otherwise it initializes the SDK and activates in
        // the completion callback, so activation never runs before initialization finishes.
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            //Handle FB.Init
            FB.Init(() => {
                FB.ActivateApp();
            });
        }
    }

    private static InitDelegate onInitialized = null;

    private static InitDelegate onAppLaunched = null;
    

    /// <summary>
    /// Tracking id that is sent to Google Analytics whenever a session starts; it is set in the
    /// inspector.
    /// </summary>
    [SerializeField] private string googleAnalyticsId = string.Empty;
    

    void OnApplicationPause(bool pauseStatus)
    {
        // Check the pauseStatus to see if we are in the foreground
        // or background
        if (!pauseStatus)
        {
            //app resume
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                //Handle FB.Init
                FB.Init(() => {
                    FB.ActivateApp();
                });
            }
        }
        // Pausing ends the analytics session and resuming starts a new one, so each stretch in the
        // foreground becomes its own session.
        if (pauseStatus)
        {
            EndGoogleAnalyticsSession();
        }
        else
        {
            StartGoogleAnalyticsSession();
        }
    }

    protected override void OnApplicationQuit()
    {
        base.OnApplicationQuit();

        // Ends the session directly rather than through the conditional helper, so this runs in
        // every build whenever a session is open.
        if(GoogleAnalytics.IsSessionStarted)
            GoogleAnalytics.SessionEnd();
    }

    protected override void OnInitialized()
    {
        base.OnInitialized(); 

        StartGoogleAnalyticsSession();
        // Hooks are added only after initialization, and OnShutdown removes them before the base
        // shutdown runs.
        RegisterEvents();
    }
    
    protected override void OnShutdown()
    {
        EndGoogleAnalyticsSession();
        UnregisterEvents();
        base.OnShutdown();
    }

    [System.Diagnostics.Conditional("HORSEHOTEL_FREE")] 
    private void RegisterEvents()
    {
        // Both hooks go through IAPManager.Instance, so the purchase manager singleton has to
        // exist before tracking initializes.
        IAPManager.Instance.OnPurchaseFinished += HandlePurchaseFinishedEvent;
        
        IAPManager.Instance.OnTransaction += HandleTransactionEvent;
        
        elbeRo.Debugging.Logging.LogCallback.OnLogCallback += HandleLogCallback;
        
    }

    [System.Diagnostics.Conditional("HORSEHOTEL_FREE")] 
    private void UnregisterEvents()
    {
        elbeRo.Debugging.Logging.LogCallback.OnLogCallback -= HandleLogCallback;
        IAPManager.Instance.OnPurchaseFinished -= HandlePurchaseFinishedEvent;
        IAPManager.Instance.OnTransaction -= HandleTransactionEvent;
        
    }

    [System.Diagnostics.Conditional("HORSEHOTEL_FREE")] 
    private void StartGoogleAnalyticsSession()
    {
        // Start a new session and re-send the ID
        if (!GoogleAnalytics.IsSessionStarted)  
            GoogleAnalytics.SessionStart(this.googleAnalyticsId);
    }

    [System.Diagnostics.Conditional("HORSEHOTEL_FREE")] 
    private void EndGoogleAnalyticsSession()
    {
        if (GoogleAnalytics.IsSessionStarted)
            GoogleAnalytics.SessionEnd();
    }
    
    /// <summary>
    /// Not conditional itself, but only registered in builds that define the symbol; every
    /// non-exception log type is ignored.
    /// </summary>
    private void HandleLogCallback(string message, string stackTrace, LogType type)
    {
        if(type == LogType.Exception)
        {
            LogException(message, stackTrace, type);
        }
    }

    [System.Diagnostics.Conditional("HORSEHOTEL_FREE")] 
    private void LogException(string message, string stackTrace, LogType type)
    {
        // Only the first line of the trace is appended. For example, message
        // "NullReferenceException" with trace "A.B()\nC.D()" sends
        // "NullReferenceException\nA.B()".
        if(!string.IsNullOrEmpty(stackTrace))
        {
            string[] lines = stackTrace.Split('\n');
            if (lines.Length > 0)
            {
                message = message + "\n" + lines[0];
            }
        }

        GoogleAnalytics.LogException(message);
    }

    #region IAP
    private void HandleTransactionEvent(string sku, string transactionId, bool restored)
    {
        LogTransaction(sku, transactionId, restored);      
    }
    
    [System.Diagnostics.Conditional("HORSEHOTEL_FREE")] 
    private void LogTransaction(string sku, string transactionId, bool restored)
    {
        IAPData data;
        // Only SKUs that the purchase manager has store data for are sent; a price that can't be
        // parsed is sent as 0, along with the store's currency code.
        if(IAPManager.Instance.TryGetIAPData(sku, out data))
        {
            float priceValue = 0f;
            float.TryParse(data.priceValue, out priceValue);
            GoogleAnalytics.LogItemHit(sku, sku, priceValue, transactionId, data.currencyCode);
        }
    }
    #endregion

    #region FB
    private void HandlePurchaseFinishedEvent(bool success, string sku, bool restored)
    {
        IAPData iapObject;
        // Restores are skipped, as are SKUs without store data and anything before the SDK is
        // initialized.
        if(FB.IsInitialized && !restored && IAPManager.Instance.TryGetIAPData(sku, out iapObject))
        {
            float price = 0f;
            // Unlike the Google Analytics path, a missing currency or an unparsable price drops
            // the event instead of logging 0. The price is parsed with the device's current
            // culture.
            if(!string.IsNullOrEmpty(iapObject.currencyCode) && float.TryParse(iapObject.priceValue, out price) )
            {
                // Log purchase 
                float logPurchaseAmount = price;
                string logPurchaseCurrency = iapObject.currencyCode;
                var logPurchaseParameters = new Dictionary<string, object>();
                logPurchaseParameters.Add("HorseHotel_Purchase", sku);

                FB.LogPurchase(
                    logPurchaseAmount,
                    logPurchaseCurrency,
                    logPurchaseParameters);
            }
        }
    }
    #endregion
        
#region Exposed Logging Methods
    [System.Diagnostics.Conditional("HORSEHOTEL_FREE")] 
    public static void LogStartscreenButtonEvent(string button)
    {
        // The button name is sent as the parameter key with a fixed value, so each button shows up
        // as its own key under one event.
        Tracking.Instance.LogEvent("Startscreen Button", new Dictionary<string, string>()
        {
            {button, "Number" }
        });
    }

    [System.Diagnostics.Conditional("HORSEHOTEL_FREE")] 
    public static void LogMissionStart(MissionRecord missionRecord)
    {
        // Sends the event with an empty parameter set.
        Tracking.Instance.LogEvent("Mission Start", new Dictionary<string, string>  ()
        {
        });
    }

    [System.Diagnostics.Conditional("HORSEHOTEL_FREE")] 
    public static void LogMissionFinished(bool rewaredVideo, int happiness)
    {
        // Both values are sent as text; for example, true and 3 become "True" and "3".
        Tracking.Instance.LogEvent("Mission End", new Dictionary<string, string>()
        {
            {"Reward", rewaredVideo.ToString() },
            {"Happiness Status", happiness.ToString() }
        });
    }
    
    [System.Diagnostics.Conditional("HORSEHOTEL_FREE")] 
    public static void LogDailySpin()
    {
        // The parameter here is constant, so this event and strokeHorse only count how often they
        // occur.
        Tracking.Instance.LogEvent("prizeWheel", new Dictionary<string, string>()
        {
            { "Spin Count", "count"},
        });
    }

    [System.Diagnostics.Conditional("HORSEHOTEL_FREE")] 
    public static void LogStrokeHorse()
    {
        Tracking.Instance.LogEvent("strokeHorse", new Dictionary<string, string>()
        {
            { "strokeHorse", "count"},
        });
    }

    [System.Diagnostics.Conditional("HORSEHOTEL_FREE")] 
    public static void LogTreatUsed(ItemSettings treat)
    {
        // Keys the parameter by the treat's type name, so each type is counted separately.
        Tracking.Instance.LogEvent("feedSweets", new Dictionary<string, string>()
        {
            { treat.Type.ToString(), "count"},
        });
    }

    [System.Diagnostics.Conditional("HORSEHOTEL_FREE")] 
    public static void LogIAPEvent (string sku, string action, int days)
    {
        // For example, sku "hay" with action "IAP Bought" and 12 days sends event
        // IAP_Interaction_hay with IAP Bought = "Level 12".
        string eventName = "IAP_Interaction_" + sku;
        Tracking.Instance.LogEvent(eventName,
            new Dictionary<string, string>()
            {
                { action, "Level " + days.ToString() },
            });
    }
#endregion

}

}
