/*
 * At start, reads the device's default Java locale and switches the localizer to Hindi when the
 * locale string begins with "hi" in any letter case; any other result leaves the current language
 * unchanged.
 */
using UnityEngine;
using elbeRo.Singleton;
using elbeRo.Localization;

using Log = elbeRo.Debugging.Logging.Log;


namespace HorseHotel.Platform.Localization
{
[AddComponentMenu("HorseHotel/Platform/Localization/Detect Language")]
public class LanguageDetection : MonoBehaviourSingleton<LanguageDetection>
{

    private void Start()
    {
        string lang = GetLanguage();

        Debug.Log("Found Language: " + lang);

        if(lang.StartsWith("hi", System.StringComparison.InvariantCultureIgnoreCase))
        {
            Localizer.CurrentLanguage = "Hindi";
        }
    }

    public static string GetLanguage()
    {
        try
        {
            using (AndroidJavaClass java_util_Locale = new AndroidJavaClass("java.util.Locale"))
            using (AndroidJavaObject localeDefault = java_util_Locale.CallStatic<AndroidJavaObject>("getDefault"))
            {
                return localeDefault.Call<string>("toString");
            }
        }
        catch (System.Exception)
        {
            // Any exception from the Java calls yields this marker, which never matches the Hindi
            // prefix.
            return "Error";
        }
    }

}

}
