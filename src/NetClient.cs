/*
 * Keeps a non-blocking TCP connection to the game server and turns incoming bytes into s2c
 * messages for callbacks. Each frame, Update appends received bytes to a fixed 64 KB buffer and
 * calls HandleS2C, which takes at most one complete frame from the front. Send stores its callback
 * under a fresh sequence id from GenSeqId before writing the request, so each reply is matched by
 * its seq. Slot 0 is reserved for Global.onNotify, because GenSeqId never returns 0. codeCallback
 * runs the login: it sends the Android-supplied code, and on success reconnects to a random server
 * from the reply and sends an auth request. Login failures lead to ShowLoginView.
 */
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Pblogic;
using LitJson;
using Google.Protobuf;
using Common;
using MoleMole;
using System.IO;

public class NetClient : MonoBehaviour
{
    /// <summary>
    /// The socket is created as InterNetwork and this value goes through IPAddress.Parse, so it
    /// must be a literal IPv4 address, not a host name.
    /// </summary>
    private string service_host = MyConstData.Service_post;
    //服务器IP
    //1024~65535（port为2000） 范围内取值
    [Range(1024, 65535)] public int service_port = 2000;
    //缓冲区大小
    private byte[] buffer = new byte[65536];
    //已经接收到的字节大小
    private int receivedSize;
    //存储不同类型消息处理逻辑的队列
    private Dictionary<UInt16, Action<s2c>> handlers = new Dictionary<UInt16, Action<s2c>>();

    public Socket client;

    private NetClient LoadClient;


    /// <summary>
    /// The connect call blocks. Only afterwards is the socket switched to non-blocking, so Receive
    /// in Update never stalls a frame.
    /// </summary>
    void Start()
    {
        //解析服务器IP格式(解析的字符串为 二进制格式 的ip地址)
        IPAddress ipAdress = IPAddress.Parse(service_host);
        try
        {
            //创建Ipv4网络通过tcp作为传输协议的客户端
            client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            //用户端尝试与IP地址+端口为connectPort的服务器个处进行连接
            client.Connect(ipAdress, service_port);
            Debug.Log("连接成功");
            //非阻塞模式
            client.Blocking = false;
        }
        catch (Exception ex)
        {
            //连接失败 - 打印报错信息
            Debug.LogError("连接失败" + ex.Message);
            // On failure, Start returns before registering slot 0, and Update does nothing while
            // the socket is not connected.
            client.Close();
            return;
        }
        //将测试信息的接收方法给与字符为0的消息队列
        handlers[0] = Global.onNotify;
    }

    //处理服务端返回的消息
    public void HandleS2C()
    {
        // A frame is a 6-byte header plus resp.size payload bytes. For example, with size 100 the
        // total is 106. If receivedSize is 80, nothing is consumed and the frame waits. If it is
        // 150, the trailing 44 bytes move to the front and receivedSize becomes 44.
        s2c resp = null;
        //缓冲区长度足够时
        if (buffer.Length >= 6)
        {
            //反序列化缓冲队列中的数据
            resp = proto.DeserializeS2C(buffer, receivedSize);
        }

        //当反序列化 s2c 类型的数据成功时
        if (resp != null)
        {
            //整个数据大小
            int total = 6 + resp.size;
            //消息长度超出缓冲区容量时无法处理
            if (total < 6 || total > buffer.Length)
            {
                // A total below 6 can only come from a negative size, and one above the buffer
                // length can never arrive. Either way the buffer is emptied and the connection
                // dropped.
                Debug.LogError("消息长度异常");
                receivedSize = 0;
                client.Close();
                return;
            }
            //数据尚未接收完整
            if (total > receivedSize)
            {
                // The frame stays in place; later Updates append more bytes and parse it again.
                return;
            }
            //将buffer中的数据拷贝到自己 BitArray 最前端
            ByteArray.Copy(buffer, total, buffer, 0, buffer.Length - total);
            //拷贝操作进行后，已经接收到数据大小相应减少
            receivedSize -= total;

            //获取缓冲队列中资源的访问权
            Action<s2c> handler;
            // A seq with no registered callback leaves handler null and reaches the error branch.
            handlers.TryGetValue(resp.seq, out handler);
            //当缓冲队列中的存储不为 null 时
            if (handler != null)
            {
                //执行相应资源对应的任务
                handler(resp);
            }
            //没有对应的处理方法时
            else
            {
                //打印报错信息
                Debug.LogError("无法处理的消息");
            }
        }
    }

