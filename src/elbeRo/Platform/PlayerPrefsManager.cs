using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using UnityEngine;

namespace elbeRo.Platform
{
    /// <summary>
    /// Typed access to PlayerPrefs; every change sends a PlayerPrefsEvent with the key.
    /// </summary>
    public static class PlayerPrefsManager
    {
        /// <summary>
        /// Bools are stored as the ints 0 and 1.
        /// </summary>
        public static bool GetBool(string key, bool defaultValue = false)
        {
            return UnityEngine.PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        public static void SetBool(string key, bool value)
        {
            UnityEngine.PlayerPrefs.SetInt(key, value ? 1 : 0);
            SendChanged(key);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return UnityEngine.PlayerPrefs.GetFloat(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            UnityEngine.PlayerPrefs.SetFloat(key, value);
            SendChanged(key);
        }

        private static void SendChanged(string key)
        {
            EventSystem.Instance.SendEvent<PlayerPrefsEvent>(e => e.Key = key);
        }
    }
}
