using elbeRo.General;

namespace elbeRo.UI.Transition
{
    /// <summary>
    /// A UI animation between an "in" (shown) and an "out" (hidden) state.
    /// </summary>
    public abstract class AbstractTransition : CachedMonoBehaviour
    {
        /// <summary>
        /// Animates to the in state; a negative duration uses the transition's own duration.
        /// </summary>
        public abstract void TweenIn(float duration = -1f);

        /// <summary>
        /// Animates to the out state; a negative duration uses the transition's own duration.
        /// </summary>
        public abstract void TweenOut(float duration = -1f);
    }
}
