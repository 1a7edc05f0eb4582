using System;

namespace elbeRo.Utilities
{
    /// <summary>
    /// Scene loading notifications shared by the framework's managers.
    /// </summary>
    public static class SceneUtility
    {
        /// <summary>
        /// Raised with the scene name when a scene load starts.
        /// </summary>
        public static event Action<string> OnStartLoadLevel;
    }
}
