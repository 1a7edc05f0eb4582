using System;
using System.Collections;
using UnityEngine;
using Coroutine = elbeRo.General.Coroutine;

namespace elbeRo.Utilities
{
    public static class CounterUtility
    {
        /// <summary>
        /// Counts from "from" to "to" over duration seconds after delay seconds. onValue gets every
        /// new whole value (not "from" itself), the last one being "to"; curve (0..1 over 0..1)
        /// shapes the progress, linear when null; onComplete runs at the end. Killing the returned
        /// coroutine stops the count.
        /// </summary>
        public static Coroutine StartCountUpTime(int from, int to, float duration, float delay, Action<int> onValue, AnimationCurve curve = null, Action onComplete = null)
        {
            return Coroutine.Create(CountUp(from, to, duration, delay, onValue, curve, onComplete));
        }

        private static IEnumerator CountUp(int from, int to, float duration, float delay, Action<int> onValue, AnimationCurve curve, Action onComplete)
        {
            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }
            int last = from;
            float elapsed = 0f;
            while (elapsed < duration)
            {
                float progress = elapsed / duration;
                if (curve != null)
                {
                    progress = curve.Evaluate(progress);
                }
                int value = Mathf.RoundToInt(Mathf.LerpUnclamped(from, to, progress));
                if (value != last)
                {
                    last = value;
                    if (onValue != null)
                    {
                        onValue(value);
                    }
                }
                yield return null;
                elapsed += Time.deltaTime;
            }
            if (last != to && onValue != null)
            {
                onValue(to);
            }
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
