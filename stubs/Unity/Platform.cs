// Stand-in for UnityEngine's platform services (Time, Screen, Input, Debug, Application, SystemInfo, PlayerPrefs) and the Android bridge.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine;

public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float time => (float)Engine.time;
}

public static class Screen
{
    /// <summary>
    /// Settable here, with a 750 by 1334 default that Defaults restores; in Unity these sizes are
    /// read-only.
    /// </summary>
    public static int width { get; set; } = 750;
    public static int height { get; set; } = 1334;
    public static bool fullScreen { get; set; }
    internal static void Defaults() { width = 750; height = 1334; fullScreen = false; }
}

public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

public static class Input
{
    static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
    public static Vector3 mousePosition { get; internal set; }
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    public static bool GetKeyUp(KeyCode key) => up.Contains(key);
    public static bool GetKey(KeyCode key) => held.Contains(key);
    /// <summary>
    /// Key state changes only through Press, Release and EndFrame from the host, where Unity reads
    /// it from the device.
    /// </summary>
    internal static void Press(KeyCode k) { down.Add(k); held.Add(k); }
    internal static void Release(KeyCode k) { up.Add(k); held.Remove(k); }
    internal static void EndFrame() { down.Clear(); up.Clear(); }
    internal static void Clear() { EndFrame(); held.Clear(); mousePosition = Vector3.zero; }
}

public static class Debug
{
    public static void Log(object message) => Write(Text(message));
    public static void LogWarning(object message) => Write("[warning] " + Text(message));
    public static void LogError(object message) => Write("[error] " + Text(message));
    public static void LogException(Exception exception) => Engine.LogException(exception);

    static string Text(object o) => o == null ? "Null" : o is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : o.ToString();
    /// <summary>
    /// Lines go to EngineHost.Log, and to the console only when EngineHost.Echo is set, not to a
    /// Unity console or player log.
    /// </summary>
    internal static void Write(string line)
    {
        lock (EngineHost.Log) EngineHost.Log.Add(line);
        if (EngineHost.Echo) Console.WriteLine(line);
    }
}

public enum RuntimePlatform
{
    OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
    Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17,
}

public static class Application
{
    static string dataPath;
    /// <summary>
    /// Settable here and defaulting to the host OS's player value, while Unity's platform is
    /// read-only.
    /// </summary>
    public static RuntimePlatform platform { get; set; }
    public static string persistentDataPath
    {
        get => dataPath;
        set { if (dataPath != value) { dataPath = value; PlayerPrefs.Drop(); Directory.CreateDirectory(value); } } // Unity's folder always exists
    }
    static Application() => Defaults();
    internal static void Defaults()
    {
        platform = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
                 : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        persistentDataPath = Path.GetFullPath("PersistentData");
    }
}

public static class SystemInfo
{
    public static string operatingSystem { get; set; }
    /// <summary>
    /// Settable here and read-only in Unity; Defaults fills it with the lowercase hex SHA-1 of the
    /// machine name.
    /// </summary>
    public static string deviceUniqueIdentifier { get; set; }
    static SystemInfo() => Defaults();
    internal static void Defaults()
    {
        operatingSystem = RuntimeInformation.OSDescription;
        deviceUniqueIdentifier = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
    }
}

// One JSON file (PlayerPrefs.json) under Application.persistentDataPath, read lazily, written on every Set.
// Each value is kept with its kind ("i:3", "f:35.35", "s:text"), so GetInt of a float key gives the default, as in Unity.
public static class PlayerPrefs
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static Dictionary<string, string> store;
    static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
    internal static void Drop() => store = null;

    static Dictionary<string, string> S
    {
        get
        {
            try { store ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : null; }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: unreadable " + FilePath + ": " + e.Message); }
            return store ??= new Dictionary<string, string>();
        }
    }
    static void Set(string key, char kind, IFormattable v) { S[key] = kind + ":" + v.ToString(null, CultureInfo.InvariantCulture); Save(); }
    static string Get(string key, char kind) => S.TryGetValue(key, out var v) && v[0] == kind ? v.Substring(2) : null;

    public static void SetInt(string key, int value) => Set(key, 'i', value);
    public static void SetFloat(string key, float value) => Set(key, 'f', value);
    public static void SetString(string key, string value) { S[key] = "s:" + value; Save(); }
    public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0f) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
    public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
    public static bool HasKey(string key) => S.ContainsKey(key);
    public static void Save()
    {
        File.WriteAllText(FilePath, JsonSerializer.Serialize(S, options));
    }
}

// There is no Android here: every construction and call is logged as "[android] ..." and answers defaults.
public class AndroidJavaObject : IDisposable
{
    readonly string label;
    public AndroidJavaObject(string className, params object[] args)
    {
        label = className;
        Debug.Log("[android] new " + className + "(" + Args(args) + ")");
    }
    internal AndroidJavaObject(string label, bool quiet) { this.label = label; }

    static string Args(object[] args) => args == null ? "" : string.Join(", ", args.Select(a =>
        a is AndroidJavaObject j ? j.label : a == null ? "null" : Convert.ToString(a, CultureInfo.InvariantCulture)));
    static T Answer<T>(string name) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name, true) : default;

    public void Call(string methodName, params object[] args) => Debug.Log("[android] " + label + "." + methodName + "(" + Args(args) + ")");
    public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return Answer<T>(methodName); }
    public void CallStatic(string methodName, params object[] args) => Call(methodName, args);
    public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);
    public T GetStatic<T>(string fieldName) { Debug.Log("[android] " + label + "." + fieldName); return Answer<T>(fieldName); }
    public void Dispose() { }
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className) : base(className) { }
}
