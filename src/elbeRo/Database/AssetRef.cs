using System;

namespace elbeRo.Database
{
    /// <summary>
    /// Serializable reference to an IdAsset: only the id is saved; the asset is found again through
    /// RuntimeDatabaseManager after loading and then kept.
    /// </summary>
    [Serializable]
    public sealed class AssetRef<T> where T : IdAsset
    {
        private string id;

        [NonSerialized]
        private T asset;

        public AssetRef(T asset)
        {
            this.asset = asset;
            this.id = asset != null ? asset.Id : IdAsset.InvalidId;
        }

        /// <summary>
        /// Null when no registered database holds the id.
        /// </summary>
        private T Asset
        {
            get
            {
                if (asset == null)
                {
                    RuntimeDatabaseManager.TryGetAsset(id, out asset);
                }
                return asset;
            }
        }

        public static implicit operator AssetRef<T>(T asset)
        {
            return asset != null ? new AssetRef<T>(asset) : null;
        }

        public static implicit operator T(AssetRef<T> reference)
        {
            return reference != null ? reference.Asset : null;
        }
    }
}
