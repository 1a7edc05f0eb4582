using UnityEngine.EventSystems;

namespace elbeRo.Input {
    /// <summary>
    /// The scene's input module; it lets game code read the pointer data of the last pointer
    /// events (position, delta, the object under the pointer).
    /// </summary>
    public class AdvancedInputModule : StandaloneInputModule {
        /// <summary>
        /// The enabled module, null when there is none.
        /// </summary>
        public static AdvancedInputModule Current { get; private set; }

        protected virtual void OnEnable() {
            Current = this;
        }

        protected virtual void OnDisable() {
            if (Current == this) {
                Current = null;
            }
        }

        /// <summary>
        /// The last pointer data of that pointer (0 for the first touch, -1 for the left mouse
        /// button); null before its first event.
        /// </summary>
        public PointerEventData GetLastPointerEventDataPublic(int id) {
            return GetLastPointerEventData(id);
        }
    }
}
