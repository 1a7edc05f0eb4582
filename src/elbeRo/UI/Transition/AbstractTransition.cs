using elbeRo.General;

namespace elbeRo.UI.Transition
{
    /// <summary>
    /// A UI animation between an "in" (shown) and an "out" (hidden) state.
    /// </summary>
    public abstract class AbstractTransition : CachedMonoBehaviour
    {
    }
}
