using UnityEngine;

namespace elbeRo.Database
{
    /// <summary>
    /// Asset with a string id by which records refer to it. The id is the serialized field "id",
    /// or the asset's name when that is empty.
    /// </summary>
    public abstract class IdAsset : ScriptableObject
    {
        /// <summary>
        /// The id that no asset has; records use it before they are bound to an asset.
        /// </summary>
        public static readonly string InvalidId = string.Empty;

        [SerializeField]
        private string id;

        public string Id
        {
            get { return string.IsNullOrEmpty(id) ? name : id; }
        }
    }
}
