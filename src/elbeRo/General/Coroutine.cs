using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace elbeRo.General
{
    /// <summary>
    /// A job that runs an IEnumerator on a hidden, automatically created MonoBehaviour through
    /// Unity's coroutines. Nested IEnumerators are run in place; other yield values (null,
    /// WaitForSeconds, WaitForEndOfFrame ...) go to Unity. A started job runs its first step on the
    /// next frame, so OnJobComplete can be subscribed right after Create.
    /// </summary>
    public class Coroutine
    {
        /// <summary>
        /// Hidden host of all jobs; created on first use and again after it was destroyed.
        /// </summary>
        private sealed class CoroutineRunner : MonoBehaviour
        {
        }

        private static CoroutineRunner runner;

        private readonly IEnumerator routine;
        private UnityEngine.Coroutine handle;
        private int runId;

        /// <summary>
        /// Raised once when the job ends: false when it ran to its end, true when it was killed.
        /// </summary>
        public event Action<bool> OnJobComplete;

        public bool IsRunning { get; private set; }

        public bool IsPaused { get; private set; }

        private Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        private static CoroutineRunner Runner
        {
            get
            {
                if (runner == null)
                {
                    GameObject go = new GameObject("_Coroutine");
                    go.hideFlags = HideFlags.HideAndDontSave;
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    runner = go.AddComponent<CoroutineRunner>();
                }
                return runner;
            }
        }

        /// <summary>
        /// Creates the job; onComplete is subscribed to OnJobComplete before the job starts.
        /// </summary>
        public static Coroutine Create(IEnumerator routine, bool autoStart = true, Action<bool> onComplete = null)
        {
            Coroutine coroutine = new Coroutine(routine);
            if (onComplete != null)
            {
                coroutine.OnJobComplete += onComplete;
            }
            if (autoStart)
            {
                coroutine.Start();
            }
            return coroutine;
        }

        /// <summary>
        /// Calls action after the given seconds, unless the job is killed first.
        /// </summary>
        public static Coroutine WaitForSeconds(float seconds, Action action)
        {
            return Create(WaitForSecondsRoutine(seconds, action));
        }

        /// <summary>
        /// Calls action at the end of a frame, unless the job is killed first.
        /// </summary>
        public static Coroutine WaitForEndOfFrame(Action action)
        {
            return Create(WaitForEndOfFrameRoutine(action));
        }

        /// <summary>
        /// Checks condition once per frame and calls action once it is false, unless the job is
        /// killed first.
        /// </summary>
        public static Coroutine WaitWhile(Func<bool> condition, Action action)
        {
            return Create(WaitWhileRoutine(condition, action));
        }

        /// <summary>
        /// Starts the job; does nothing while it is already running.
        /// </summary>
        public void Start()
        {
            if (IsRunning)
            {
                return;
            }
            IsRunning = true;
            IsPaused = false;
            runId++;
            handle = Runner.StartCoroutine(Run(runId));
        }

        /// <summary>
        /// The job stays running but does not advance until Continue.
        /// </summary>
        public void Pause()
        {
            if (IsRunning)
            {
                IsPaused = true;
            }
        }

        public void Continue()
        {
            IsPaused = false;
        }

        /// <summary>
        /// Stops a running job at once and raises OnJobComplete(true) before returning. Does
        /// nothing when the job is not running.
        /// </summary>
        public void KillCoroutine()
        {
            if (!IsRunning)
            {
                return;
            }
            IsRunning = false;
            IsPaused = false;
            runId++;
            if (runner != null && handle != null)
            {
                runner.StopCoroutine(handle);
            }
            handle = null;
            RaiseJobComplete(true);
        }

        public static implicit operator bool(Coroutine coroutine)
        {
            return coroutine != null;
        }

        private IEnumerator Run(int id)
        {
            // The first step waits a frame, so callers can subscribe after Create.
            yield return null;

            Stack<IEnumerator> stack = new Stack<IEnumerator>();
            stack.Push(routine);
            while (IsRunning && id == runId)
            {
                if (IsPaused)
                {
                    yield return null;
                    continue;
                }

                IEnumerator current = stack.Peek();
                if (current.MoveNext())
                {
                    // A step may kill or restart the job.
                    if (!IsRunning || id != runId)
                    {
                        yield break;
                    }
                    IEnumerator nested = current.Current as IEnumerator;
                    if (nested != null)
                    {
                        stack.Push(nested);
                        continue;
                    }
                    yield return current.Current;
                }
                else
                {
                    if (!IsRunning || id != runId)
                    {
                        yield break;
                    }
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        IsRunning = false;
                        handle = null;
                        RaiseJobComplete(false);
                    }
                }
            }
        }

        private void RaiseJobComplete(bool killed)
        {
            if (OnJobComplete != null)
            {
                OnJobComplete(killed);
            }
        }

        private static IEnumerator WaitForSecondsRoutine(float seconds, Action action)
        {
            yield return new UnityEngine.WaitForSeconds(seconds);
            if (action != null)
            {
                action();
            }
        }

        private static IEnumerator WaitForEndOfFrameRoutine(Action action)
        {
            yield return new UnityEngine.WaitForEndOfFrame();
            if (action != null)
            {
                action();
            }
        }

        private static IEnumerator WaitWhileRoutine(Func<bool> condition, Action action)
        {
            while (condition())
            {
                yield return null;
            }
            if (action != null)
            {
                action();
            }
        }
    }
}
