// Stand-in for GoKit (prime31's tween library, outside code), not the real library: the members the game calls,
// ticked by EngineHost.Tick. Properties are interpolated by reflection on their names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum GoEaseType
{
    Linear, SineIn, SineOut, SineInOut, QuadIn, QuadOut, QuadInOut, CubicIn, CubicOut, CubicInOut, QuartIn, QuartOut, QuartInOut,
    QuintIn, QuintOut, QuintInOut, ExpoIn, ExpoOut, ExpoInOut, CircIn, CircOut, CircInOut, ElasticIn, ElasticOut, ElasticInOut,
    Punch, BackIn, BackOut, BackInOut, BounceIn, BounceOut, BounceInOut
}
public enum GoLoopType { RestartFromBeginning, PingPong }
[Flags] public enum GoShakeType { Position = 1, Scale = 2, Eulers = 4 }
public enum GoUpdateType { Update, LateUpdate, FixedUpdate, TimeScaleIndependentUpdate }
public enum GoTweenState { Running, Paused, Complete, Destroyed }

public static class Go
{
    private static readonly List<GoTween> tweens = new List<GoTween>();

    static Go()
    {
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
    public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType = GoShakeType.Position, int frameMod = 1, bool useLocalProperties = false)
    {
        return Add(new GoProperty(shakeMagnitude, shakeType, frameMod, useLocalProperties));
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

/// <summary>A tweened property: a named float/Vector2/Vector3/Color/Quaternion, a spline path or a shake.</summary>
internal sealed class GoProperty
{
    private readonly string name;
    private readonly object endValue;
    private readonly bool relative;
    private readonly GoSpline path;
    private readonly GoShakeType shakeType;
    private readonly int frameMod;
    private readonly bool useLocal;

    public GoProperty(string name, object endValue, bool relative) { this.name = name; this.endValue = endValue; this.relative = relative; }
    public GoProperty(string name, GoSpline path, bool relative) { this.name = name; this.path = path; this.relative = relative; }
    public GoProperty(Vector3 magnitude, GoShakeType type, int frameMod, bool useLocal)
    {
        endValue = magnitude; shakeType = type; this.frameMod = Math.Max(1, frameMod); this.useLocal = useLocal;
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
            prop = target.GetType().GetProperty(def.name, BindingFlags.Instance | BindingFlags.Public);
            if (prop == null) throw new ArgumentException("GoKit: " + target.GetType().Name + " has no property " + def.name);
            object current = prop.GetValue(target);
            if (def.path != null) { pathOrigin = (Vector3)current; return; }
            object cfg = Convert(def.endValue, prop.PropertyType);
            object other = def.relative ? Add(current, cfg) : cfg;
            start = isFrom ? other : current;
            end = isFrom ? current : other;
        }

        private static object Convert(object v, Type t)
        {
            if (t == typeof(Vector2) && v is Vector3 v3) return (Vector2)v3;
            if (t == typeof(Vector3) && v is Vector2 v2) return (Vector3)v2;
            if (t == typeof(Quaternion) && v is Vector3 e) return Quaternion.Euler(e);
            return v;
        }

        private static object Add(object a, object b)
        {
            switch (a)
            {
                case float f: return f + (float)b;
                case Vector2 v2: return v2 + (Vector2)b;
                case Vector3 v3: return v3 + (Vector3)b;
                case Color c: return c + (Color)b;
                case Quaternion q: return q * (Quaternion)b;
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
                case Quaternion q: return Quaternion.SlerpUnclamped(q, (Quaternion)b, t);
                default: throw new ArgumentException("GoKit: cannot tween " + a.GetType());
            }
        }

        private Vector3 ShakeValue
        {
            get
            {
                if ((def.shakeType & GoShakeType.Eulers) != 0) return def.useLocal ? tr.localEulerAngles : tr.eulerAngles;
                if ((def.shakeType & GoShakeType.Scale) != 0) return tr.localScale;
                return def.useLocal ? tr.localPosition : tr.position;
            }
            set
            {
                if ((def.shakeType & GoShakeType.Eulers) != 0) { if (def.useLocal) tr.localEulerAngles = value; else tr.eulerAngles = value; }
                else if ((def.shakeType & GoShakeType.Scale) != 0) tr.localScale = value;
                else if (def.useLocal) tr.localPosition = value; else tr.position = value;
            }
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
            case GoEaseType.SineIn: return 1f - Mathf.Cos(t * PI / 2f);
            case GoEaseType.SineOut: return Mathf.Sin(t * PI / 2f);
            case GoEaseType.SineInOut: return -0.5f * (Mathf.Cos(PI * t) - 1f);
            case GoEaseType.QuadIn: return t * t;
            case GoEaseType.QuadOut: return -t * (t - 2f);
            case GoEaseType.QuadInOut: return t < 0.5f ? 2f * t * t : -2f * t * t + 4f * t - 1f;
            case GoEaseType.CubicIn: return t * t * t;
            case GoEaseType.CubicOut: return Pow(t - 1f, 3) + 1f;
            case GoEaseType.CubicInOut: return t < 0.5f ? 4f * t * t * t : 0.5f * Pow(2f * t - 2f, 3) + 1f;
            case GoEaseType.QuartIn: return Pow(t, 4);
            case GoEaseType.QuartOut: return 1f - Pow(t - 1f, 4);
            case GoEaseType.QuartInOut: return t < 0.5f ? 8f * Pow(t, 4) : 1f - 0.5f * Pow(2f * t - 2f, 4);
            case GoEaseType.QuintIn: return Pow(t, 5);
            case GoEaseType.QuintOut: return Pow(t - 1f, 5) + 1f;
            case GoEaseType.QuintInOut: return t < 0.5f ? 16f * Pow(t, 5) : 0.5f * Pow(2f * t - 2f, 5) + 1f;
            case GoEaseType.ExpoIn: return t <= 0f ? 0f : Pow(2f, 10f * (t - 1f));
            case GoEaseType.ExpoOut: return t >= 1f ? 1f : 1f - Pow(2f, -10f * t);
            case GoEaseType.ExpoInOut:
                if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                return t < 0.5f ? 0.5f * Pow(2f, 20f * t - 10f) : 1f - 0.5f * Pow(2f, -20f * t + 10f);
            case GoEaseType.CircIn: return 1f - Mathf.Sqrt(1f - t * t);
            case GoEaseType.CircOut: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
            case GoEaseType.CircInOut: return t < 0.5f ? 0.5f * (1f - Mathf.Sqrt(1f - 4f * t * t)) : 0.5f * (Mathf.Sqrt(1f - Pow(2f * t - 2f, 2)) + 1f);
            case GoEaseType.ElasticIn: return t <= 0f || t >= 1f ? t : -Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * PI / 0.3f);
            case GoEaseType.ElasticOut: return t <= 0f || t >= 1f ? t : Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * 2f * PI / 0.3f) + 1f;
            case GoEaseType.ElasticInOut: return t < 0.5f ? 0.5f * Evaluate(GoEaseType.ElasticIn, 2f * t) : 0.5f + 0.5f * Evaluate(GoEaseType.ElasticOut, 2f * t - 1f);
            // Punch starts and ends at 0: a kick towards the end value that dies down.
            case GoEaseType.Punch: return t <= 0f || t >= 1f ? 0f : Pow(2f, -10f * t) * Mathf.Sin(t * 2f * PI / 0.3f);
            case GoEaseType.BackIn: return t * t * (2.70158f * t - 1.70158f);
            case GoEaseType.BackOut: t -= 1f; return t * t * (2.70158f * t + 1.70158f) + 1f;
            case GoEaseType.BackInOut: return t < 0.5f ? 0.5f * Evaluate(GoEaseType.BackIn, 2f * t) : 0.5f + 0.5f * Evaluate(GoEaseType.BackOut, 2f * t - 1f);
            case GoEaseType.BounceIn: return 1f - Evaluate(GoEaseType.BounceOut, 1f - t);
            case GoEaseType.BounceOut:
                if (t < 1f / 2.75f) return 7.5625f * t * t;
                if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
            case GoEaseType.BounceInOut: return t < 0.5f ? 0.5f * Evaluate(GoEaseType.BounceIn, 2f * t) : 0.5f + 0.5f * Evaluate(GoEaseType.BounceOut, 2f * t - 1f);
            default: return t;
        }
    }

    private static float Pow(float a, float b) { return (float)Math.Pow(a, b); }
}
