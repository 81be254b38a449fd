// Stand-in for UnityEngine's object model (Object, GameObject, Component, Transform, MonoBehaviour, coroutines): no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    string _name = "";
    internal bool destroyed;
    public virtual string name { get => _name; set => _name = value ?? ""; }

    internal static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
    public static bool operator ==(Object a, Object b)
    {
        bool da = Dead(a), db = Dead(b);
        return da || db ? da && db : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !Dead(o);
    public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
    public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    public override string ToString() => name + " (" + GetType().FullName + ")";

    public static Object Instantiate(Object original) => Prefabs.Instantiate(original, null);
    public static Object Instantiate(Object original, Transform parent) => Prefabs.Instantiate(original, parent);
    public static T Instantiate<T>(T original) where T : Object => (T)Prefabs.Instantiate(original, null);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Prefabs.Instantiate(original, parent);
    public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj, 0f);
    public static void Destroy(Object obj, float t) => Engine.ScheduleDestroy(obj, t);

    public static T FindObjectOfType<T>() where T : Object =>
        Engine.All().Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<T>().FirstOrDefault();
}

public sealed class GameObject : Object
{
    internal readonly List<Component> comps = new List<Component>();
    internal bool sceneRoot, _active = true;
    internal PrefabDef prefab; // set on templates from Resources.Load
    public string tag { get; set; } = "Untagged";
    public Transform transform { get; }

    public GameObject() : this("New Game Object") { }
    public GameObject(string name) : this(name, true) { }
    internal GameObject(string name, bool register)
    {
        this.name = name;
        // Every GameObject here gets a RectTransform as its transform, even one made outside a
        // Canvas. In Unity a plain GameObject gets a Transform, so code that checks `transform is
        // RectTransform` behaves differently here.
        transform = new RectTransform { gameObject = this };
        comps.Add(transform);
        if (register) Engine.AddRoot(this);
    }

    public bool activeSelf => _active;
    public bool activeInHierarchy => !destroyed && _active && (transform._parent != null ? transform._parent.gameObject.activeInHierarchy : sceneRoot);
    internal bool InScene => !destroyed && transform.root.gameObject.sceneRoot;

    public void SetActive(bool value)
    {
        if (_active != value && !destroyed) { _active = value; Engine.Refresh(this); }
    }

    public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
    public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type)
    {
        if (typeof(Transform).IsAssignableFrom(type)) return transform;
        var c = (Component)Activator.CreateInstance(type, true);
        c.gameObject = this;
        comps.Add(c);
        if (c is MonoBehaviour mb) Engine.Sync(mb);
        return c;
    }

    public void SendMessage(string methodName, object value = null)
    {
        if (!Engine.Message(this, methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
    }

    /// <summary>
    /// Only the object's own name is compared, so a string holding "/" never matches here. Unity's
    /// GameObject.Find accepts a hierarchy path such as "Root/Child".
    /// </summary>
    public static GameObject Find(string name) => Engine.All().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    /// <summary>
    /// Any string is accepted as a tag, and an unknown tag just gives null here. Unity throws when
    /// the tag is not defined in the project.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Engine.All().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject?.transform;
    public override string name { get => gameObject?.name ?? ""; set { if (gameObject != null) gameObject.name = value; } }
    public string tag { get => gameObject?.tag; set => gameObject.tag = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public Component GetComponent(Type type) => gameObject.GetComponent(type);
}

public class Behaviour : Component
{
    bool _enabled = true;
    public bool enabled
    {
        get => _enabled;
        set { if (_enabled == value) return; _enabled = value; if (this is MonoBehaviour mb) Engine.Sync(mb); }
    }
    public bool isActiveAndEnabled => _enabled && !Dead(gameObject) && gameObject.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, live, started;

    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    public void StopAllCoroutines() => Engine.StopCoroutines(this);
    public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
    public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
    public void CancelInvoke() => Engine.CancelInvoke(this, null);
    public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
}

public class Transform : Component
{
    internal Transform _parent;
    internal readonly List<Transform> children = new List<Transform>();

    public Vector3 localPosition { get; set; }
    public Vector3 localScale { get; set; } = Vector3.one;
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Quaternion rotation
    {
        get => _parent == null ? localRotation : _parent.rotation * localRotation;
        set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
    }
    public Vector3 up => rotation * Vector3.up;
    public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

    public Transform parent { get => _parent; set => SetParent(value); }
    public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
    public int childCount => children.Count;
    /// <summary>
    /// An index out of range throws the List's ArgumentOutOfRangeException here. Unity throws a
    /// UnityException ("Transform child out of bounds") instead.
    /// </summary>
    public Transform GetChild(int index) => children[index];

    // Looks up a child path ("a/b"), inactive children included, as Unity does.
    public Transform Find(string path)
    {
        var t = this;
        foreach (var part in path.Split('/'))
        {
            t = t.children.FirstOrDefault(c => c.name == part);
            if (t == null) return null;
        }
        return t;
    }

    // Local position, rotation and scale are kept as they are (there is no world layout here).
    public void SetParent(Transform parent) => Engine.Reparent(this, parent);
    public void SetParent(Transform parent, bool worldPositionStays) => Engine.Reparent(this, parent);

    List<Transform> Siblings => _parent != null ? _parent.children : gameObject.sceneRoot ? Engine.roots.Select(g => g.transform).ToList() : null;
    public int GetSiblingIndex() => Siblings?.IndexOf(this) ?? 0;
    public void SetAsLastSibling()
    {
        if (_parent != null) { _parent.children.Remove(this); _parent.children.Add(this); }
        else if (gameObject.sceneRoot) { Engine.roots.Remove(gameObject); Engine.roots.Add(gameObject); }
    }
}

public sealed class RectTransform : Transform
{
    public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
}

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal bool done;
    internal object wait;
    internal double until;
    internal int frame;

    /// <summary>
    /// Values other than these three, including null, resume the coroutine on the next frame.
    /// WaitForSeconds uses game time with a 1e-4 tolerance.
    /// </summary>
    internal bool Ready => wait switch
    {
        WaitForSeconds _ => Engine.time >= until - 1e-4,
        Coroutine c => c.done,
        WWW w => w.isDone,
        _ => Engine.frame >= frame,
    };
}
