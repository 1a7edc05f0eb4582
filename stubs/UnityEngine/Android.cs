// Stand-in for Unity's Android bridge (AndroidJavaClass/AndroidJavaObject) and for the game's Android host activity, not the real thing.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        protected internal AndroidJavaObject(string className)
        {
            // Only the game's host activity and java.util.Locale exist here; any other class is missing, as on a device without it.
            if (className != AndroidHost.ActivityClass && className != AndroidHost.LocaleClass)
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            this.className = className;
        }

        /// <summary>A Locale's toString() is the default locale; no other method exists here.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            if (className == AndroidHost.LocaleClass && methodName == "toString") return (T)(object)AndroidHost.DefaultLocale();
            throw AndroidHost.NoMethod(methodName);
        }

        /// <summary>Releases the native Java reference; the stand-in holds none.</summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public void CallStatic(string methodName, params object[] args) { AndroidHost.Call(methodName, args); }
        /// <summary>Locale.getDefault() gives the default Locale; the activity has no static method with a result.</summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className == AndroidHost.LocaleClass && methodName == "getDefault") return (T)(object)new AndroidJavaObject(AndroidHost.LocaleClass);
            throw AndroidHost.NoMethod(methodName);
        }
    }

    /// <summary>What the game's Android activity "com.zalnerio.pro.MainActivity" does with the calls it gets.</summary>
    internal static class AndroidHost
    {
        internal const string ActivityClass = "com.zalnerio.pro.MainActivity";
        internal const string LocaleClass = "java.util.Locale";

        /// <summary>The default locale as the JVM makes it from this machine's LANG: "en_US.UTF-8" gives en_US, and the C or POSIX locale en_US.</summary>
        internal static string DefaultLocale()
        {
            string lang = (Environment.GetEnvironmentVariable("LANG") ?? "").Split('.', '@')[0];
            return lang == "" || lang == "C" || lang == "POSIX" ? "en_US" : lang;
        }

        internal static void Call(string methodName, object[] args)
        {
            if (methodName != "ShowMsg") throw NoMethod(methodName);
            string msg = args != null && args.Length > 0 ? Convert.ToString(args[0]) : "";
            Console.WriteLine("[android] ShowMsg " + msg);
            // The activity answers "spin" by starting the daily spin in the HUD (UnitySendMessage arrives on a later frame).
            if (msg == "spin")
            {
                EngineHost.Defer(() =>
                {
                    GameObject hud = GameObject.Find("HUD");
                    if (hud != null) hud.SendMessage("exeSpin", "", SendMessageOptions.DontRequireReceiver);
                });
            }
        }

        internal static Exception NoMethod(string methodName)
        {
            return new Exception("java.lang.NoSuchMethodError: no static method \"" + methodName + "\" in " + ActivityClass);
        }
    }
}

namespace UnityEngine.SceneManagement { internal static class Placeholder { } }
namespace UnityEngine.Rendering { internal static class Placeholder { } }
namespace UnityEngine.Assertions { internal static class Placeholder { } }
namespace UnityEngine.SocialPlatforms { internal static class Placeholder { } }
