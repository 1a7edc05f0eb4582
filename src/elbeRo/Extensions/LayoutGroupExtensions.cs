using elbeRo.Pooling;
using UnityEngine;
using UnityEngine.UI;

namespace elbeRo.Extensions
{
    public static class LayoutGroupExtensions
    {
        /// <summary>
        /// Removes the items (children with a T component) from the layout group: destroyed when
        /// destroy is set, otherwise returned to the GameObjectPool.
        /// </summary>
        public static void ClearItems<T>(this LayoutGroup layoutGroup, bool destroy) where T : Component
        {
            T[] items = layoutGroup.GetComponentsInChildren<T>(true);
            for (int i = 0; i < items.Length; i++)
            {
                GameObject item = items[i].gameObject;
                if (item == layoutGroup.gameObject)
                {
                    continue;
                }
                if (destroy)
                {
                    Object.Destroy(item);
                }
                else
                {
                    GameObjectPool.ReturnToPool(item);
                }
            }
        }
    }
}
