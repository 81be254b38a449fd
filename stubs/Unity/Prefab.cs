// Stand-in for Unity's prefab assets: parses the plain-text .prefab format, builds copies, binds fields, instantiates.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine.UI;

namespace UnityEngine;

internal sealed class PrefabNode
{
    public int Depth, Line;
    public string Name, Tag;
    public bool Off;
    public List<(string Type, List<(string Member, string Value)> Members)> Comps = new List<(string, List<(string, string)>)>();
}

internal sealed class PrefabDef
{
    public string File;
    public List<PrefabNode> Nodes = new List<PrefabNode>();
    public Exception Err(int line, string msg) => new InvalidOperationException(File + ":" + line + ": " + msg);
}

internal static class Prefabs
{
    static readonly Dictionary<string, PrefabDef> cache = new Dictionary<string, PrefabDef>();
    static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

    internal static PrefabDef Get(string file)
    {
        lock (cache)
        {
            if (cache.TryGetValue(file, out var def)) return def;
            if (!File.Exists(file)) return null;
            return cache[file] = Parse(file, File.ReadAllLines(file));
        }
    }

    // `Name [off] [tag=Tag][: Component Component(member=value, ...) ...]`, two spaces of indent a level.
    static PrefabDef Parse(string file, string[] lines)
    {
        var def = new PrefabDef { File = file };
        for (int n = 1; n <= lines.Length; n++)
        {
            string line = lines[n - 1].Split('#')[0].TrimEnd();
            if (line.Length == 0) continue;
            int indent = line.Length - line.TrimStart(' ').Length, prev = def.Nodes.Count == 0 ? -1 : def.Nodes[^1].Depth;
            if (indent % 2 != 0 || line[indent] == '\t' || indent / 2 > prev + 1 || (indent == 0) != (prev < 0))
                throw def.Err(n, "bad indent: one root on the first line, each child two spaces deeper than its parent");
            var m = Regex.Match(line.Trim(), @"^([^:]+?)((?:\s+(?:off|tag=\S+))*)\s*(?::(.*))?$");
            var tag = Regex.Match(m.Groups[2].Value, @"tag=(\S+)");
            var node = new PrefabNode { Line = n, Depth = indent / 2, Name = m.Groups[1].Value, Off = m.Groups[2].Value.Contains("off"), Tag = tag.Success ? tag.Groups[1].Value : null };
            string comps = m.Groups[3].Value;
            if (!m.Success || comps.Count(ch => ch == '(') != comps.Count(ch => ch == ')')) throw def.Err(n, "expected `Name [off] [tag=T]: Component(member=value, ...)`");
            foreach (Match c in Regex.Matches(comps, @"([^\s(]+)(?:\(([^)]*)\))?"))
            {
                var members = new List<(string, string)>();
                foreach (var arg in c.Groups[2].Value.Split(',').Where(a => a.Trim().Length > 0))
                {
                    int eq = arg.IndexOf('=');
                    if (eq < 0) throw def.Err(n, "expected member=value, not '" + arg.Trim() + "'");
                    members.Add((arg.Substring(0, eq).Trim(), arg.Substring(eq + 1).Trim()));
                }
                node.Comps.Add((c.Groups[1].Value, members));
            }
            def.Nodes.Add(node);
        }
        if (def.Nodes.Count == 0) throw def.Err(1, "empty prefab");
        return def;
    }

    // A fresh copy, outside the scene, with no lifecycle calls yet.
    internal static GameObject Build(PrefabDef def)
    {
        var made = new List<GameObject>();
        var path = new List<GameObject>();
        foreach (var node in def.Nodes)
        {
            var go = new GameObject(node.Name, false) { _active = !node.Off };
            if (node.Tag != null) go.tag = node.Tag;
            path.RemoveRange(node.Depth, path.Count - node.Depth);
            if (node.Depth > 0)
            {
                go.transform._parent = path[node.Depth - 1].transform;
                go.transform._parent.children.Add(go.transform);
            }
            path.Add(go);
            made.Add(go);
            foreach (var (typeName, members) in node.Comps)
            {
                var type = FindComponentType(typeName) ?? throw def.Err(node.Line, "unknown component '" + typeName + "'");
                var c = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
                foreach (var (m, v) in members) Set(def, node, c, m, v);
            }
        }
        // Unity restores references stored in the asset; here any public GameObject or Component
        // field, or array of them, still null after the members are set is filled by name,
        // searching first below the object, then from the root down.
        foreach (var go in made) Bind(go, made[0]);
        return made[0];
    }

