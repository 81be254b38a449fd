// Stand-in for Unity's player loop: scene roots, lifecycle messages by reflection, coroutines, Invoke, delayed Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

internal static class Engine
{
    internal static readonly List<GameObject> roots = new List<GameObject>();
    static readonly List<Coroutine> coroutines = new List<Coroutine>();
    static readonly List<Invocation> invokes = new List<Invocation>();
    static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
    static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
    internal static double time;
    internal static int frame;

    sealed class Invocation { public MonoBehaviour mb; public string name; public double due; public float rate; public bool gone; }

    internal static void AddRoot(GameObject g) { g.sceneRoot = true; roots.Add(g); }

    // Every scene object in scene order: roots in order, depth first.
    internal static List<GameObject> All()
    {
        var list = new List<GameObject>();
        void Walk(Transform t) { list.Add(t.gameObject); foreach (var c in t.children.ToArray()) Walk(c); }
        foreach (var r in roots.ToArray()) Walk(r.transform);
        return list;
    }

    internal static MethodInfo Method(Type type, string name, int argc)
    {
        var key = (type, name, argc);
        lock (methods)
        {
            if (methods.TryGetValue(key, out var mi)) return mi;
            for (var t = type; mi == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                      .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition);
            return methods[key] = mi;
        }
    }

