using UnityEngine;

namespace elbeRo.Singleton
{
    /// <summary>
    /// Like MonoBehaviourSingleton, but when no instance exists in the scene one is created on a
    /// new GameObject "_TypeName" that survives scene loads. Nothing is created while the
    /// application is quitting.
    /// </summary>
    public abstract class AutoCreatedMonoBehaviourSingleton<T> : MonoBehaviourSingleton<T> where T : MonoBehaviour
    {
        public static new T Instance
        {
            get
            {
                T current = MonoBehaviourSingleton<T>.Instance;
                if (current == null && !IsApplicationShuttingDown)
                {
                    GameObject go = new GameObject("_" + typeof(T).Name);
                    DontDestroyOnLoad(go);
                    current = go.AddComponent<T>();
                    if (instance == null)
                    {
                        instance = current;
                    }
                }
                return current;
            }
        }
    }
}
