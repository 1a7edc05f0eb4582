// Stand-in for GoKit (prime31's tween library, outside code), not the real library: the members the game calls,
// ticked by EngineHost.Tick. Properties are interpolated by reflection on their names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum GoEaseType { Linear, QuadIn, QuadInOut, ExpoInOut, Punch }
public enum GoLoopType { RestartFromBeginning, PingPong }
[Flags] public enum GoShakeType { Eulers = 4 }
public enum GoUpdateType { Update, TimeScaleIndependentUpdate }
public enum GoTweenState { Running, Paused, Complete, Destroyed }

public static class Go
{
    private static readonly List<GoTween> tweens = new List<GoTween>();

    static Go()
    {
        // Tweens advance only when EngineHost raises PerFrame, and OnReset drops them all, unlike
        // GoKit, which creates its own MonoBehaviour and updates its tweens every frame from
        // there.
        EngineHost.PerFrame += dt => { foreach (GoTween t in tweens.ToArray()) t.Update(); tweens.RemoveAll(t => t.state == GoTweenState.Complete || t.state == GoTweenState.Destroyed); };
        EngineHost.OnReset += () => tweens.Clear();
    }

    public static GoTween to(object target, float duration, GoTweenConfig config) { return Add(new GoTween(target, duration, config, false)); }
    public static GoTween from(object target, float duration, GoTweenConfig config) { return Add(new GoTween(target, duration, config, true)); }

    public static void killAllTweensWithTarget(object target)
    {
        foreach (GoTween t in tweens.Where(t => ReferenceEquals(t.target, target)).ToArray()) t.destroy();
    }

    private static GoTween Add(GoTween t) { tweens.Add(t); return t; }
}

public class GoTweenConfig
{
    internal readonly List<GoProperty> properties = new List<GoProperty>();
    internal GoEaseType easeType = GoEaseType.Linear;
    internal float delay;
    internal GoUpdateType updateType;
    internal Action<AbstractGoTween> onCompleteHandler, onUpdateHandler, onIterationStartHandler, onIterationEndHandler;
    public int iterations = 1;
    public GoLoopType loopType = GoLoopType.RestartFromBeginning;

    private GoTweenConfig Add(GoProperty p) { properties.Add(p); return this; }

    public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false) { return Add(new GoProperty(propertyName, endValue, isRelative)); }
    public GoTweenConfig colorProp(string propertyName, Color endValue, bool isRelative = false) { return Add(new GoProperty(propertyName, endValue, isRelative)); }
    public GoTweenConfig scale(Vector3 endValue, bool isRelative = false) { return Add(new GoProperty("localScale", endValue, isRelative)); }
    public GoTweenConfig anchoredPosition(Vector2 endValue, bool isRelative = false) { return Add(new GoProperty("anchoredPosition", endValue, isRelative)); }
    /// <summary>Tweens localEulerAngles towards the given angles.</summary>
    public GoTweenConfig localRotation(Vector3 endValue, bool isRelative = false) { return Add(new GoProperty("localEulerAngles", endValue, isRelative)); }
    public GoTweenConfig positionPath(GoSpline path, bool isRelative = false) { return Add(new GoProperty("position", path, isRelative)); }
    public GoTweenConfig localPositionPath(GoSpline path, bool isRelative = false) { return Add(new GoProperty("localPosition", path, isRelative)); }
    /// <summary>
    /// The shakeType argument is ignored in this stub: the shake always moves the transform's Euler
    /// angles. GoKit instead shakes the position, scale or Euler angles that the flags name.
    /// </summary>
    public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType, int frameMod = 1, bool useLocalProperties = false)
    {
        return Add(new GoProperty(shakeMagnitude, frameMod, useLocalProperties));
    }

    public GoTweenConfig setEaseType(GoEaseType ease) { easeType = ease; return this; }
    public GoTweenConfig setDelay(float seconds) { delay = seconds; return this; }
    public GoTweenConfig setIterations(int count, GoLoopType type) { iterations = count; loopType = type; return this; }
    public GoTweenConfig setUpdateType(GoUpdateType type) { updateType = type; return this; }
    public GoTweenConfig onComplete(Action<AbstractGoTween> handler) { onCompleteHandler = handler; return this; }
    public GoTweenConfig onUpdate(Action<AbstractGoTween> handler) { onUpdateHandler = handler; return this; }
    public GoTweenConfig onIterationStart(Action<AbstractGoTween> handler) { onIterationStartHandler = handler; return this; }
    public GoTweenConfig onIterationEnd(Action<AbstractGoTween> handler) { onIterationEndHandler = handler; return this; }
}

