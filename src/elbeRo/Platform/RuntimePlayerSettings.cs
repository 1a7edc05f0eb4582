using System;
using UnityEngine;

namespace elbeRo.Platform
{
    /// <summary>
    /// Build settings readable at runtime. Bundle version and identifier come from Application;
    /// other values (such as "gitShortCommit") come from the optional Resources asset
    /// "RuntimePlayerSettings" (JSON: {"settings": [{"key": "...", "value": "..."}]}).
    /// </summary>
    public sealed class RuntimePlayerSettings : ScriptableObject
    {
        [Serializable]
        public class Setting
        {
            public string key;
            public string value;
        }

        private const string ResourcePath = "RuntimePlayerSettings";

        [SerializeField]
        private Setting[] settings = new Setting[0];

        private static RuntimePlayerSettings asset;

        public static string BundleVersion
        {
            get { return Application.version; }
        }

        public static string BundleIdentifier
        {
            get { return Application.identifier; }
        }

        /// <summary>
        /// The value of the key, or defaultValue when the asset or the key is missing.
        /// </summary>
        public static string Get(string key, string defaultValue)
        {
            if (asset == null)
            {
                asset = Resources.Load<RuntimePlayerSettings>(ResourcePath);
                if (asset == null)
                {
                    return defaultValue;
                }
            }
            for (int i = 0; i < asset.settings.Length; i++)
            {
                if (asset.settings[i].key == key)
                {
                    return asset.settings[i].value;
                }
            }
            return defaultValue;
        }
    }
}
