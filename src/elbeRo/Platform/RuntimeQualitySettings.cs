using UnityEngine;

namespace elbeRo.Platform
{
    public static class RuntimeQualitySettings
    {
        /// <summary>
        /// Chooses the quality level by the screen's pixel count: the lowest level below 1280x720,
        /// the highest from 1920x1080, the middle one in between.
        /// </summary>
        public static void AutoChooseQualityLevel()
        {
            int levels = QualitySettings.names.Length;
            if (levels == 0)
            {
                return;
            }
            int pixels = Screen.width * Screen.height;
            int level;
            if (pixels < 1280 * 720)
            {
                level = 0;
            }
            else if (pixels < 1920 * 1080)
            {
                level = levels / 2;
            }
            else
            {
                level = levels - 1;
            }
            QualitySettings.SetQualityLevel(level, true);
        }
    }
}
