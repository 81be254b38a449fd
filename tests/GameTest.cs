using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using MoleMole;
using Stubs;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the Player does, each test on a fresh engine, fresh game state and its own
/// PersistentData folder; a test may start the server stand-in on free ports first.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly Dictionary<FieldInfo, object> Initial = typeof(MyConstData).GetFields(BindingFlags.Public | BindingFlags.Static).ToDictionary(f => f, f => f.GetValue(null));
    protected StubServer Server;

    protected GameTest()
    {
        EngineHost.Reset();
        EngineHost.Echo = false;
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        ResetGameState();
    }

    static void ResetGameState()
    {
        foreach (KeyValuePair<FieldInfo, object> field in Initial)
        {
            field.Key.SetValue(null, field.Value);
        }
        foreach (Type type in new[] { typeof(Singleton<ContextManager>), typeof(Singleton<UIManager>) })
        {
            type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        Global.WebPort = 8080;
    }

    protected void StartServer()
    {
        Server = StubServer.Start(0, 0, 0);
        Global.WebPort = Server.WebPort;
    }

    /// <summary>
    /// Builds the scene and runs its first frame; the client talks to the server stand-in when one
    /// was started, else to a closed port.
    /// </summary>
    protected void StartGame(bool android = false, int accountPort = 0)
    {
        if (android)
        {
            Application.platform = RuntimePlatform.Android;
        }
        Scene.Build();
        GameObject.Find("Main Camera").GetComponent<NetClient>().service_port = accountPort != 0 ? accountPort : Server != null ? Server.AccountPort : ClosedPort();
        EngineHost.RunFrames(2);
    }

    /// <summary>
    /// Quits and starts again with the same saved data, as a player reopening the app.
    /// </summary>
    protected void Restart()
    {
        string data = Application.persistentDataPath;
        EngineHost.Quit();
        EngineHost.Reset();
        EngineHost.Echo = false;
        Application.persistentDataPath = data;
        ResetGameState();
        if (Server != null)
        {
            Global.WebPort = Server.WebPort;
        }
        StartGame();
    }

    /// <summary>
    /// Saved progress of a returning player who already signed in today, so Load opens no sign-in
    /// screen; extra keys are set as given.
    /// </summary>
    protected static void SaveProgress(int level = 5, params (string key, int value)[] more)
    {
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("PlayGameIndexNumber", 1);
        PlayerPrefs.SetString("TimeNumberUpperIndex", DateTime.Now.ToString("yyyy'/'MM'/'dd"));
        foreach ((string key, int value) in more)
        {
            PlayerPrefs.SetInt(key, value);
        }
    }

    /// <summary>
    /// Logs in (through the server when one runs, else by the fallback) and waits for the main view.
    /// </summary>
    protected void EnterMainView()
    {
        Assert(EngineHost.Click("Canvas/LoadingView/LoginBtn"), "login button");
        Assert(EngineHost.RunUntil(() => Active("Canvas/MainView")), "main view");
        EngineHost.RunFrames(2);
    }

    /// <summary>
    /// Clicks, then runs two frames so that what the click showed has started.
    /// </summary>
    protected static void Tap(string path)
    {
        Assert(EngineHost.Click(path), "click " + path);
        EngineHost.RunFrames(2);
    }

    /// <summary>
    /// Waits for the reward popup's common button, shown after 2 s, and pays through it.
    /// </summary>
    protected static void TakeReward()
    {
        Assert(Active("Canvas/MainView/HintGetView"), "reward popup");
        Xunit.Assert.False(Active("Canvas/MainView/HintGetView/CommonBtn"));
        EngineHost.RunSeconds(2.1f);
        Assert(EngineHost.Click("Canvas/MainView/HintGetView/CommonBtn"), "reward popup's common button");
    }

    protected static void Assert(bool condition, string what)
    {
        Xunit.Assert.True(condition, what + "\n" + string.Join("\n", EngineHost.Log.TakeLast(20)));
    }

    protected static bool Active(string path)
    {
        GameObject obj = EngineHost.Find(path);
        return obj != null && obj.activeInHierarchy;
    }

    protected static string TextOf(string path)
    {
        return EngineHost.Find(path).GetComponent<Text>().text;
    }

    protected static bool Logged(string text)
    {
        return EngineHost.Log.Any(line => line.Contains(text));
    }

    /// <summary>
    /// Reads one whole client frame from a socket, as a server does.
    /// </summary>
    protected static c2s ReadFrame(Socket socket)
    {
        byte[] header = Read(socket, 8);
        return proto.DeserializeC2S(header.Concat(Read(socket, BitConverter.ToUInt16(header, 6))).ToArray());
    }

    static byte[] Read(Socket socket, int count)
    {
        byte[] bytes = new byte[count];
        for (int read = 0; read < count;)
        {
            read += socket.Receive(bytes, read, count - read, SocketFlags.None);
        }
        return bytes;
    }

    static int ClosedPort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public void Dispose()
    {
        EngineHost.Reset();
        if (Server != null)
        {
            Server.Dispose();
        }
    }
}
