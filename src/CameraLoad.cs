/*
 * Receives reward, debug, login and cookie messages, each as a single string argument or none, and
 * turns them into game state: it writes the static fields of MyConstData, grants coins or money
 * through Global, or pushes screens onto ContextManager. Start opens the loading screen when the
 * object starts. The reward callbacks take no amount or type from the message itself. They read
 * MyConstData.WatchVideo or MyConstData.AndroidAwardNumberMoney, plus TaskShakeCoin or
 * DrawRedAward, so those fields must already hold the right values when the callback arrives.
 */
using System;
using UnityEngine;
using LitJson;
using MoleMole;
using UnityEngine.UI;

/// <summary>
/// Must sit on an active GameObject for Start and StartCoroutine to run, because the red-packet
/// branches start their coroutines on this component.
/// </summary>
public class CameraLoad : MonoBehaviour {
    private Loading view;
    private System.IO.StreamWriter sw;

    // The game starts here: the main camera opens the login screen.
    void Start()
    {
        ContextManager.Instance.Push(new LoadingContext());
    }

    /// <summary>
    /// Os是否為DEBUG模式
    /// </summary>
    /// <param name="IsTrue"></param>
    public void isDebugCallback(string IsTrue)
    {
        // bool.Parse accepts only "True" or "False", in any letter case and with surrounding
        // whitespace. Any other text, such as "1", throws FormatException before the flag is
        // touched.
        bool IsAndroidTrue = bool.Parse(IsTrue);
        Debug.Log(IsAndroidTrue);
        if (IsAndroidTrue)
        {
            // This line only ever sets the flag to true, so a later "false" message leaves an
            // earlier true in place.
            MyConstData.IsAndroidDebug = true;
        }
        else
        {
            Debug.Log("未調用");
        }
    }

    public void OnDestroy()
    {

    }

