// Stand-in for the game's account server and game server (TCP, frames of src/Socket.cs), started with the web backend.
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using Google.Protobuf;
using Pblogic;

namespace Stubs;

public sealed record AppEntry(string Name, string Desc, int Rmb, string Icon, string Image);

/// <summary>
/// The account server, game server and web backend on 127.0.0.1, sharing one account store. TCP frames
/// are those of src/Socket.cs; replies carry the request's cmd and seq, notices seq 0.
/// </summary>
public sealed class StubServer : IDisposable
{
    public int AccountPort { get; private set; }
    public int GamePort { get; private set; }
    public int WebPort => web.Port;
    public AccountStore Accounts { get; } = new();
    public IReadOnlyList<AppEntry> Apps { get; }
    public Action<string> Log { get; set; }   // a line per request and per error; null for silence

    TcpListener accountListener, gameListener;
    WebBackend web;
    readonly ConcurrentDictionary<TcpClient, bool> connections = new();
    volatile bool stopped;

    StubServer(string appsFile)
    {
        var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
        Apps = JsonSerializer.Deserialize<List<AppEntry>>(File.ReadAllText(appsFile), options);
    }

    /// <summary>A port of 0 picks a free one. appsFile defaults to apps.json beside the program.</summary>
    public static StubServer Start(int accountPort = 2000, int gamePort = 2001, int webPort = 8080, string appsFile = null)
    {
        var server = new StubServer(appsFile ?? Path.Combine(AppContext.BaseDirectory, "apps.json"));
        try
        {
            server.accountListener = new TcpListener(IPAddress.Loopback, accountPort);
            server.accountListener.Start();
            server.AccountPort = ((IPEndPoint)server.accountListener.LocalEndpoint).Port;
            server.gameListener = new TcpListener(IPAddress.Loopback, gamePort);
            server.gameListener.Start();
            server.GamePort = ((IPEndPoint)server.gameListener.LocalEndpoint).Port;
            server.web = new WebBackend(server, webPort);
            // Clients are taken only now that every port is known.
            server.Accept(server.accountListener, "account", server.HandleAccount);
            server.Accept(server.gameListener, "game", server.HandleGame);
        }
        catch
        {
            server.Dispose();
            throw;
        }
        return server;
    }

    public void Dispose()
    {
        stopped = true;
        accountListener?.Stop();
        gameListener?.Stop();
        web?.Dispose();
        foreach (TcpClient client in connections.Keys)
            client.Close();
    }

    internal void Write(string line) => Log?.Invoke(line);

