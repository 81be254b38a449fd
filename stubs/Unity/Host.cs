// Stand-in for what the Unity player does around the scripts: the host API (frames, clicks, typing, drags, messages, pause, screen dump).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine;

public static class EngineHost
{
    public static List<string> Log { get; } = new List<string>();
    public static bool Echo { get; set; } = true;
    public static float FrameTime { get; set; } = 1f / 30f;

    // Drops the whole scene (no lifecycle calls) and every piece of engine state.
    public static void Reset()
    {
        Engine.Reset();
        DG.Tweening.DOTween.Clear();
        Input.Clear();
        EventSystem.current = null;
        lock (Log) Log.Clear();
        PlayerPrefs.Drop();
        Application.Defaults();
        SystemInfo.Defaults();
        Screen.Defaults();
        GUIUtility.systemCopyBuffer = "";
        Random.Reseed();
    }

    public static void Frame(float dt) => Engine.Frame(dt);
    public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(FrameTime); }
    public static void RunSeconds(float seconds)
    {
        double end = Engine.time + seconds;
        while (Engine.time < end - 1e-6) Frame(FrameTime);
    }

    // Frames of FrameTime game time, ~2 ms of real time apart, until done() or timeoutSeconds of real time.
    public static bool RunUntil(Func<bool> done, float timeoutSeconds = 10)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            if (clock.Elapsed.TotalSeconds > timeoutSeconds) return false;
            Frame(FrameTime);
            Thread.Sleep(2);
        }
        return true;
    }

    // "Root/child/grandchild": the root may be inactive.
    public static GameObject Find(string path)
    {
        var parts = path.Trim('/').Split('/', 2);
        foreach (var r in Engine.roots.ToArray())
        {
            if (r.name != parts[0]) continue;
            var t = parts.Length > 1 ? r.transform.Find(parts[1]) : r.transform;
            if (t != null) return t.gameObject;
        }
        return null;
    }

    public static bool Click(string path) => Click(Find(path), path);
    public static bool Click(GameObject obj) => Click(obj, obj == null ? "null" : obj.name);

    static bool Click(GameObject obj, string what)
    {
        var button = obj == null ? null : obj.GetComponent<Button>();
        string why = obj == null ? "not found" : !obj.activeInHierarchy ? "not active" : button == null ? "no Button"
                   : !button.enabled ? "Button disabled" : !button.interactable ? "Button not interactable" : null;
        if (why != null) { Debug.Log("[click] " + what + ": " + why); return false; }
        EventSystem.current?.SetSelectedGameObject(obj);
        // onClick is invoked directly. No pointer enter, down, up or exit events go through the
        // EventSystem, unlike a real click in Unity.
        Engine.Guard(button.onClick.Invoke);
        return true;
    }

    public static bool Type(string path, string text)
    {
        var obj = Find(path);
        var field = obj == null ? null : obj.GetComponent<InputField>();
        if (field == null) { Debug.Log("[type] " + path + ": " + (obj == null ? "not found" : "no InputField")); return false; }
        field.text = text;
        return true;
    }

    // Press at (x1,y1), move over a few frames, release at (x2,y2).
    public static void Drag(float x1, float y1, float x2, float y2)
    {
        Input.mousePosition = new Vector3(x1, y1);
        Input.Press(KeyCode.Mouse0);
        Frame(FrameTime);
        for (int i = 1; i <= 4; i++)
        {
            Input.mousePosition = new Vector3(x1 + (x2 - x1) * i / 4f, y1 + (y2 - y1) * i / 4f);
            Frame(FrameTime);
        }
        Input.Release(KeyCode.Mouse0);
        Frame(FrameTime);
    }

    // As UnitySendMessage: the active object of that name, the method on each of its components.
    public static bool Send(string objectName, string method, string arg = null)
    {
        var obj = GameObject.Find(objectName);
        if (obj != null && Engine.Message(obj, method, arg)) return true;
        Debug.Log("[send] " + objectName + "." + method + ": " + (obj == null ? "no active object" : "no such method"));
        return false;
    }

    public static void Pause(bool paused = true) => Broadcast("OnApplicationPause", paused);
    /// <summary>
    /// Only OnApplicationQuit is sent, and the scene is left as it is. Unity also disables and
    /// destroys every object on quit, so OnDisable and OnDestroy run there but not here.
    /// </summary>
    public static void Quit() => Broadcast("OnApplicationQuit");

    static void Broadcast(string message, params object[] args)
    {
        foreach (var g in Engine.All())
            foreach (var mb in g.comps.OfType<MonoBehaviour>().ToArray())
                Engine.Call(mb, message, args);
    }

    // The active objects as an indented tree with what a player would see on each.
    public static string DumpScreen()
    {
        var sb = new StringBuilder();
        string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);
        void Dump(GameObject g, int depth)
        {
            if (!g.activeSelf) return;
            sb.Append(' ', depth * 2).Append(g.name);
            foreach (var c in g.comps)
            {
                if (c is Text t && t.enabled) sb.Append(" \"").Append(t.text.Replace("\n", "\\n")).Append('"');
                else if (c is Image i && i.enabled)
                {
                    if (i.sprite != null) sb.Append(" [").Append(i.sprite.name).Append(']');
                    if (i.fillAmount < 1f) sb.Append(" fill=").Append(F(i.fillAmount));
                }
                else if (c is InputField f) sb.Append(" input=\"").Append(f.text).Append('"');
                else if (c is Slider s) sb.Append(" slider=").Append(F(s.value)).Append('/').Append(F(s.maxValue));
                else if (c is Button b && (!b.enabled || !b.interactable)) sb.Append(!b.enabled ? " (disabled)" : " (not interactable)");
            }
            sb.Append('\n');
            foreach (var ch in g.transform.children) Dump(ch.gameObject, depth + 1);
        }
        foreach (var r in Engine.roots.ToArray()) Dump(r, 0);
        return sb.ToString();
    }
}
