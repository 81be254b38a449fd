/*
 * Drives the login screen: it picks a login path by platform, animates a loading label, and ends
 * by pushing the main view. On Android it calls into the Java activity, either waiting for a tap
 * on the first run or logging in at once on later runs. Elsewhere, a tap runs LoginMethod, which
 * signs in by device id on the socket NetClient holds. It then closes that socket and
 * authenticates with the returned token on a randomly chosen game server. A failed sign-in or a
 * thrown send falls back to fixed offline player values, while a failed server connection or auth
 * shows the login button again.
 */
using UnityEngine;
using UnityEngine.UI;
using MoleMole;
using Pblogic;
using System.Net.Sockets;
using System;

public class Loading : BaseView
{

    private NetClient Client;
    public Text LoginText;
    public Text HintText;
    public Button LoginBtn;
    private static Action pendingAction;
    public override void OnEnter(BaseContext context)
    {
        Screen.fullScreen = true;
        // Each view callback moves this object to the end of its parent's children so it draws
        // above its siblings.
        transform.SetAsLastSibling();
    }

    public override void OnExit(BaseContext context)
    {
        transform.SetAsLastSibling();//子对象的畅通顺序 （类似z轴）
    }

    public override void OnPause(BaseContext context)
    {
        transform.SetAsLastSibling();
    }

    public override void OnResume(BaseContext context)
    {
        transform.SetAsLastSibling();
    }