    void Accept(TcpListener listener, string name, Action<c2s, Stream> handle)
    {
        new Thread(() =>
        {
            while (!stopped)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }   // listener stopped
                connections[client] = true;
                new Thread(() => Serve(client, name, handle)) { IsBackground = true }.Start();
            }
        }) { IsBackground = true }.Start();
    }

    /// <summary>Handles one client's frames until it closes, sends a bad frame, or the server stops.</summary>
    void Serve(TcpClient client, string name, Action<c2s, Stream> handle)
    {
        try
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                var header = new byte[8];
                while (stream.ReadAtLeast(header, 8, throwOnEndOfStream: false) == 8)
                {
                    int size = BinaryPrimitives.ReadUInt16LittleEndian(header.AsSpan(6));
                    var frame = new byte[8 + size];
                    header.CopyTo(frame, 0);
                    if (stream.ReadAtLeast(frame.AsSpan(8), size, throwOnEndOfStream: false) != size)
                        break;
                    c2s request = proto.DeserializeC2S(frame);
                    if (request.magic != 13449)
                    {
                        Write($"{name}: bad magic {request.magic}, closing");
                        break;
                    }
                    Write($"{name}: cmd {request.cmd} seq {request.seq}");
                    handle(request, stream);
                }
            }
        }
        catch (InvalidProtocolBufferException e) { Write($"{name}: bad body ({e.Message}), closing"); }
        catch (Exception e) when (e is IOException or ObjectDisposedException) { }   // client gone, or Dispose closed it
        catch (Exception e) { Write($"{name}: {e.Message}, closing"); }
        finally { connections.TryRemove(client, out _); }
    }

    static void Send(Stream stream, ushort cmd, ushort seq, byte[] body)
    {
        if (body.Length > ushort.MaxValue)
            throw new InvalidOperationException($"cmd {cmd}: {body.Length} bytes do not fit in a frame");
        stream.Write(proto.SerializeS2C(cmd, seq, body));
    }

    static void Reply(Stream stream, c2s request, IMessage body) => Send(stream, request.cmd, request.seq, body.ToByteArray());

    // An unknown command gets an error notice (cmd 999, seq 0) instead of a reply.
    static void Unknown(Stream stream, c2s request) => Send(stream, CMD.CMD_NOTICE_ERROR, 0,
        new S2C_NoticeError { Cmd = request.cmd, Seq = request.seq, Errcode = 1, Errstr = "unknown command" }.ToByteArray());

    void HandleAccount(c2s request, Stream stream)
    {
        switch (request.cmd)
        {
            case LoginCMD.CMD_HEARTBEAT:
                Send(stream, request.cmd, request.seq, request.data);
                break;
            case LoginCMD.CMD_SIGNIN_WITH_DEVICE:
                var byDevice = SignInWithDeviceC2S.Parser.ParseFrom(request.data);
                Reply(stream, request, SignIn("device:", byDevice.DeviceId, "device id is empty"));
                break;
            case LoginCMD.CMD_SIGNIN:
                var r = SignIn("wx:", SignInC2S.Parser.ParseFrom(request.data).WxCode, "wx code is empty");
                Reply(stream, request, new SignInS2C
                {
                    Errcode = r.Errcode, Errmsg = r.Errmsg, Token = r.Token, Userid = r.Userid, Username = r.Username, Servers = { r.Servers },
                });
                break;
            default:
                Unknown(stream, request);
                break;
        }
    }

    SignInWithDeviceS2C SignIn(string kind, string key, string emptyMessage)
    {
        if (string.IsNullOrEmpty(key))
            return new SignInWithDeviceS2C { Errcode = 1, Errmsg = emptyMessage };
        Account account = Accounts.SignIn(kind + key, out string token);
        return new SignInWithDeviceS2C
        {
            Token = token,
            Userid = account.UserId,
            Username = account.Username,
            Servers = { new ServerInfo { Ip = "127.0.0.1", Port = (uint)GamePort } },
        };
    }

    void HandleGame(c2s request, Stream stream)
    {
        switch (request.cmd)
        {
            case CMD.CMD_HEARTBEAT:
                Send(stream, request.cmd, request.seq, request.data);
                break;
            case CMD.CMD_AUTH:
                Auth(GMAuthC2S.Parser.ParseFrom(request.data).Token, request, stream);
                break;
            case CMD.CMD_APP_LIST:
                var list = new AppListS2C();
                foreach (AppEntry app in Apps)
                {
                    list.List.Add(new AppInfo
                    {
                        Name = app.Name, Desc = app.Desc, Rmb = app.Rmb, Icon = app.Icon, Image = app.Image,
                        Url = $"http://127.0.0.1:{WebPort}/apps/{Uri.EscapeDataString(app.Name)}.apk",
                    });
                }
                Reply(stream, request, list);
                break;
            default:
                Unknown(stream, request);
                break;
        }
    }

    // A known token gets the player info and timestamp notices before the reply.
    void Auth(string token, c2s request, Stream stream)
    {
        Account account = Accounts.FindByToken(token);
        if (account == null)
        {
            Reply(stream, request, new SignInWithDeviceS2C { Errcode = 1, Errmsg = "invalid token" });
            return;
        }
        PlayerInfoS2C info;
        lock (Accounts.Gate)
        {
            info = new PlayerInfoS2C
            {
                Userid = account.UserId, Username = account.Username, Level = account.Level,
                Coin = account.Coin, TimesAd = 0, Rmb = account.Rmb, P1 = "",
            };
        }
        Send(stream, CMD.CMD_NOTICE_PLAYER_INFO, 0, info.ToByteArray());
        var now = new TimestampS2C { TimestampMs = (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
        Send(stream, CMD.CMD_NOTICE_TIMESTAMP, 0, now.ToByteArray());
        Reply(stream, request, new SignInWithDeviceS2C { Token = token, Userid = account.UserId, Username = account.Username });
    }
}
