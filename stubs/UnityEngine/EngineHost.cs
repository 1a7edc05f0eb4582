// Stand-in for Unity's player loop (not the real engine). EngineHost is the host-side control: not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Drives the stand-in engine: the host calls Tick once per frame and sets the input state.</summary>
    public static partial class EngineHost
    {
        private static readonly List<GameObject> sceneObjects = new List<GameObject>();
        private static readonly List<Component> sceneComponents = new List<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<Action> deferred = new List<Action>();
        private static float fixedAccumulator;

        /// <summary>Per-frame updaters of outside code (tweens), run after Update and coroutines, before LateUpdate.</summary>
        internal static event Action<float> PerFrame;
        /// <summary>Called by Reset so outside code can drop its state.</summary>
        internal static event Action OnReset;
        /// <summary>Raised at the end of each frame (the host prints the screen).</summary>
        public static event Action Ticked;

        internal static void Register(GameObject go) { sceneObjects.Add(go); }
        internal static void RegisterComponent(Component c) { sceneComponents.Add(c); }
        internal static IEnumerable<GameObject> SceneObjects() { return sceneObjects.Where(g => !g.destroyed).ToArray(); }

        /// <summary>Components on active scene objects (what FindObjectOfType searches).</summary>
        internal static IEnumerable<Component> SceneComponents()
        {
            return sceneComponents.Where(c => !c.destroyed && c.gameObject.activeInHierarchy).ToArray();
        }

        /// <summary>One frame: Start, FixedUpdate steps, Update, coroutines, tweens, LateUpdate, end of frame, destroys.</summary>
        public static void Tick(float deltaTime)
        {
            Time.Advance(deltaTime);
            Action[] calls = deferred.ToArray();
            deferred.Clear();
            foreach (Action call in calls) call();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                // While these steps run, Time.deltaTime and Time.time keep the frame's values,
                // unlike Unity, which returns fixedDeltaTime and fixedTime when they are read
                // inside FixedUpdate.
                Call("FixedUpdate");
                foreach (Component c in Live()) c.EngineFixedUpdate(Time.fixedDeltaTime);
            }
            Call("Update");
            foreach (Component c in Live()) c.EngineUpdate(Time.deltaTime);
            RunCoroutines(false);
            PerFrame?.Invoke(Time.deltaTime);
            Call("LateUpdate");
            RunCoroutines(true);
            foreach (var pair in delayedDestroys.ToArray())
                if (pair.Value <= Time.time) { delayedDestroys.Remove(pair); Object.Destroy(pair.Key); }
            FlushDestroys();
            Input.EndFrame();
            Ticked?.Invoke();
        }

        private static IEnumerable<Component> Live()
        {
            return sceneComponents.Where(c => !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled)).ToArray();
        }

        private static void RunStarts()
        {
            for (int i = 0; i < sceneComponents.Count; i++)
            {
                if (sceneComponents[i] is MonoBehaviour mb && !mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Messages.Call(mb, "Start");
                }
            }
        }

        private static void Call(string message)
        {
            RunStarts();
            foreach (Component c in Live())
                if (c is MonoBehaviour mb && mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Messages.Call(mb, message);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray()) if (!c.done) c.Resume(endOfFrame);
            coroutines.RemoveAll(c => c.done);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in coroutines) if (c.owner == owner && match(c)) c.done = true;
        }

        internal static void StopCoroutines(GameObject go)
        {
            foreach (Coroutine c in coroutines) if (c.owner.gameObject == go) c.done = true;
        }

        /// <summary>Runs an action at the start of the next frame (messages from the platform host).</summary>
        internal static void Defer(Action action) { deferred.Add(action); }

        internal static void QueueDestroy(Object obj) { destroyQueue.Add(obj); }
        internal static void DestroyLater(Object obj, float when) { delayedDestroys.Add(new KeyValuePair<Object, float>(obj, when)); }

        private static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) o.DestroyNow();
            }
            sceneObjects.RemoveAll(g => g.destroyed);
            sceneComponents.RemoveAll(c => c.destroyed);
        }

        /// <summary>Destroys every scene object (DontDestroyOnLoad ones too) and clears Time, Input, Resources and coroutines.</summary>
        public static void Reset()
        {
            foreach (GameObject go in sceneObjects.ToArray())
                if (!go.destroyed && go.transform.parent == null) go.DestroyNow();
            sceneObjects.Clear();
            sceneComponents.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            delayedDestroys.Clear();
            deferred.Clear();
            fixedAccumulator = 0f;
            Resources.ClearCache();
            Time.Reset();
            Input.Reset();
            pointerData.Clear();
            OnReset?.Invoke();
        }

        /// <summary>Sends OnApplicationQuit to every behaviour and saves the PlayerPrefs, as Unity does when the player quits.</summary>
        public static void ApplicationQuit()
        {
            foreach (GameObject go in SceneObjects()) if (go.activeInHierarchy) Messages.Send(go, "OnApplicationQuit", null);
            PlayerPrefs.Save();
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        private object waitFor;
        private int waitFrame;
        private float waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Resume(bool endOfFrame)
        {
            if (owner.destroyed) { done = true; return; }
            object w = waitFor;
            bool ready;
            if (w is WaitForEndOfFrame) ready = endOfFrame;
            else if (endOfFrame) ready = false;
            else if (w is WaitForSeconds) ready = Time.time >= waitUntil && Time.frameCount > waitFrame;
            else if (w is Coroutine c) ready = c.done;
            else ready = Time.frameCount > waitFrame;
            if (ready) Step();
        }

        /// <summary>Runs the routine to its next yield; nested IEnumerators run in place.</summary>
        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                waitFor = y;
                waitFrame = Time.frameCount;
                if (y is WaitForSeconds ws) waitUntil = Time.time + ws.seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // deltaTime is dt times timeScale with no upper bound, unlike Unity, which clamps it
            // to Time.maximumDeltaTime; so here one Tick with dt 1 and fixedDeltaTime 0.02 runs 50
            // FixedUpdate steps.
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