    /// <summary>
    /// Each frame reads at most 4096 bytes and handles at most one message, so a backlog of
    /// buffered frames drains one per frame.
    /// </summary>
    void Update()
    {
        //判断是否已连接
        if (client.Connected == false)
        {
            return;
        }
        try
        {
            //缓冲区剩余空间
            int free = buffer.Length - receivedSize;
            // With the buffer full, nothing is read, but HandleS2C still runs and may free space.
            if (free > 0)
            {
                byte[] bytes = new byte[4096];
                // The read is capped at the free space so the copy cannot overrun buffer. For
                // example, receivedSize 63000 leaves 2536 free, so at most 2536 bytes are read.
                int size = client.Receive(bytes, Math.Min(bytes.Length, free), SocketFlags.None);
                //服务器是否关闭
                if (size <= 0)
                {
                    //关闭客户端连接
                    client.Close();
                    // On a stream socket, a receive of 0 bytes means the server closed the
                    // connection.
                    return;
                }

                //将缓冲队列的内容移动到自己 BitArray 的末端
                ByteArray.Copy(bytes, 0, buffer, receivedSize, size);
                //更新已经接收到的数据——新拷贝时候的数据 + 先前存储到缓冲队列的数据
                receivedSize += size;
            }
        }
        catch (SocketException e)
        {
            // In non-blocking mode WouldBlock only means no data is waiting. HandleS2C still runs
            // afterwards, so buffered frames keep being handled.
            if (e.SocketErrorCode == SocketError.WouldBlock)
            {
                //表示并没有收到数据
            }
            else
            {
                //表示接收数据异常
                Debug.Log(e.Message);
            }
        }
        //解析服务端返回的数据
        HandleS2C();
    }
    //发送客户端向服务端的请求消息
    public void Send(UInt16 cmd, IMessage msg, Action<s2c> cb)
    {
        //序列化待处理消息序列 编号seq——缓冲队列默认存储消息的编码（消息队列类型）
        UInt16 seq = GenSeqId();
        // The callback is registered before the bytes go out, so it is already in handlers when
        // HandleS2C matches the reply by seq.
        handlers[seq] = cb;
        //通过用户端套接字发送请求序列化后的消息队列
        client.Send(proto.SerializeC2S(cmd, seq, msg.ToByteArray()));
    }

    /// <summary>
    /// Increments the shared counter in MyConstData.Seq and skips 0, which belongs to
    /// Global.onNotify. When the increment wraps to 0, the id becomes 1.
    /// </summary>
    public UInt16 GenSeqId()
    {
        //生成消息编号seq——当前存储编号
        MyConstData.Seq++;
        //当编号溢出时
        if (MyConstData.Seq == 0)
        {
            //将编号续接上
            MyConstData.Seq = 1;
        }
        return MyConstData.Seq;
    }


