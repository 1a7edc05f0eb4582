using UnityEngine;

namespace elbeRo.General
{
    public static class ELBEROTools
    {
        /// <summary>
        /// Destroys the object at once (Object.DestroyImmediate).
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (obj != null)
            {
                Object.DestroyImmediate(obj, allowDestroyingAssets);
            }
        }
    }
}
