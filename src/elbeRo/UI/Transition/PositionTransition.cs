using UnityEngine;

namespace elbeRo.UI.Transition
{
    /// <summary>
    /// Moves the RectTransform's anchoredPosition between inPosition and outPosition with GoKit;
    /// a duration of zero moves at once. A new tween replaces the running one.
    /// </summary>
    [AddComponentMenu("elbeRo/UI/Transition/PositionTransition")]
    public class PositionTransition : AbstractTransition
    {
        [SerializeField]
        private Vector2 inPosition;

        [SerializeField]
        private Vector2 outPosition;

        [SerializeField]
        private float duration = 0.3f;

        public void TweenIn(float duration = -1f)
        {
            TweenTo(inPosition, duration);
        }

        public void TweenOut(float duration = -1f)
        {
            TweenTo(outPosition, duration);
        }

        private void TweenTo(Vector2 position, float tweenDuration)
        {
            if (tweenDuration < 0f)
            {
                tweenDuration = duration;
            }
            Go.killAllTweensWithTarget(cachedRectTransform);
            if (tweenDuration <= 0f)
            {
                cachedRectTransform.anchoredPosition = position;
                return;
            }
            Go.to(cachedRectTransform, tweenDuration, new GoTweenConfig().anchoredPosition(position));
        }
    }
}
