using elbeRo.General;
using UnityEngine;

namespace elbeRo.Singleton
{
    /// <summary>
    /// Component with a single instance in the scene. Instance is the object that woke first, or,
    /// before any woke, the first active one found in the scene; it is cached until that object is
    /// destroyed, so an instance that deactivates itself after Awake (dialogs) stays reachable.
    /// Order on the instance: Awake → OnAwake → OnInitialized; Start → OnStart;
    /// OnDestroy → OnShutdown.
    /// </summary>
    public abstract class MonoBehaviourSingleton<T> : CachedMonoBehaviour, ISingleton where T : MonoBehaviour
    {
        protected static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                return instance;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            if (instance == null)
            {
                instance = this as T;
            }
            OnAwake();
            if (instance == this)
            {
                OnInitialized();
            }
        }

        protected virtual void Start()
        {
            OnStart();
        }

        protected virtual void OnDestroy()
        {
            if (instance == this)
            {
                OnShutdown();
                instance = null;
            }
        }

        protected virtual void OnAwake()
        {
        }

        protected virtual void OnStart()
        {
        }

        /// <summary>
        /// Called once this object has become the instance, after OnAwake.
        /// </summary>
        protected virtual void OnInitialized()
        {
        }

        /// <summary>
        /// Called when the instance is destroyed.
        /// </summary>
        protected virtual void OnShutdown()
        {
        }
    }
}
