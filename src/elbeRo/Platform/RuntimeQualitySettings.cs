using UnityEngine;

namespace elbeRo.Platform
{
    public static class RuntimeQualitySettings
    {
        /// <summary>
        /// Chooses the quality level by the device's memory: the lowest level below 1 GB, the
        /// highest from 2 GB, the middle one in between.
        /// </summary>
        public static void AutoChooseQualityLevel()
        {
            int levels = QualitySettings.names.Length;
            if (levels == 0)
            {
                return;
            }
            int memory = SystemInfo.systemMemorySize;
            int level;
            if (memory < 1024)
            {
                level = 0;
            }
            else if (memory < 2048)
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
