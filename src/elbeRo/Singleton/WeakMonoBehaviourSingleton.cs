using UnityEngine;

namespace elbeRo.Singleton
{
    /// <summary>
    /// Singleton that is never searched for or created: Instance is the awake object, or null when
    /// there is none.
    /// </summary>
    public abstract class WeakMonoBehaviourSingleton<T> : MonoBehaviourSingleton<T> where T : MonoBehaviour
    {
        public static new T Instance
        {
            get { return instance; }
        }
    }
}