    /// <summary>
    /// Takes the login code string; null or empty input sends nothing.
    /// </summary>
    public void codeCallback(string code)
    {
        //获得安卓端代码
        Debug.Log("Android callback");
        try
        {
            //判断安卓端传来的字符串是否为空
            if (!string.IsNullOrEmpty(code))
            {
                //admin登录验证
                SignInC2S signInC2S = new SignInC2S();
                //微信登录(安卓端返回的token信息)
                signInC2S.WxCode = code;
                // This callback runs later, inside HandleS2C during Update, not within
                // codeCallback's try block.
                Send(LoginCMD.CMD_SIGNIN, signInC2S, s2c =>
                {
                    //将安卓端返回的code经过后台服务器确认——正确时返回一个包含验证信息的定制字节流
                    SignInS2C response = SignInS2C.Parser.ParseFrom(s2c.data);
                    Debug.Log("错误码" + response.Errcode);
                    // An Errcode of 0 is the only success case; any other value goes to
                    // ShowLoginView.
                    if (response.Errcode == 0)
                    {
                        //处理验证成功后的逻辑
                        Debug.Log("登录成功");
                        Debug.Log("userid : " + response.Userid);
                        Debug.Log("username : " + response.Username);
                        MyConstData.UserId = (int)response.Userid;
                        MyConstData.UserName = response.Username;
                        MyConstData.Token = response.Token;

                        #region 二次连接获得验证服务器

                        //验证成功返回的数据
                        //验证服务器格式数据
                        client.Close();
                        // The old socket is closed first. Send writes through the client field, so
                        // the auth request uses the new socket. Random.Range with ints excludes
                        // its max, giving an index from 0 to Count-1. With an empty server list it
                        // returns 0, the indexer throws, and the catch below shows the login view.
                        try
                        {
                        //List<ServerInfo> 获得随机服务器
                        int RandomServer = UnityEngine.Random.Range(0, response.Servers.Count);
                        //创建Ipv4网络通过tcp作为传输协议的客户端
                        client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        //用户端尝试与IP地址+端口为connectPort的服务器个处进行连接
                        client.Connect(response.Servers[RandomServer].Ip, (int)response.Servers[RandomServer].Port);
                        Debug.Log("连接成功");
                        //非阻塞模式
                        client.Blocking = false;

                        //到了上面说明登录验证服务器验证成功
                        //设置令牌验证——admin的令牌验证
                        GMAuthC2S gMAuthC2S = new GMAuthC2S();
                        //令牌的设置
                        gMAuthC2S.Token = MyConstData.Token;
                        // The auth reply is parsed as SignInWithDeviceS2C; Errcode 0 moves on to
                        // the main view.
                        Send(CMD.CMD_AUTH, gMAuthC2S, sc2 =>
                        {
                            SignInWithDeviceS2C signInWithDeviceS2C = SignInWithDeviceS2C.Parser.ParseFrom(sc2.data);
                            Debug.Log(signInWithDeviceS2C.Errcode);
                            if (signInWithDeviceS2C.Errcode == 0)
                            {
                                //跳转到开始界面
                                Singleton<ContextManager>.Instance.Push(new MainViewContext());
                            }
                            else
                            {
                                Debug.LogError("错误信息 : " + signInWithDeviceS2C.Errmsg);
                                // The rejected connection is closed and the login view is shown
                                // again, as on a rejected sign-in.
                                client.Close();
                                ShowLoginView();
                            }
                        });
                        }
                        catch (System.Exception ex)
                        {
                            // A missing or unreachable game server shows the login view again, as
                            // a rejected sign-in does.
                            Debug.Log(ex.Message);
                            ShowLoginView();
                        }
                        #endregion
                    }
                    else
                    {
                        ShowLoginView();
                    }
                });

            }

        }
        catch (System.Exception ex)
        {
            // Only exceptions thrown synchronously here are caught, such as a failing Send. The
            // login view is shown and the exception is rethrown to the caller.
            Debug.Log(ex.Message);
            ShowLoginView();
            throw;
        }
    }

    /// <summary>
    /// A failed login: the toast, then the login view in place of the loading text.
    /// </summary>
    private void ShowLoginView()
    {
        // Needs an object tagged "Loading" with children named LoginText and LoginView; if any is
        // missing, the lookup yields null and the next call throws.
        Global.GameDebut("登录失败 请重新登录");
        GameObject loading = GameObject.FindGameObjectWithTag("Loading");
        //登录界面显示
        Global.PopOpenSetActive(loading.transform.Find("LoginText").gameObject);
        Global.PushOpenSetActive(loading.transform.Find("LoginView").gameObject);
    }

}
