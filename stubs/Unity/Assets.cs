// Stand-in for UnityEngine's assets and built-in components (Resources, TextAsset, Sprite, Texture2D, Camera, AudioSource, Collider, clipboard).
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine;

public static class Resources
{
    // Where <path>.json and <path>.prefab are read from.
    public static string RootPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

    public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
    public static Object Load(string path) => Load(path, typeof(Object));
    public static Object Load(string path, Type type)
    {
        string file = Path.Combine(RootPath, path);
        string last = path.Split('/').Last();
        // Unlike Unity, which gives null for a path with no asset, this stub gives a 100 by 100
        // placeholder for every Sprite path.
        if (type == typeof(Sprite)) return Sprite.Placeholder(last); // the art is not here
        if (type == typeof(GameObject) || type == typeof(Object))
        {
            var def = Prefabs.Get(file + ".prefab");
            if (def != null) { var g = Prefabs.Build(def); g.prefab = def; return g; }
        }
        if ((type == typeof(TextAsset) || type == typeof(Object)) && File.Exists(file + ".json"))
            return new TextAsset(File.ReadAllText(file + ".json")) { name = last };
        return null;
    }
}

public class TextAsset : Object
{
    public TextAsset(string text) { this.text = text ?? ""; }
    public string text { get; }
    public override string ToString() => text;
}

public class Texture2D : Object
{
    public int width { get; private set; }
    public int height { get; private set; }
    public Texture2D(int width, int height) { this.width = width; this.height = height; }

    // Accepts PNG only, reading the size from the IHDR chunk.
    public bool LoadImage(byte[] data)
    {
        // Unlike Unity, which also takes JPG and loads the pixels, this stub stores no pixel data;
        // only width and height change.
        byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
        if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(sig) || Encoding.ASCII.GetString(data, 12, 4) != "IHDR") return false;
        int Be(int i) => data[i] << 24 | data[i + 1] << 16 | data[i + 2] << 8 | data[i + 3];
        width = Be(16);
        height = Be(20);
        return true;
    }
}

public class Sprite : Object
{
    public Texture2D texture { get; private set; }
    public Rect rect { get; private set; }
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    internal static Sprite Placeholder(string name) =>
        new Sprite { name = name, texture = new Texture2D(100, 100) { name = name }, rect = new Rect(0, 0, 100, 100) };
}

public sealed class Camera : Behaviour
{
    // The Camera on the first active object tagged "MainCamera".
    public static Camera main => Engine.All().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
                                             .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
}

public sealed class AudioSource : Behaviour { }

public class Collider : Component { }

[AttributeUsage(AttributeTargets.Field)]
public sealed class RangeAttribute : Attribute
{
    public readonly float min, max;
    public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
}

public static class GUIUtility
{
    /// <summary>
    /// A string held in this process, unlike Unity, where it is the system clipboard.
    /// </summary>
    public static string systemCopyBuffer { get; set; } = "";
}

public class TextEditor
{
    bool all;
    public string text { get; set; } = "";
    public void SelectAll() => all = true;
    public void Copy() { if (all) GUIUtility.systemCopyBuffer = text; }
}
