/*
 * Checks sign-in against the test server, against a forged account server and with no server, on
 * desktop and on Android. ForgedAccountServer accepts a single connection and answers its first
 * request with a token the game server never issued. The tests can then see that login fail and
 * the next one fall back to the built-in profile.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Google.Protobuf;
using Pblogic;
using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
    [Fact]
    public void TheLoginSignsInByDeviceAuthenticatesAndShowsTheAccount()
    {
        StartServer();
        StartGame();
        EnterMainView();
        Xunit.Assert.False(string.IsNullOrEmpty(MyConstData.Token));
        // The shown name must be the server account's, and Notice takes the same value as UserId.
        Xunit.Assert.Equal(Server.Accounts.Find(MyConstData.UserId).Username, TextOf("Canvas/MainView/Top/Name"));
        Xunit.Assert.Equal(MyConstData.UserId, MyConstData.Notice);
        Xunit.Assert.Equal(MyConstData.UserCoin.ToString(), TextOf("Canvas/MainView/Top/Coin"));
    }

    /// <summary>
    /// An account server that signs in with a token the game server never issued, listing the game
    /// server, or with no game server at all.
    /// </summary>
    TcpListener ForgedAccountServer(bool listed)
    {
        // Port 0 lets the system choose a free port, which the tests read back from LocalEndpoint.
        TcpListener forger = new TcpListener(IPAddress.Loopback, 0);
        forger.Start();
        Task.Run(() =>
        {
            using (Socket socket = forger.AcceptSocket())
            {
                c2s request = ReadFrame(socket);
                SignInWithDeviceS2C reply = new SignInWithDeviceS2C { Token = "forged", Userid = 7, Username = "x" };
                if (listed)
                {
                    reply.Servers.Add(new ServerInfo { Ip = "127.0.0.1", Port = (uint)Server.GamePort });
                }
                // The reply reuses the request's cmd and seq so the client takes it as the answer
                // to its sign-in.
                socket.Send(proto.SerializeS2C(request.cmd, request.seq, reply.ToByteArray()));
                // Blocks on one byte so the socket stays open until the client sends or closes.
                socket.Receive(new byte[1]);
            }
        });
        return forger;
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ARejectedAuthOrAnEmptyServerListShowsTheLoginButtonAgainAndTheNextLoginFallsBack(bool listed)
    {
        StartServer();
        TcpListener forger = ForgedAccountServer(listed);
        StartGame(accountPort: ((IPEndPoint)forger.LocalEndpoint).Port);
        Assert(EngineHost.Click("Canvas/LoadingView/LoginBtn"), "login");
        Assert(EngineHost.RunUntil(() => Active("Canvas/LoadingView/LoginBtn")), "the login button again");
        // Only the listed case goes on to the game server, and only that case logs the error text.
        Xunit.Assert.Equal(listed, Logged("错误信息"));
        Xunit.Assert.False(Active("Canvas/LoadingView/LoginText"));
        // Four seconds is longer than the three-second fallback seen without a server, and still
        // no main view appears.
        EngineHost.RunSeconds(4);
        Xunit.Assert.Null(EngineHost.Find("Canvas/MainView"));

        // The forger has already used its single connection, and this second login ends on the
        // fallback profile.
        Assert(EngineHost.Click("Canvas/LoadingView/LoginBtn"), "login again");
        Assert(EngineHost.RunUntil(() => Active("Canvas/MainView")), "the fallback main view");
        EngineHost.RunFrames(2);
        Xunit.Assert.Equal("大漠孤烟", TextOf("Canvas/MainView/Top/Name"));
        forger.Stop();
    }

    [Fact]
    public void WithoutServerTheLoginFallsBackToTheMainViewAfterThreeSeconds()
    {
        SaveProgress();
        StartGame();
        Assert(EngineHost.Click("Canvas/LoadingView/LoginBtn"), "login");
        // At 2.5 seconds the main view is not open yet; by 3.5 it is.
        EngineHost.RunSeconds(2.5f);
        Xunit.Assert.False(Active("Canvas/MainView"));
        EngineHost.RunSeconds(1f);
        Assert(Active("Canvas/MainView"), "main view");
        EngineHost.RunFrames(2);
        Xunit.Assert.Equal("大漠孤烟", TextOf("Canvas/MainView/Top/Name"));
        // The fallback profile carries a fixed Notice of 1002368.
        Xunit.Assert.Equal(1002368, MyConstData.Notice);
    }

    [Fact]
    public void OnAndroidTheButtonAsksWeChatAndItsCodeSignsInThroughTheServer()
    {
        StartServer();
        StartGame(android: true);
        Assert(EngineHost.Click("Canvas/LoadingView/LoginBtn"), "login");
        Xunit.Assert.True(Logged("[android] currentActivity.wxLogin()"));

        // An empty code sends nothing: a second later Seq is still 0.
        EngineHost.Send("Main Camera", "codeCallback", "");
        EngineHost.RunSeconds(1);
        Xunit.Assert.Equal(0, MyConstData.Seq);

        EngineHost.Send("Main Camera", "codeCallback", "wx-code-1");
        Assert(EngineHost.RunUntil(() => Active("Canvas/MainView")), "main view");
        Xunit.Assert.Equal(Server.Accounts.Find(MyConstData.UserId).Username, MyConstData.UserName);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void OnAndroidARejectedAuthOrAnEmptyServerListShowsTheLoginViewAgain(bool listed)
    {
        StartServer();
        TcpListener forger = ForgedAccountServer(listed);
        StartGame(android: true, accountPort: ((IPEndPoint)forger.LocalEndpoint).Port);
        Assert(EngineHost.Click("Canvas/LoadingView/LoginBtn"), "login");
        EngineHost.Send("Main Camera", "codeCallback", "wx-code-1");
        // On Android both the rejected token and the empty server list end in the failed-login
        // toast, with no exception logged and no main view.
        Assert(EngineHost.RunUntil(() => Logged("登录失败 请重新登录")), "the failed login toast");
        Xunit.Assert.False(Active("Canvas/LoadingView/LoginText"));
        Xunit.Assert.False(Logged("[exception]"));
        Xunit.Assert.Null(EngineHost.Find("Canvas/MainView"));
        forger.Stop();
    }
}
