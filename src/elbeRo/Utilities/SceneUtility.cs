using System;

namespace elbeRo.Utilities
{
    public static class SceneUtility
    {
        /// <summary>
        /// Raised with the scene name before a scene starts to load.
        /// </summary>
        public static event Action<string> OnStartLoadLevel;
    }
}