    internal static object Invoke(MethodInfo mi, object target, params object[] args) =>
        mi.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args.Length == 0 ? null : args, null);

    // Calls a lifecycle message if the type has it; an exception is logged and the engine goes on.
    internal static object Call(object target, string name, params object[] args)
    {
        var mi = Method(target.GetType(), name, args.Length);
        if (mi == null) return null;
        try { return Invoke(mi, target, args); }
        catch (Exception e) { LogException(e); return null; }
    }

    internal static void Guard(Action a) { try { a(); } catch (Exception e) { LogException(e); } }

    /// <summary>
    /// Only the exception's type name and message are logged, with no stack trace. Unity's
    /// Debug.LogException prints the full stack trace.
    /// </summary>
    internal static void LogException(Exception e) => Debug.Write("[exception] " + e.GetType().Name + ": " + e.Message);

    // SendMessage / UnitySendMessage: the method on each MonoBehaviour of the object (0 or 1 parameter).
    internal static bool Message(GameObject go, string method, object arg)
    {
        bool any = false;
        foreach (var mb in go.comps.OfType<MonoBehaviour>().ToArray())
        {
            var one = Method(mb.GetType(), method, 1);
            if (one != null && arg != null && !one.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) one = null;
            var zero = Method(mb.GetType(), method, 0);
            var mi = arg != null ? one ?? zero : zero ?? one;
            if (mi == null) continue;
            any = true;
            try { Invoke(mi, mb, mi.GetParameters().Length == 1 ? new[] { arg } : new object[0]); }
            catch (Exception e) { LogException(e); }
        }
        return any;
    }

    internal static void Refresh(GameObject go)
    {
        if (go.destroyed) return;
        foreach (var c in go.comps.ToArray()) if (c is MonoBehaviour mb) Sync(mb);
        foreach (var ch in go.transform.children.ToArray()) if (ch._parent == go.transform) Refresh(ch.gameObject);
    }

    internal static void Sync(MonoBehaviour mb)
    {
        var go = mb.gameObject;
        if (mb.destroyed || ReferenceEquals(go, null) || go.destroyed) return;
        if (go.activeInHierarchy && !mb.awoken)
        {
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.destroyed) return;
        }
        bool want = mb.enabled && go.activeInHierarchy;
        if (want != mb.live)
        {
            mb.live = want;
            Call(mb, want ? "OnEnable" : "OnDisable");
        }
        if (!go.activeInHierarchy) StopCoroutines(mb);
    }

    internal static void Reparent(Transform t, Transform p)
    {
        if (ReferenceEquals(p, t._parent)) return;
        for (var q = p; q != null; q = q._parent)
            if (q == t) throw new InvalidOperationException("SetParent: '" + p.name + "' is inside '" + t.name + "'");
        var go = t.gameObject;
        bool inScene = go.InScene;
        if (t._parent != null) t._parent.children.Remove(t);
        else if (go.sceneRoot) { roots.Remove(go); go.sceneRoot = false; }
        t._parent = p;
        if (p != null) p.children.Add(t);
        else if (inScene) AddRoot(go);
        Refresh(go);
    }

    internal static void ScheduleDestroy(Object obj, float t) { if (!Object.Dead(obj)) destroys.Add((obj, time + Math.Max(0f, t))); }

    internal static void DestroyNow(Object o)
    {
        if (Object.Dead(o)) return;
        if (o is GameObject go)
        {
            var all = new List<GameObject>();
            void Walk(Transform t) { all.Add(t.gameObject); foreach (var c in t.children) Walk(c); }
            Walk(go.transform);
            var mbs = all.SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();
            foreach (var mb in mbs) if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
            foreach (var mb in mbs) if (mb.awoken) Call(mb, "OnDestroy");
            if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
            else if (go.sceneRoot) { roots.Remove(go); go.sceneRoot = false; }
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var c in g.comps) { c.destroyed = true; if (c is MonoBehaviour mb) Forget(mb); }
            }
        }
        else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
        else if (o is Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
                Forget(mb);
            }
            c.gameObject?.comps.Remove(c);
            c.destroyed = true;
        }
        else o.destroyed = true;
    }

    static void Forget(MonoBehaviour mb) { StopCoroutines(mb); CancelInvoke(mb, null); }

    internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
    {
        if (routine == null) throw new ArgumentNullException(nameof(routine));
        if (mb.destroyed || ReferenceEquals(mb.gameObject, null) || !mb.gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
            return null;
        }
        var co = new Coroutine { owner = mb };
        co.stack.Push(routine);
        coroutines.Add(co);
        Step(co);
        return co;
    }

    static void Step(Coroutine co)
    {
        while (!co.done)
        {
            var top = co.stack.Peek();
            bool more;
            try { more = top.MoveNext(); }
            catch (Exception e) { LogException(e); StopCoroutine(co); return; }
            if (co.done) return; // stopped during the step (e.g. its object was deactivated)
            if (!more)
            {
                co.stack.Pop();
                if (co.stack.Count == 0) { StopCoroutine(co); return; }
                continue;
            }
            var y = top.Current;
            if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
            co.wait = y;
            co.frame = frame + 1;
            if (y is WaitForSeconds w) co.until = time + w.seconds;
            return;
        }
    }

    internal static void StopCoroutine(Coroutine co) { co.done = true; coroutines.Remove(co); }

    internal static void StopCoroutines(MonoBehaviour mb)
    {
        for (int i = coroutines.Count - 1; i >= 0; i--)
            if (ReferenceEquals(coroutines[i].owner, mb)) { coroutines[i].done = true; coroutines.RemoveAt(i); }
    }

    internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float rate) =>
        invokes.Add(new Invocation { mb = mb, name = name, due = time + delay, rate = rate });

    internal static void CancelInvoke(MonoBehaviour mb, string name)
    {
        foreach (var i in invokes.Where(i => ReferenceEquals(i.mb, mb) && (name == null || i.name == name)).ToList()) { i.gone = true; invokes.Remove(i); }
    }

    internal static void Frame(float dt)
    {
        frame++;
        Time.deltaTime = dt;
        time += dt;
        var mbs = All().SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();
        foreach (var mb in mbs)
            if (!mb.started && !mb.destroyed && mb.live)
            {
                mb.started = true;
                // In this stub only Start and Update are called each frame. LateUpdate,
                // FixedUpdate and OnGUI are never sent, though Unity calls them.
                if (Call(mb, "Start") is IEnumerator e && mb.isActiveAndEnabled) Guard(() => mb.StartCoroutine(e));
            }
        foreach (var mb in mbs)
            if (mb.started && !mb.destroyed && mb.live) Call(mb, "Update");

        foreach (var co in coroutines.ToArray())
        {
            if (co.done) continue;
            if (Object.Dead(co.owner) || !co.owner.gameObject.activeInHierarchy) { StopCoroutine(co); continue; }
            if (co.Ready) Step(co);
        }

        foreach (var inv in invokes.ToArray())
        {
            if (inv.gone) continue;
            if (Object.Dead(inv.mb)) { inv.gone = true; invokes.Remove(inv); continue; }
            if (time < inv.due - 1e-4) continue;
            // After a repeating call fires, its due time moves forward by exactly one rate. If a
            // frame is longer than the rate, the call fires only once in that frame and then lags
            // behind.
            if (inv.rate > 0) inv.due += inv.rate; else { inv.gone = true; invokes.Remove(inv); }
            var mi = Method(inv.mb.GetType(), inv.name, 0);
            if (mi == null) Debug.LogError("Trying to Invoke method: " + inv.mb.GetType().Name + "." + inv.name + " couldn't be called.");
            else Guard(() => Invoke(mi, inv.mb));
        }

        DG.Tweening.DOTween.Advance(dt);

        var due = destroys.Where(d => time >= d.due - 1e-4).ToList();
        foreach (var d in due) destroys.Remove(d);
        foreach (var d in due) DestroyNow(d.obj);

        Input.EndFrame();
    }

    internal static void Reset()
    {
        foreach (var g in All()) { g.destroyed = true; g.comps.ForEach(c => c.destroyed = true); }
        roots.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
        time = frame = 0;
        Time.deltaTime = 0;
    }
}
