using System;
using System.Collections;
using System.Globalization;
using LitJson;
using MoleMole;
using Pblogic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Helpers shared by every screen: showing and hiding, toasts, coins and cash, timers, the reward
/// popup, the Android activity's ads and events, and the web backend's calls.
/// </summary>
public class Global
{
    public static readonly Global Instance = new Global();

    //网页后台端口, 地址为 MyConstData.Service_post
    public static int WebPort = 8080;

    //奖励弹窗打开前最前的界面, 弹窗关闭时放回最前
    private static Transform AwardScreen;

    public static void PushOpenSetActive(GameObject obj)
    {
        obj.SetActive(true);
    }

    public static void PopOpenSetActive(GameObject obj)
    {
        obj.SetActive(false);
    }

    /// <summary>
    /// The reward popup has closed: the screen that was in front when it opened is in front again.
    /// </summary>
    public static void AwardClosed()
    {
        if (AwardScreen != null)
        {
            AwardScreen.SetAsLastSibling();
            AwardScreen = null;
        }
    }

    /// <summary>
    /// Shows a two-second toast (prefab Hint) above everything and logs its text.
    /// </summary>
    public static void GameDebut(string text)
    {
        Debug.Log(text);
        GameObject hint = GameObject.Instantiate(Resources.Load<GameObject>("Hint"), Canvas());
        hint.transform.Find("Text").GetComponent<Text>().text = text;
        GameObject.Destroy(hint, 2f);
    }

    public static void GetAddCoin(int coin)
    {
        MyConstData.UserCoin += coin;
    }

    /// <summary>
    /// Adds cash in yuan, kept to the cent, and refreshes the text shown for it.
    /// </summary>
    public static void GetRmb(float rmb)
    {
        MyConstData.Rmb = (float)Math.Round(MyConstData.Rmb + rmb, 2);
        MyConstData.RmbStr = MyConstData.Rmb.ToString();
    }

    public static IEnumerator TimeSeconds(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }

    public static IEnumerator CoolDown(float seconds, Action action)
    {
        return TimeSeconds(seconds, action);
    }

    public static void LoadResource(Image image, string path)
    {
        image.sprite = Resources.Load<Sprite>(path);
    }

    public static void LoadResource(Button button, string path)
    {
        LoadResource(button.image, path);
    }