public abstract class AbstractGoTween
{
    public GoTweenState state { get; protected set; }
    /// <summary>Stops the tween where it is; onComplete is not called.</summary>
    public void destroy() { state = GoTweenState.Destroyed; }
    public void pause() { if (state == GoTweenState.Running) state = GoTweenState.Paused; }
    public void play() { if (state == GoTweenState.Paused) state = GoTweenState.Running; }
    /// <summary>Moves the tween to a time within the current iteration and applies it.</summary>
    public abstract void goTo(float time);
}

public class GoTween : AbstractGoTween
{
    internal readonly object target;
    private readonly float duration;
    private readonly GoTweenConfig config;
    private readonly GoProperty.Instance[] props;
    private float elapsed, delayLeft;
    private int iteration;
    private bool startPending = true;

    internal GoTween(object target, float duration, GoTweenConfig config, bool isFrom)
    {
        this.target = target;
        this.duration = Math.Max(duration, 0f);
        this.config = config;
        delayLeft = config.delay;
        props = config.properties.Select(p => p.Prepare(target, isFrom)).ToArray();
        if (isFrom) foreach (GoProperty.Instance p in props) p.Apply(0f);
    }

    public override void goTo(float time)
    {
        elapsed = iteration * duration + Mathf.Clamp(time, 0f, duration);
        Apply(time);
    }

    private bool TargetGone { get { return target is UnityEngine.Object o && o == null; } }

    internal void Update()
    {
        if (state != GoTweenState.Running) return;
        // A tween whose Unity target has been destroyed is marked Destroyed here without calling
        // its onComplete.
        if (TargetGone) { state = GoTweenState.Destroyed; return; }
        float dt = config.updateType == GoUpdateType.TimeScaleIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delayLeft > 0f)
        {
            delayLeft -= dt;
            if (delayLeft > 0f) return;
            dt = -delayLeft;
        }
        if (startPending)
        {
            startPending = false;
            config.onIterationStartHandler?.Invoke(this);
            if (state != GoTweenState.Running) return;
        }
        elapsed += dt;
        if (duration <= 0f && config.iterations < 0) return;
        while (duration <= 0f || elapsed >= (iteration + 1) * duration)
        {
            Apply(duration);
            config.onIterationEndHandler?.Invoke(this);
            if (config.iterations >= 0 && iteration + 1 >= config.iterations)
            {
                if (state == GoTweenState.Destroyed) return;
                state = GoTweenState.Complete;
                config.onUpdateHandler?.Invoke(this);
                config.onCompleteHandler?.Invoke(this);
                return;
            }
            iteration++;
            if (state != GoTweenState.Running) { elapsed = iteration * duration; startPending = true; return; }
            config.onIterationStartHandler?.Invoke(this);
            if (state != GoTweenState.Running) { elapsed = iteration * duration; return; }
        }
        Apply(elapsed - iteration * duration);
        config.onUpdateHandler?.Invoke(this);
    }

    private void Apply(float timeInIteration)
    {
        float t = duration > 0f ? timeInIteration / duration : 1f;
        if (config.loopType == GoLoopType.PingPong && iteration % 2 == 1) t = 1f - t;
        float eased = GoEase.Evaluate(config.easeType, t);
        foreach (GoProperty.Instance p in props) p.Apply(eased, t);
    }
}

/// <summary>A tweened property: a named float/Vector2/Vector3/Color, a spline path or a shake of the Euler angles.</summary>
internal sealed class GoProperty
{
    private readonly string name;
    private readonly object endValue;
    private readonly bool relative;
    private readonly GoSpline path;
    private readonly int frameMod;
    private readonly bool useLocal;

    public GoProperty(string name, object endValue, bool relative) { this.name = name; this.endValue = endValue; this.relative = relative; }
    public GoProperty(string name, GoSpline path, bool relative) { this.name = name; this.path = path; this.relative = relative; }
    public GoProperty(Vector3 magnitude, int frameMod, bool useLocal)
    {
        endValue = magnitude; this.frameMod = Math.Max(1, frameMod); this.useLocal = useLocal;
    }

    public Instance Prepare(object target, bool isFrom) { return new Instance(this, target, isFrom); }

    internal sealed class Instance
    {
        private readonly GoProperty def;
        private readonly object target;
        private readonly PropertyInfo prop;
        private readonly object start, end;
        private readonly Transform tr;
        private readonly Vector3 pathOrigin, shakeBase;

        public Instance(GoProperty def, object target, bool isFrom)
        {
            this.def = def;
            this.target = target;
            if (def.name == null)
            {
                tr = (Transform)target;
                shakeBase = ShakeValue;
                return;
            }
            // Only public instance properties are found by name in this stub. Any other name
            // throws when the tween is created. Fields cannot be tweened this way.
            prop = target.GetType().GetProperty(def.name, BindingFlags.Instance | BindingFlags.Public);
            if (prop == null) throw new ArgumentException("GoKit: " + target.GetType().Name + " has no property " + def.name);
            object current = prop.GetValue(target);
            if (def.path != null) { pathOrigin = (Vector3)current; return; }
            object other = def.relative ? Add(current, def.endValue) : def.endValue;
            start = isFrom ? other : current;
            end = isFrom ? current : other;
        }

