using System;
using UnityEngine;

namespace elbeRo.Platform
{
    /// <summary>
    /// Player settings of the build, readable at runtime from the Resources asset
    /// "RuntimePlayerSettings" that the build writes (JSON: {"bundleVersion": "1.0",
    /// "bundleIdentifier": "...", "settings": [{"key": "gitShortCommit", "value": "..."}]}).
    /// Without the asset every value is empty or its default.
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
        private string bundleVersion = string.Empty;

        [SerializeField]
        private string bundleIdentifier = string.Empty;

        [SerializeField]
        private Setting[] settings = new Setting[0];

        private static RuntimePlayerSettings asset;

        public static string BundleVersion
        {
            get { return Asset != null ? Asset.bundleVersion : string.Empty; }
        }

        public static string BundleIdentifier
        {
            get { return Asset != null ? Asset.bundleIdentifier : string.Empty; }
        }

        private static RuntimePlayerSettings Asset
        {
            get
            {
                if (asset == null)
                {
                    asset = Resources.Load<RuntimePlayerSettings>(ResourcePath);
                }
                return asset;
            }
        }

        /// <summary>
        /// The value of the key, or defaultValue when the asset or the key is missing.
        /// </summary>
        public static string Get(string key, string defaultValue)
        {
            if (Asset == null)
            {
                return defaultValue;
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
