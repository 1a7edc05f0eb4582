/*
 * Runs endless wobble (scale) or shake loops on a Transform through GoKit tweens with punch
 * easing, each loop driven by a coroutine. The public loop methods wrap an iterator in a Coroutine
 * and hook its completion to the matching stop method. The iterator starts one tween, waits until
 * that tween's onComplete clears a local flag, then starts the next tween with a fresh random
 * delay. Each dictionary holds at most one live tween per Transform: the iterator writes it, and
 * the stop method resets, destroys and removes it.
 */
using HorseHotel.Input;
using elbeRo.General;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Coroutine = elbeRo.General.Coroutine;

namespace HorseHotel.Extensions
{
    public static class TransformExtension
    {
        /// <summary>
        /// Keyed by the target Transform; the iterator overwrites the entry with each new tween, so
        /// stopping only has to handle the latest one.
        /// </summary>
        private static Dictionary<Transform, GoTween> activeWobbleTweens = new Dictionary<Transform, GoTween>();
        private static Dictionary<Transform, GoTween> activeShakeTweens = new Dictionary<Transform, GoTween>();

        /// <summary>
        /// Random delay range in seconds before each punch, used when no range is passed; with the
        /// default time of 2, one cycle lasts about 4 to 7 seconds.
        /// </summary>
        private static readonly MinMaxFloat defaultFrequency = new MinMaxFloat(2f, 5f);

        public static Coroutine WobbleLoop(this Transform transform, Vector3 strength, float time = 2, MinMaxFloat? randomFreqency = null)
        {
            var coroutine = Coroutine.Create(transform.WobbleLoopInternal(strength, time, randomFreqency ?? defaultFrequency));
            // Whether the job ends or is killed, the last tween is reset and dropped, so the
            // transform is not left mid-punch.
            coroutine.OnJobComplete += (wasKilled) => transform.StopWobbleLoop();

            return coroutine;
        }
        public static Coroutine ShakeLoop(this Transform transform, Vector3 strength, float time = 2, GoShakeType shakeType = GoShakeType.Eulers, MinMaxFloat? randomFreqency = null)
        {
            var coroutine = Coroutine.Create(transform.ShakeLoopInternal(strength, time, shakeType, randomFreqency ?? defaultFrequency));
            coroutine.OnJobComplete += (wasKilled) => transform.StopShakeLoop();

            return coroutine;
        }

        public static void StopWobbleLoop(this Transform transform)
        {
            GoTween tween;
            if (activeWobbleTweens.TryGetValue(transform, out tween))
            {
                // Seeking to time zero restores the values the tween started from before it is
                // destroyed, so an interrupted punch does not leave the transform partway.
                tween.goTo(0);
                tween.destroy();

                activeWobbleTweens.Remove(transform);
            }
        }
        public static void StopShakeLoop(this Transform transform)
        {
            GoTween tween;
            if (activeShakeTweens.TryGetValue(transform, out tween))
            {
                tween.goTo(0);
                tween.destroy();

                activeShakeTweens.Remove(transform);
            }
        }

        static IEnumerator WobbleLoopInternal(this Transform transform, Vector3 strength, float time, MinMaxFloat randomFreqency)
        {
            // Clears any tween left by an earlier loop on this transform before tracking a new
            // one.
            transform.StopWobbleLoop();

            bool tweening = false;

            while (true)
            {
                // Polls once per frame until the running tween's onComplete sets the flag back to
                // false.
                while (tweening)
                {
                    yield return null;
                }

                tweening = true;

                activeWobbleTweens[transform] = Go.to(transform, time, new GoTweenConfig()
                    .setDelay(randomFreqency.RandomRange())
                    .setEaseType(GoEaseType.Punch)
                    .scale(strength, true)
                    .onComplete(t => tweening = false));
            }
        }

        static IEnumerator ShakeLoopInternal(this Transform transform, Vector3 strength, float time, GoShakeType shakeType, MinMaxFloat randomFreqency)
        {
            transform.StopShakeLoop();

            bool tweening = false;

            while (true)
            {
                while (tweening)
                {
                    yield return null;
                }

                tweening = true;

                activeShakeTweens[transform] = Go.to(transform, time, new GoTweenConfig()
                    .setDelay(randomFreqency.RandomRange())
                    .setEaseType(GoEaseType.Punch)
                    .shake(strength, shakeType, 1, false)
                    .onComplete(t => 
                    {
                        // Snaps the shake back to its start so each cycle begins from the unshaken
                        // pose.
                        t.goTo(0);
                        tweening = false;
                    }));
            }
        }
    }
}