        private static object Add(object a, object b)
        {
            switch (a)
            {
                case float f: return f + (float)b;
                case Vector2 v2: return v2 + (Vector2)b;
                case Vector3 v3: return v3 + (Vector3)b;
                case Color c: return c + (Color)b;
                default: throw new ArgumentException("GoKit: cannot tween " + a.GetType());
            }
        }

        private static object Lerp(object a, object b, float t)
        {
            switch (a)
            {
                case float f: return f + ((float)b - f) * t;
                case Vector2 v2: return v2 + ((Vector2)b - v2) * t;
                case Vector3 v3: return Vector3.LerpUnclamped(v3, (Vector3)b, t);
                case Color c: return Color.LerpUnclamped(c, (Color)b, t);
                default: throw new ArgumentException("GoKit: cannot tween " + a.GetType());
            }
        }

        private Vector3 ShakeValue
        {
            get { return def.useLocal ? tr.localEulerAngles : tr.eulerAngles; }
            set { if (def.useLocal) tr.localEulerAngles = value; else tr.eulerAngles = value; }
        }

        public void Apply(float eased, float linear = 0f)
        {
            if (prop == null)
            {
                // shake: random offsets within the magnitude, fading out; back to the start at the end
                if (linear <= 0f || linear >= 1f) { ShakeValue = shakeBase; return; }
                if (Time.frameCount % def.frameMod != 0) return;
                Vector3 m = (Vector3)def.endValue * (1f - linear);
                ShakeValue = shakeBase + new Vector3(m.x * Range(), m.y * Range(), m.z * Range());
                return;
            }
            if (def.path != null)
            {
                Vector3 p = def.path.getPointOnPath(eased);
                prop.SetValue(target, def.relative ? pathOrigin + p : p);
                return;
            }
            prop.SetValue(target, Lerp(start, end, eased));
        }

        private static float Range() { return UnityEngine.Random.Range(-1f, 1f); }
    }
}

/// <summary>A path through nodes: straight segments (by length) or a Catmull-Rom curve.</summary>
public class GoSpline
{
    private readonly Vector3[] nodes;
    private readonly bool straight;

    public GoSpline(Vector3[] nodes, bool useStraightLines = false)
    {
        this.nodes = nodes;
        straight = useStraightLines;
    }

    public Vector3 getPointOnPath(float t)
    {
        int n = nodes.Length;
        if (n == 1) return nodes[0];
        if (straight)
        {
            float total = 0f;
            for (int i = 1; i < n; i++) total += Vector3.Distance(nodes[i - 1], nodes[i]);
            float d = Mathf.Clamp01(t) * total;
            for (int i = 1; i < n; i++)
            {
                float len = Vector3.Distance(nodes[i - 1], nodes[i]);
                if (d <= len || i == n - 1) return Vector3.LerpUnclamped(nodes[i - 1], nodes[i], len > 0f ? d / len : 1f);
                d -= len;
            }
        }
        int sections = n - 1;
        float u = Mathf.Clamp01(t) * sections;
        int s = Math.Min((int)u, sections - 1);
        u -= s;
        Vector3 p0 = nodes[Math.Max(s - 1, 0)], p1 = nodes[s], p2 = nodes[s + 1], p3 = nodes[Math.Min(s + 2, n - 1)];
        return 0.5f * ((-p0 + 3f * p1 - 3f * p2 + p3) * (u * u * u) + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (-p0 + p2) * u + 2f * p1);
    }
}

/// <summary>Robert Penner's easing equations, normalised to t in [0,1].</summary>
internal static class GoEase
{
    public static float Evaluate(GoEaseType type, float t)
    {
        const float PI = Mathf.PI;
        switch (type)
        {
            case GoEaseType.QuadIn: return t * t;
            case GoEaseType.QuadInOut: return t < 0.5f ? 2f * t * t : -2f * t * t + 4f * t - 1f;
            case GoEaseType.ExpoInOut:
                if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                return t < 0.5f ? 0.5f * Pow(2f, 20f * t - 10f) : 1f - 0.5f * Pow(2f, -20f * t + 10f);
            // Punch starts and ends at 0: a kick towards the end value that dies down.
            case GoEaseType.Punch: return t <= 0f || t >= 1f ? 0f : Pow(2f, -10f * t) * Mathf.Sin(t * 2f * PI / 0.3f);
            default: return t;
        }
    }

    private static float Pow(float a, float b) { return (float)Math.Pow(a, b); }
}
