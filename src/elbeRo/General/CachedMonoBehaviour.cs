using UnityEngine;

namespace elbeRo.General
{
    /// <summary>
    /// MonoBehaviour that caches its GameObject, Transform and RectTransform, and records when the
    /// application is quitting.
    /// </summary>
    public abstract class CachedMonoBehaviour : MonoBehaviour
    {
        private GameObject cachedGameObjectInternal;
        private Transform cachedTransformInternal;
        private RectTransform cachedRectTransformInternal;

        /// <summary>
        /// Set once the application starts to quit; objects destroyed after that must not reach
        /// other objects that may already be gone.
        /// </summary>
        public static bool IsApplicationShuttingDown { get; private set; }

        public GameObject cachedGameObject
        {
            get
            {
                if (cachedGameObjectInternal == null)
                {
                    cachedGameObjectInternal = gameObject;
                }
                return cachedGameObjectInternal;
            }
        }

        public Transform cachedTransform
        {
            get
            {
                if (cachedTransformInternal == null)
                {
                    cachedTransformInternal = transform;
                }
                return cachedTransformInternal;
            }
        }

        /// <summary>
        /// Null when the object has no RectTransform.
        /// </summary>
        public RectTransform cachedRectTransform
        {
            get
            {
                if (cachedRectTransformInternal == null)
                {
                    cachedRectTransformInternal = transform as RectTransform;
                }
                return cachedRectTransformInternal;
            }
        }

        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnApplicationQuit()
        {
            IsApplicationShuttingDown = true;
        }
    }
}
