using System.Collections.Generic;
using UnityEngine;

namespace elbeRo.Pooling
{
    /// <summary>
    /// Reuses instances of prefabs. Returned instances are deactivated and kept under a hidden
    /// root "_GameObjectPool"; their components get the message OnReturnedToPool.
    /// </summary>
    public static class GameObjectPool
    {
        private static readonly Dictionary<GameObject, Stack<GameObject>> available = new Dictionary<GameObject, Stack<GameObject>>();
        private static readonly Dictionary<GameObject, GameObject> prefabOfInstance = new Dictionary<GameObject, GameObject>();
        private static Transform root;

        private static Transform Root
        {
            get
            {
                if (root == null)
                {
                    GameObject go = new GameObject("_GameObjectPool");
                    Object.DontDestroyOnLoad(go);
                    root = go.transform;
                }
                return root;
            }
        }

        /// <summary>
        /// Makes count instances of the prefab ready in the pool.
        /// </summary>
        public static void RegisterObject(GameObject prefab, int count)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject instance = Object.Instantiate(prefab, Root);
                instance.SetActive(false);
                prefabOfInstance[instance] = prefab;
                GetStack(prefab).Push(instance);
            }
        }

        /// <summary>
        /// A returned instance of the prefab, or a new one, active under parent (scene root when
        /// null). It gets the prefab's local position, rotation and scale; position and rotation
        /// (world) and localScale replace them when given.
        /// </summary>
        public static GameObject Instantiate(GameObject prefab, Transform parent = null, Vector3? position = null, Quaternion? rotation = null, Vector3? localScale = null)
        {
            GameObject instance = null;
            Stack<GameObject> stack = GetStack(prefab);
            while (instance == null && stack.Count > 0)
            {
                instance = stack.Pop();
            }

            if (instance == null)
            {
                instance = Object.Instantiate(prefab, parent);
                prefabOfInstance[instance] = prefab;
            }
            else
            {
                instance.transform.SetParent(parent, false);
            }

            Transform t = instance.transform;
            t.localPosition = prefab.transform.localPosition;
            t.localRotation = prefab.transform.localRotation;
            t.localScale = prefab.transform.localScale;
            if (position.HasValue)
            {
                t.position = position.Value;
            }
            if (rotation.HasValue)
            {
                t.rotation = rotation.Value;
            }
            if (localScale.HasValue)
            {
                t.localScale = localScale.Value;
            }

            instance.SetActive(true);
            return instance;
        }

        /// <summary>
        /// Sends OnReturnedToPool to the instance's components, then deactivates it and moves it
        /// under the pool root. An object that did not come from the pool is destroyed instead of
        /// kept.
        /// </summary>
        public static void ReturnToPool(GameObject instance)
        {
            if (instance == null)
            {
                return;
            }
            GameObject prefab;
            if (!prefabOfInstance.TryGetValue(instance, out prefab))
            {
                instance.SendMessage("OnReturnedToPool", SendMessageOptions.DontRequireReceiver);
                Object.Destroy(instance);
                return;
            }
            Stack<GameObject> stack = GetStack(prefab);
            if (stack.Contains(instance))
            {
                return;
            }
            instance.SendMessage("OnReturnedToPool", SendMessageOptions.DontRequireReceiver);
            instance.SetActive(false);
            instance.transform.SetParent(Root, false);
            stack.Push(instance);
        }

        private static Stack<GameObject> GetStack(GameObject prefab)
        {
            Stack<GameObject> stack;
            if (!available.TryGetValue(prefab, out stack))
            {
                stack = new Stack<GameObject>();
                available[prefab] = stack;
            }
            return stack;
        }
    }
}