    // Use this for initialization
    void Start()
    {
        // LoginNumber is only incremented in memory here, and Load.OnApplicationPause writes it
        // back. The Android login button therefore appears again on the next launch unless a pause
        // has saved the count.
        MyConstData.LoginNumber = PlayerPrefs.GetInt("LoginNumber");
        Client = Camera.main.transform.GetComponent<NetClient>();
        
        if (Application.platform==RuntimePlatform.Android)
        {
            if (MyConstData.LoginNumber == 0)
            {
                MyConstData.LoginNumber++;
                //显示微信登录按钮
                LoginBtn.onClick.AddListener(this.AndroidLogicMethod);
            }
            else
            {
                //隐藏微信登录按钮
                Global.PopOpenSetActive(LoginBtn.gameObject);
                //直接登录
                this.AndroidLogicMethod();
            }
          
        }
        else
        {
            // Every non-Android platform, including the editor, waits for a tap and then signs in
            // by device id.
            LoginBtn.onClick.AddListener(this.LoginMethod);
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            // This runs after the login path is chosen, including after an immediate
            // AndroidLogicMethod call.
            this.TaskBtnMethod();
        }
    }
    #region 闪屏隐藏按钮按钮点击事件
    public void TaskBtnMethod()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("hideSplash");
        Debug.Log("hideSplash");
    }
    #endregion
    #region 安卓方法登陆按钮点击事件
    public void AndroidLogicMethod()
    {
        //隐藏微信登录按钮
        Global.PopOpenSetActive(LoginBtn.gameObject);
        //显示加载中
        Global.PushOpenSetActive(LoginText.gameObject);
        // Finds the running activity through UnityPlayer.currentActivity and invokes its wxLogin
        // method.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // The call only starts wxLogin; nothing in this method waits for or reads its result.
        jo.Call("wxLogin");

        //这里显示加载中文字
        StartCoroutine(Global.TimeSeconds(0.4f, delegate ()
        {
            // This is the first of seven one-shot timers that step the dots from 0.4 to 3.0
            // seconds; after the last one the label stays at four dots.
            this.LoginText.text = "正在加载中..";
        }));
        StartCoroutine(Global.TimeSeconds(0.8f, delegate ()
        {
            this.LoginText.text = "正在加载中...";
        }));
        StartCoroutine(Global.TimeSeconds(1.2f, delegate ()
        {
            this.LoginText.text = "正在加载中....";
        }));
        StartCoroutine(Global.TimeSeconds(1.6f, delegate ()
        {
            this.LoginText.text = "正在加载中.";
        }));
        StartCoroutine(Global.TimeSeconds(2.0f, delegate ()
        {
            this.LoginText.text = "正在加载中..";
        }));
        StartCoroutine(Global.TimeSeconds(2.4f, delegate ()
        {
            this.LoginText.text = "正在加载中...";
        }));
        StartCoroutine(Global.TimeSeconds(3.0f, delegate ()
        {
            this.LoginText.text = "正在加载中....";
        }));
    }
    #endregion
    #region PC端直接登录按钮
    public void LoginMethod()
    {
        Global.PopOpenSetActive(LoginBtn.gameObject);
        Global.PushOpenSetActive(LoginText.gameObject);
        //这里显示加载中文字
        StartCoroutine(Global.TimeSeconds(0.4f, delegate ()
        {
            this.LoginText.text = "正在加载中..";
        }));
        StartCoroutine(Global.TimeSeconds(0.8f, delegate ()
        {
            this.LoginText.text = "正在加载中...";
        }));
        StartCoroutine(Global.TimeSeconds(1.2f, delegate ()
        {
            this.LoginText.text = "正在加载中....";
        }));
        StartCoroutine(Global.TimeSeconds(1.6f, delegate ()
        {
            this.LoginText.text = "正在加载中.";
        }));
        StartCoroutine(Global.TimeSeconds(2.0f, delegate ()
        {
            this.LoginText.text = "正在加载中..";
        }));
        StartCoroutine(Global.TimeSeconds(2.4f, delegate ()
        {
            this.LoginText.text = "正在加载中...";
        }));
        StartCoroutine(Global.TimeSeconds(3.0f, delegate ()
        {
            this.LoginText.text = "正在加载中....";
        }));
        try
        {
            SignInWithDeviceC2S pb = new SignInWithDeviceC2S();
            pb.DeviceId = SystemInfo.deviceUniqueIdentifier;
            pb.Referer = "2";
            // The callback runs when the reply arrives, and everything after sign-in happens
            // inside it, including the game server connection.
            Client.Send(LoginCMD.CMD_SIGNIN_WITH_DEVICE, pb, (s2c s2c) =>
            {
                SignInWithDeviceS2C response = SignInWithDeviceS2C.Parser.ParseFrom(s2c.data);
                if (response.Errcode == 0)
                {
                    Debug.Log("登录成功");
                    Debug.Log("token : " + (string.IsNullOrEmpty(response.Token) ? "empty" : "***"));
                    Debug.Log("userid : " + response.Userid);
                    Debug.Log("username : " + response.Username);
                    MyConstData.UserId = (int)response.Userid;
                    MyConstData.UserName = response.Username;
                    MyConstData.Token = response.Token;
                    // The account connection is closed before Client.client is replaced, so later
                    // Send calls go to the game server.
                    Client.client.Close();
                    try
                    {
                        // The upper bound is exclusive, so this picks any index. An empty server
                        // list makes the indexing throw, which the catch below logs before it
                        // shows the login button again.
                        int rd = UnityEngine.Random.Range(0, response.Servers.Count);
                        Client.client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        Client.client.Connect(response.Servers[rd].Ip, (int)response.Servers[rd].Port);
                        Debug.Log("连接成功");
                        // Connect above blocks until it connects or throws; the socket switches to
                        // non-blocking only afterwards.
                        Client.client.Blocking = false;
                        GMAuthC2S gm = new GMAuthC2S();
                        gm.Token = MyConstData.Token;
                        // CMD_AUTH goes over the new socket with the token just stored, and
                        // MainViewContext is pushed only when the auth reply has Errcode 0.
                        Client.Send(CMD.CMD_AUTH, gm, (s2c_) =>
                        {
                            // The auth reply is parsed with the sign-in message type, and only its
                            // Errcode and Errmsg are read.
                            SignInWithDeviceS2C authResponse = SignInWithDeviceS2C.Parser.ParseFrom(s2c_.data);
                            if (authResponse.Errcode == 0)
                            {
                                Singleton<ContextManager>.Instance.Push(new MainViewContext());
                            }
                            else
                            {
                                Debug.LogError("错误信息 : " + authResponse.Errmsg);
                                // The rejected connection is closed, so the next login falls back
                                // as it does without a server.
                                Client.client.Close();
                                ShowLoginButton();
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        Debug.Log(ex.Message);
                        ShowLoginButton();
                    }
                }
                else
                {
                    Debug.Log("登录失败");
                    // A non-zero Errcode triggers no retry: the view fills MyConstData with fixed
                    // offline values and still opens the main view.
                    MyConstData.Notice = 1002368;
                    MyConstData.UserName = "大漠孤烟";
                    MyConstData.Level = 1;
                    MyConstData.UserCoin = 100000;
                    MyConstData.LookVideoIndex=0;
                    MyConstData.Rmb = 0;
                    // This date is padded like the day string that Load saves.
                    MyConstData.ServerTime= System.DateTime.Now.Year + "/" + System.DateTime.Now.Month.ToString("00") + "/" + System.DateTime.Now.Day.ToString("00");
                    MyConstData.CurrentHour = System.DateTime.Now.Hour.ToString();
                    Singleton<ContextManager>.Instance.Push(new MainViewContext());
                }
            });
        }
        catch (Exception ex)
        {
            // This catch covers exceptions thrown while building or sending the sign-in request.
            // After 3 seconds it applies the same offline values as a failed sign-in.
            Debug.LogError("登录異常"+ex.Message);
            StartCoroutine(Global.TimeSeconds(3.0f, delegate ()
            {
                MyConstData.Notice = 1002368;
                MyConstData.UserName = "大漠孤烟";
                MyConstData.Level = 1;
                MyConstData.UserCoin = 100000;
                MyConstData.LookVideoIndex = 0;
                MyConstData.Rmb = 0;
                MyConstData.ServerTime = System.DateTime.Now.Year + "/" + System.DateTime.Now.Month.ToString("00") + "/" + System.DateTime.Now.Day.ToString("00");
                MyConstData.CurrentHour = System.DateTime.Now.Hour.ToString();
                Singleton<ContextManager>.Instance.Push(new MainViewContext());
            }));
        }
    }
    #endregion

    /// <summary>
    /// A failed login: the toast, then the login button in place of the loading text.
    /// </summary>
    private void ShowLoginButton()
    {
        // LoginMethod is the only caller, so the button shown here still carries the listener that
        // Start attached on non-Android platforms.
        Global.GameDebut("登录失败 请重新登录");
        Global.PopOpenSetActive(LoginText.gameObject);
        Global.PushOpenSetActive(LoginBtn.gameObject);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
