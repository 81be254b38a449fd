/*
 * Drives NetClient against a loopback TcpListener. The test reads the client's outgoing frame off
 * the accepted socket and checks its header and protobuf body. It then sends a serialized reply in
 * two writes, to show that the callback waits for the whole frame. A second test checks how the
 * sequence counter wraps.
 */
using System.Net;
using System.Net.Sockets;
using Google.Protobuf;
using Pblogic;
using UnityEngine;
using Xunit;

public class NetClientTests : GameTest
{
    [Fact]
    public void SendWritesAFrameAndAReplyArrivingInTwoReadsReachesItsCallbackOnlyWhenWhole()
    {
        // Port 0 lets the OS pick a free port. One frame then lets the new client connect to it,
        // so AcceptSocket finds the connection waiting.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        NetClient client = new GameObject("Net").AddComponent<NetClient>();
        client.service_port = ((IPEndPoint)listener.LocalEndpoint).Port;
        EngineHost.RunFrames(1);
        using (Socket server = listener.AcceptSocket())
        {
            SignInWithDeviceS2C reply = null;
            client.Send(LoginCMD.CMD_SIGNIN_WITH_DEVICE, new SignInWithDeviceC2S { DeviceId = "dev-1", Referer = "2" }, s2c => reply = SignInWithDeviceS2C.Parser.ParseFrom(s2c.data));

            c2s frame = ReadFrame(server);
            Xunit.Assert.Equal(13449, frame.magic);
            Xunit.Assert.Equal(LoginCMD.CMD_SIGNIN_WITH_DEVICE, frame.cmd);
            Xunit.Assert.Equal("dev-1", SignInWithDeviceC2S.Parser.ParseFrom(frame.data).DeviceId);

            byte[] bytes = proto.SerializeS2C(frame.cmd, frame.seq, new SignInWithDeviceS2C { Username = "玩家", Token = "t" }.ToByteArray());
            // The first 8 bytes alone must not fire the callback within 0.3 s. The remaining bytes
            // complete the frame, and only then is the reply parsed.
            server.Send(bytes, 0, 8, SocketFlags.None);
            Xunit.Assert.False(EngineHost.RunUntil(() => reply != null, 0.3f));
            server.Send(bytes, 8, bytes.Length - 8, SocketFlags.None);
            Assert(EngineHost.RunUntil(() => reply != null), "the reply");
            Xunit.Assert.Equal("玩家", reply.Username);
        }
        listener.Stop();
    }

    [Fact]
    public void SeqSkipsZeroWhichTheNoticesHold()
    {
        NetClient client = new GameObject("Net").AddComponent<NetClient>();
        // With Seq at 65535, the next id wraps to 1 rather than 0.
        MyConstData.Seq = 65535;
        Xunit.Assert.Equal(1, client.GenSeqId());
    }
}