    static void Set(PrefabDef def, PrefabNode node, Component c, string member, string value)
    {
        if (member == "onClick" && c is Button button)
        {
            int dot = value.LastIndexOf('.');
            var type = dot > 0 ? FindComponentType(value.Substring(0, dot)) : null;
            if (type == null) throw def.Err(node.Line, "onClick needs Type.Method with a known component type: '" + value + "'");
            var mi = type.GetMethod(value.Substring(dot + 1), BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null)
                     ?? throw def.Err(node.Line, type.Name + " has no public parameterless method '" + value.Substring(dot + 1) + "'");
            var from = button.gameObject;
            // Unlike Unity's persistent call, which names one target object, this searches the
            // button's object and then each parent for the first component of the type, and throws
            // at click time if none is found.
            button.onClick.persistent.Add(() =>
            {
                for (var t = from.transform; t != null; t = t._parent)
                {
                    var target = t.gameObject.GetComponent(type);
                    if (target != null) { Engine.Invoke(mi, target); return; }
                }
                throw new InvalidOperationException("onClick " + value + ": no " + type.Name + " on '" + from.name + "' or above it");
            });
            return;
        }
        var field = c.GetType().GetField(member, BindingFlags.Public | BindingFlags.Instance);
        var prop = field == null ? c.GetType().GetProperty(member, BindingFlags.Public | BindingFlags.Instance) : null;
        var ft = field?.FieldType ?? (prop?.CanWrite == true ? prop.PropertyType : null);
        if (ft == null) throw def.Err(node.Line, c.GetType().Name + " has no settable public member '" + member + "'");
        object v;
        try { v = Convert(value, ft); }
        catch (Exception e) { throw def.Err(node.Line, member + "=" + value + ": " + e.Message); }
        if (field != null) field.SetValue(c, v); else prop.SetValue(c, v);
    }

    static object Convert(string v, Type t)
    {
        if (t == typeof(string)) return v;
        if (t == typeof(Sprite)) return Resources.Load<Sprite>(v);
        if (t.IsEnum) return Enum.Parse(t, v);
        return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
    }

    // Null public fields of type GameObject, Component or arrays of them take the nearest object named like the field.
    static void Bind(GameObject go, GameObject root)
    {
        foreach (var c in go.comps.ToArray())
            foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.GetValue(c) != null) continue;
                var ft = f.FieldType;
                if (ft.IsArray && Bindable(ft.GetElementType()))
                {
                    // An array takes, from each child of the nearest object named like the field,
                    // that child or its component of the element type, skipping children without
                    // one.
                    var holder = (GameObject)Search(go, root, f.Name, null);
                    if (holder == null) continue;
                    var items = holder.transform.children.Select(ch => Pick(ch.gameObject, ft.GetElementType())).Where(x => x != null).ToList();
                    var arr = Array.CreateInstance(ft.GetElementType(), items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    f.SetValue(c, arr);
                }
                else if (Bindable(ft))
                {
                    var found = Search(go, root, f.Name, ft);
                    if (found != null) f.SetValue(c, found);
                }
            }
    }

    static bool Bindable(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
    static object Pick(GameObject g, Type t) => t == typeof(GameObject) ? g : g.GetComponent(t);

    static object Search(GameObject from, GameObject root, string name, Type type)
    {
        foreach (var (start, self) in new[] { (from, false), (root, true) })
        {
            var queue = new Queue<Transform>();
            if (self) queue.Enqueue(start.transform); else foreach (var ch in start.transform.children) queue.Enqueue(ch);
            while (queue.Count > 0)
            {
                var t = queue.Dequeue();
                if (t.name == name) { var x = type == null ? t.gameObject : Pick(t.gameObject, type); if (x != null) return x; }
                foreach (var ch in t.children) queue.Enqueue(ch);
            }
        }
        return null;
    }

    // Component types by simple or full name across the loaded assemblies (then also the ones they reference).
    internal static Type FindComponentType(string name)
    {
        lock (cache)
        {
            if (types.TryGetValue(name, out var known)) return known;
            for (int pass = 0; pass < 2; pass++)
            {
                if (pass == 1)
                    foreach (var r in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetReferencedAssemblies()).ToList())
                        try { Assembly.Load(r); } catch { }
                var found = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types).Distinct()
                    .Where(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract).ToList();
                var exact = found.FirstOrDefault(t => t.FullName == name);
                if (exact == null && found.Count > 1) throw new InvalidOperationException("component name '" + name + "' is ambiguous: " + string.Join(", ", found));
                if (found.Count > 0) return types[name] = exact ?? found[0];
            }
            return null;
        }
    }

    static IEnumerable<Type> Types(Assembly a)
    {
        try { return a.GetTypes(); }
        catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        catch { return new Type[0]; }
    }

    internal static Object Instantiate(Object original, Transform parent)
    {
        if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
        var src = original as GameObject ?? (original as Component)?.gameObject;
        // Unity clones any GameObject or Component; this copies only objects loaded as prefabs and
        // rebuilds from the parsed definition, so changes made to the original after loading are
        // not carried into the copy.
        if (src?.prefab == null) throw new NotSupportedException("Instantiate: only prefabs from Resources.Load can be copied here, not '" + original.name + "'");
        var copy = Build(src.prefab);
        copy.name = src.name + "(Clone)";
        if (parent != null) { copy.transform._parent = parent; parent.children.Add(copy.transform); }
        else Engine.AddRoot(copy);
        Engine.Refresh(copy);
        return original is Component c ? copy.GetComponent(c.GetType()) : copy;
    }
}
