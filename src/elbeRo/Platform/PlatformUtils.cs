using UnityEngine;

namespace elbeRo.Platform
{
    /// <summary>
    /// Device facts derived from the screen.
    /// </summary>
    public static class PlatformUtils
    {
        /// <summary>
        /// Screens with a diagonal of at least this many inches count as tablets.
        /// </summary>
        private const float minTabletDiagonalInches = 6.5f;

        /// <summary>
        /// Used when the screen reports no dpi (0), as desktop players may.
        /// </summary>
        private const float fallbackDpi = 160f;

        /// <summary>
        /// True when the screen diagonal is at least 6.5 inches, e.g. 2048x1536 at 264 dpi
        /// (9.7 inches).
        /// </summary>
        public static bool IsTablet
        {
            get
            {
                float dpi = Screen.dpi > 0f ? Screen.dpi : fallbackDpi;
                float width = Screen.width / dpi;
                float height = Screen.height / dpi;
                return Mathf.Sqrt(width * width + height * height) >= minTabletDiagonalInches;
            }
        }
    }
}
