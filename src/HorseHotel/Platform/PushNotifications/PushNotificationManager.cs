/*
 * Singleton whose one behavior is a store rating prompt, shown through the shared message box
 * dialog with localization keys for its title, message and buttons.
 */
using HorseHotel.UI.Dialogs;
using UnityEngine;

namespace HorseHotel.Platform.PushNotifications
{
    using Platform;
    using elbeRo.Platform;
    using elbeRo.Singleton;
    using elbeRo.Localization;

    using Log = elbeRo.Debugging.Logging.Log;

    [AddComponentMenu("HorseHotel/Platform/PushNotifications/PushNotificationManager")]
    public sealed class PushNotificationManager : MonoBehaviourSingleton<PushNotificationManager>
    {
        public PushNotificationManager()
        {

        }

        protected override void OnAwake()
        {
            base.OnAwake();
            

        }

        public static void ReviewRequest()
        {
            // The prompt appears on every call until the player agrees or declines, since both set
            // the persisted flag; the later button leaves the flag unset, so the next call asks
            // again.
            if (!PlayerPrefsManager.GetBool("Review.Done"))
            {
                UIMessageBoxDialog.ButtonCallback agree = new UIMessageBoxDialog.ButtonCallback("ReviewWindow.Yes", () =>
                {
                    // Opens the Android store page for this app by its bundle identifier, and then
                    // sets the done flag right away, whatever the store app does.
                    string appPackageName = RuntimePlayerSettings.BundleIdentifier;
                    Application.OpenURL("market://details?id=" + appPackageName);

                    PlayerPrefsManager.SetBool("Review.Done", true);
                });

                UIMessageBoxDialog.ButtonCallback later = new UIMessageBoxDialog.ButtonCallback("ReviewWindow.Later", () =>
                {

                });

                UIMessageBoxDialog.ButtonCallback rateNever = new UIMessageBoxDialog.ButtonCallback("ReviewWindow.No", () =>
                {
                    PlayerPrefsManager.SetBool("Review.Done", true);
                });

                // Buttons are passed in the order decline, later, agree.
                MonoBehaviourSingleton<UIMessageBoxDialog>.Instance.Show("ReviewWindow.Title", "ReviewWindow.Message", rateNever, later, agree);
            }
        }
    }
}