    /// <summary>
    /// Decodes a base64 image into the Image on the next frame.
    /// </summary>
    public static IEnumerator Base64ToImage(Image image, string base64)
    {
        yield return null;
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(Convert.FromBase64String(base64));
        image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Keeps the number of a "label:number" text, e.g. "上限:3000" becomes "3000".
    /// </summary>
    public static void SplitStr(Text text)
    {
        string[] parts = text.text.Split(':', '：');
        text.text = parts[parts.Length - 1];
    }

    /// <summary>
    /// Fills six texts from row Level of the zero-based table HouseLevel.
    /// </summary>
    public static void LoadHouseLevelXlsx(int Level, Text one, Text two, Text three, Text four, Text five, Text six)
    {
        JsonData table = JsonMapper.ToObject(Resources.Load<TextAsset>("HouseLevel").text);
        Text[] texts = { one, two, three, four, five, six };
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].text = table[Level][i].ToString();
        }
    }

    /// <summary>
    /// Plays the main view's coin rain (red packets when DrawCoinIndexRed is 1).
    /// </summary>
    public static void GameRain()
    {
        PushOpenSetActive(Canvas().Find("MainView/Rain").gameObject);
    }

    /// <summary>
    /// The game server's seq-0 notices.
    /// </summary>
    public static void onNotify(s2c notice)
    {
        switch (notice.cmd)
        {
            case CMD.CMD_NOTICE_PLAYER_INFO:
                PlayerInfoS2C info = PlayerInfoS2C.Parser.ParseFrom(notice.data);
                MyConstData.Notice = (int)info.Userid;
                MyConstData.UserName = info.Username;
                MyConstData.Level = info.Level;
                MyConstData.UserCoin = info.Coin;
                MyConstData.LookVideoIndex = info.TimesAd;
                //服务器的现金以分为单位
                MyConstData.Rmb = info.Rmb / 100f;
                MyConstData.RmbStr = MyConstData.Rmb.ToString();
                break;
            case CMD.CMD_NOTICE_TIMESTAMP:
                DateTime now = DateTimeOffset.FromUnixTimeMilliseconds((long)TimestampS2C.Parser.ParseFrom(notice.data).TimestampMs).LocalDateTime;
                MyConstData.ServerTime = now.ToString("yyyy'/'MM'/'dd");
                MyConstData.CurrentTime = MyConstData.ServerTime;
                MyConstData.CurrentHour = now.Hour.ToString();
                MyConstData.CurrentTimeAcross = now.ToString("yyyy-MM-dd");
                break;
            case CMD.CMD_NOTICE_TASK_STATUS:
                foreach (TaskStatusS2C.Types.task_status task in TaskStatusS2C.Parser.ParseFrom(notice.data).Tasks)
                {
                    Debug.Log("任务" + task.TaskId + " " + task.Status + " " + task.Desc);
                }
                break;
            case CMD.CMD_NOTICE_ERROR:
                S2C_NoticeError error = S2C_NoticeError.Parser.ParseFrom(notice.data);
                Debug.LogError("服务器错误 cmd:" + error.Cmd + " seq:" + error.Seq + " errcode:" + error.Errcode + " " + error.Errstr);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows the reward popup HintGetView above the current screen: type 1 pays count coins, any
    /// other type count yuan, held in TaskShakeCoin as hundredths. The popup lives in MainView, so
    /// MainView comes to the front until the popup closes, and then that screen again.
    /// </summary>
    public void StartAwardStream(string count, int type, bool isDouble, int source)
    {
        CallActivity("startAwardStream", count, type, isDouble, source);
        MyConstData.RedandCoin = type == 1 ? 0 : 1;
        MyConstData.TaskShakeCoin = type == 1 ? int.Parse(count) : (int)Math.Round(float.Parse(count) * 100);
        Transform canvas = Canvas();
        for (int i = canvas.childCount - 1; i >= 0; i--)
        {
            Transform screen = canvas.GetChild(i);
            if (screen.gameObject.activeSelf && screen.GetComponent<BaseView>() != null)
            {
                AwardScreen = screen;
                break;
            }
        }
        Transform mainView = canvas.Find("MainView");
        mainView.SetAsLastSibling();
        PushOpenSetActive(mainView.Find("HintGetView").gameObject);
    }

    //激励视频
    public void ShowAd(int index)
    {
        CallActivity("showVideoAd", index);
    }

    //横幅广告
    public void ShowAdMethod(int index)
    {
        CallActivity("showBannerAd", index);
    }

    //插屏广告
    public void ShowAdChaping(int index)
    {
        CallActivity("showInterstitialAd", index);
    }

    public void ShowAdDisMethod()
    {
        CallActivity("hideBannerAd");
    }

    //埋点事件
    public void BuyEventLoad(int index, string value)
    {
        CallActivity("buyEvent", index, value);
    }

    /// <summary>
    /// Resets the day's prize pool.
    /// </summary>
    public void Clear()
    {
        MyConstData.DrawNumber = 10;
    }

    public IEnumerator LoadRmb(float rmb, Action<string, string> callback)
    {
        WWWForm form = UserForm();
        form.AddField("amount", rmb.ToString(CultureInfo.InvariantCulture));
        return Request(new WWW(WebUrl("/cash/add"), form), callback);
    }

    public IEnumerator GetMainData(Action<string, string> callback)
    {
        return Request(new WWW(WebUrl("/main/data?userid=" + MyConstData.UserId)), callback);
    }

    public IEnumerator DespoitLoad(Action<string, string> callback)
    {
        return Request(new WWW(WebUrl("/withdraw"), UserForm()), callback);
    }

    /// <summary>
    /// Sends the inviter's code; a 200 records who invited this player.
    /// </summary>
    public IEnumerator SendNoticeLoad(string code, Action<string, string> callback)
    {
        WWWForm form = UserForm();
        form.AddField("code", code);
        return Request(new WWW(WebUrl("/invite"), form), (result, jsondata) =>
        {
            if (result == "200")
            {
                MyConstData.InviteMasterInform = 1;
                MyConstData.InviteId = code;
            }
            callback(result, jsondata);
        });
    }

    /// <summary>
    /// Waits for the answer, then hands the status code as text (or the error when there was no
    /// answer) and the body to the callback.
    /// </summary>
    private static IEnumerator Request(WWW www, Action<string, string> callback)
    {
        using (www)
        {
            yield return www;
            string status;
            if (www.responseHeaders.TryGetValue("STATUS", out status))
            {
                callback(status.Split(' ')[1], www.text);
            }
            else
            {
                callback(www.error, www.text);
            }
        }
    }

    private static WWWForm UserForm()
    {
        WWWForm form = new WWWForm();
        form.AddField("userid", MyConstData.UserId);
        return form;
    }

    private static string WebUrl(string path)
    {
        return "http://" + MyConstData.Service_post + ":" + WebPort + path;
    }

    private static Transform Canvas()
    {
        return GameObject.FindGameObjectWithTag("Canvas").transform;
    }

    /// <summary>
    /// Calls the Android activity; on other platforms there is none.
    /// </summary>
    private static void CallActivity(string method, params object[] args)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call(method, args);
        }
    }
}