    /// <summary>
    /// 視頻廣告，統一回調
    /// </summary>
    public void videoAdCallback()
    {
        // Only cases 1 and 2 act at once. Every other case just raises a flag in MyConstData, and
        // no coins or money change here. Codes without a case, such as 6, 9 or 11, fall through to
        // default and change nothing.
        switch (MyConstData.WatchVideo)
        {
            //彈珠台
            case 1:
                // Adds exactly one per callback, so two finished videos add two.
                MyConstData.DrawNumber++;
                break;
            //紅包雨
            case 2:
                // A fresh RedRainViewContext is pushed on every callback with code 2, even if one
                // was pushed before.
                ContextManager.Instance.Push(new RedRainViewContext());
                break;
            //電話號碼
            case 3:
                MyConstData.PhoneNumberVideo = true;
                break;
            //房產
            case 4:
                MyConstData.BuyHouseVideo = true;
                break;

            //主界面60秒視頻倒計時
            case 5:
                MyConstData.MainStayVideoAward = true;
                break;
            //跳蚤高級15視頻Award
            case 7:
                MyConstData.FiveVideoAward = true;
                break;

            //簽到界面60秒視頻倒計時
            case 8:
                MyConstData.SignVideo = true;
                break;

            //主界面任務廣告獎勵10-60-30
            case 10:
                MyConstData.DrawBoolNumber = true;
                break;

            //主界面任務廣告獎勵10-60-30
            case 12:
                MyConstData.MainVideoAward = true;
                break;
                //簽到界面任務廣告獎勵10-60-30
            case 13:
                MyConstData.SignVideoAward = true;
                break;
                //簽到界面60秒視頻倒計时廣告獎勵10-60-30
            case 14:
                MyConstData.SignStayVideoAward = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 安卓回調 -領取--雙倍領取  -紅包-雙倍領取
    /// </summary>
    /// <param name="Callback">領取11--雙倍領取21-- 紅包12雙倍領取22</param>
    public void pickUpTypeCallback(string Callback)
    {
        //普通領取鍵
        if (Callback == "11")
        {

            Debug.Log("奖励普通领取金币" + Callback + "调用位置" + MyConstData.AndroidAwardNumberMoney + "金币" + MyConstData.TaskShakeCoin);
            //主界面
            switch (MyConstData.AndroidAwardNumberMoney)
            {
                //任務完成領取按鈕_抽獎
                case 1:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin);
                    break;
                //任務完成領取按鈕紅包
                case 2:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin);
                    break;
                //轉推技能
                case 3:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin);
                    break;
                //主界面轉到抽獎
                case 4:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin);
                    break;
                //跳蚤用戶_普通領取
                case 5:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin);
                    break;
                //跳蚤高級_普通領取
                case 6:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin);
                    break;
                //主界面_暫離_普通領取
                case 8:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin);
                    break;
                //主界面_暫離_轉到抽獎
                case 9:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin);
                    break;
                //60秒視頻_10秒廣告獎勵漲價
                case 10:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin);
                    break;
                //簽到界面_任務完成領取按鈕
                case 11:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin);
                    break;
                //簽到界面_60秒
                case 13:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin);
                    break;
                //簽到界面_倒計時_800簽到
                case 14:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin);
                    break;
                //簽到界面_倒計時_500完成
                case 16:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin);
                    break;
                default:
                    break;
            }
        }

        //雙倍領取
        if (Callback == "21")
        {
            UnityEngine.Debug.Log("奖励双倍领取金币" + Callback + "调用位置" + MyConstData.AndroidAwardNumberMoney);
            // Same case set as the "11" branch, but each grant is doubled; for example, a
            // TaskShakeCoin of 50 adds 100 coins.
            switch (MyConstData.AndroidAwardNumberMoney)
            {
                //任務完成領取按鈕_抽獎
                case 1:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin * 2);
                    break;
                //任務完成領取按鈕紅包
                case 2:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin * 2);
                    break;
                //轉推技能
                case 3:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin * 2);
                    break;
                //主界面轉到抽獎
                case 4:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin * 2);
                    break;
                //跳蚤用戶
                case 5:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin * 2);
                    break;
                //跳蚤高級
                case 6:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin * 2);
                    break;
                //主界面_暫離
                case 8:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin * 2);
                    break;
                //主界面_暫離_轉到抽獎
                case 9:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin * 2);
                    break;
                //60秒視頻
                case 10:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin * 2);
                    break;
                //簽到界面任務完成領取
                case 11:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin * 2);
                    break;
                //簽到界面_本日
                case 13:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin * 2);
                    break;
                //簽到界面_倒計時
                case 14:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin * 2);
                    break;
                //簽到界面_倒計時_5000完成
                case 16:
                    Global.GetAddCoin(MyConstData.TaskShakeCoin * 2);
                    break;
                default:
                    break;
            }
        }

        //普通領取紅包
        if (Callback == "12")
        {
            UnityEngine.Debug.Log("奖励普通领取红包" + Callback + "调用位置" + MyConstData.AndroidAwardNumberMoney);
            // Only codes 7, 12 and 15 pay out here; every coin code reaches default and grants
            // nothing.
            switch (MyConstData.AndroidAwardNumberMoney)
            {
                //10秒普通領取
                case 7:
                    {
                        // The amount is first applied through Global.GetRmb, then passed unchanged
                        // to Global.Instance.LoadRmb. That call runs as a coroutine on this
                        // component, so it stops if this GameObject is destroyed or deactivated.
                        // The completion callback does nothing with result or jsondata.
                        float TaskMoney = MyConstData.DrawRedAward;
                        Global.GetRmb(TaskMoney);
                        StartCoroutine(Global.Instance.LoadRmb(TaskMoney, (result, jsondata) => 
                        {
                            return;
                         }));
                    }
                    break;
                //10秒雙倍
                case 12:
                    {
                        // Code 12 doubles even in this plain-claim branch; for example, a
                        // DrawRedAward of 0.3 gives 0.6.
                        float TaskMoney = MyConstData.DrawRedAward * 2;
                        Global.GetRmb(TaskMoney);
                        StartCoroutine(Global.Instance.LoadRmb(TaskMoney, (result, jsondata) =>
                        {
                            return;
                        }));
                    }
                    break;
                //主界面彈珠台10秒紅包
                case 15:
                    {
                        float TaskMoney = MyConstData.DrawRedAward;
                        Global.GetRmb(TaskMoney);
                        StartCoroutine(Global.Instance.LoadRmb(TaskMoney, (result, jsondata) =>
                        {
                            return;
                        }));
                    }
                    break;
                default:
                    break;
            }
        }

        //雙倍領取紅包
        if (Callback == "22")
        {
            UnityEngine.Debug.Log("奖励双倍领取红包" + Callback + "调用位置" + MyConstData.AndroidAwardNumberMoney);
            // In the double branch, all three codes pay twice DrawRedAward, so codes 7 and 12 give
            // the same amount here.
            switch (MyConstData.AndroidAwardNumberMoney)
            {
                //10秒普通領取
                case 7:
                    {
                        float TaskMoney = MyConstData.DrawRedAward * 2;
                        Global.GetRmb(TaskMoney);
                        StartCoroutine(Global.Instance.LoadRmb(TaskMoney, (result, jsondata) =>
                        {
                            return;
                        }));
                    }
                    break;
                //10秒雙倍
                case 12:
                    {
                        float TaskMoney = MyConstData.DrawRedAward * 2;
                        Global.GetRmb(TaskMoney);
                        StartCoroutine(Global.Instance.LoadRmb(TaskMoney, (result, jsondata) =>
                        {
                            return;
                        }));
                    }
                    break;
                //主界面彈珠台10秒紅包
                case 15:
                    {
                        float TaskMoney = MyConstData.DrawRedAward * 2;
                        Global.GetRmb(TaskMoney);
                        StartCoroutine(Global.Instance.LoadRmb(TaskMoney, (result, jsondata) =>
                        {
                            return;
                        }));
                    }
                    break;
                default:
                    break;
            }
        }

        //登錄界面任务领取按鈕
        if (Callback == "3")
        {
            // Code "3" ignores AndroidAwardNumberMoney and always grants a single TaskShakeCoin.
            Global.GetAddCoin(MyConstData.TaskShakeCoin);
        }


    }

    public void loginCallback(string Callback)
    {
        UnityEngine.Debug.Log("登录返回的数据" + Callback);

        MoleMole.Singleton<MoleMole.ContextManager>.Instance.Push(new MainViewContext());
        // The JSON must hold user.id, user.name, user.accountBalance and a loginTime string of the
        // form "date time". Its date part is dash-separated year, month and day, and its time part
        // is colon-separated. A non-numeric id or balance makes int.Parse or float.Parse throw,
        // and the fields after it are not set.
        JsonData data = JsonMapper.ToObject(Callback);
        string userid = data["user"]["id"].ToString();
        MyConstData.UserId = int.Parse(userid);
        MyConstData.Notice = int.Parse(userid);
        MyConstData.UserName = data["user"]["name"].ToString();
        string user_available = data["user"]["accountBalance"].ToString();
        // Takes the text before the first space and swaps its dashes for slashes, keeping the
        // server's own zero-padding: "YYYY-MM-DD" becomes "YYYY/MM/DD".
        string DayTime = data["loginTime"].ToString().Split(' ')[0];
        string TimeYear = DayTime.Split('-')[0];
        string TimeMonth = DayTime.Split('-')[1];
        string TimeDay = DayTime.Split('-')[2];
        MyConstData.ServerTime = TimeYear + "/" + TimeMonth + "/" + TimeDay;
        // Takes the text after the first space and keeps only its hour as a string, so "08:15:00"
        // gives "08" with the leading zero. If loginTime has no space, index 1 does not exist and
        // this throws.
        string CurrentHour = data["loginTime"].ToString().Split(' ')[1];
        MyConstData.CurrentHour = CurrentHour.Split(':')[0];
        // float.Parse follows the current culture's decimal separator. RmbStr is rebuilt from the
        // parsed float, not copied from the JSON text.
        MyConstData.Rmb = float.Parse(user_available);
        MyConstData.RmbStr = MyConstData.Rmb.ToString();
        // Builds a zero-padded year-month-day from the device's local clock, not the server time.
        // Month 3 and day 7 give "-03-07", and month 11 and day 7 give "-11-07".
        if (DateTime.Now.Month.ToString().Length == 1)
        {
            if (DateTime.Now.Day.ToString().Length == 1)
            {
                MyConstData.CurrentTimeAcross = DateTime.Now.Year + "-0" + DateTime.Now.Month + "-0" + DateTime.Now.Day;
            }
            else
            {
                MyConstData.CurrentTimeAcross = DateTime.Now.Year + "-0" + DateTime.Now.Month + "-" + DateTime.Now.Day;
            }
        }
        else if (DateTime.Now.Day.ToString().Length == 1)
        {
            MyConstData.CurrentTimeAcross = DateTime.Now.Year + "-" + DateTime.Now.Month + "-0" + DateTime.Now.Day;
        }
        else
        {
            MyConstData.CurrentTimeAcross = DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day;
        }
        // This form has no padding, so month 3 and day 7 end in "/3/7". It therefore does not
        // always match the padded CurrentTimeAcross or the server-padded ServerTime.
        MyConstData.CurrentTime = DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day;
        UnityEngine.Debug.Log("登录返回的人民币" + MyConstData.Rmb);
        UnityEngine.Debug.Log("登录返回的服务时间" + MyConstData.ServerTime);
        UnityEngine.Debug.Log("登录返回的--时间" + MyConstData.CurrentTimeAcross);
        UnityEngine.Debug.Log("登录返回的//时间" + MyConstData.CurrentTime);
    }
    public void cookieCallback(string callback)
    {
        UnityEngine.Debug.Log(callback);
        // Stores the raw string as it arrives, with no parsing or trimming.
        MyConstData.Cookie = callback;
        UnityEngine.Debug.Log("Cookie" + MyConstData.Cookie);
    }

    static Action<string, string> lr;

    static Action<string, string> ls;

    static Action<string, string> lt;

    static Action<string, string> lu;

    static Action<string, string> lv;

    static Action<string, string> lw;

}
