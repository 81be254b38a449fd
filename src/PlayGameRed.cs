/*
 * Lists Android apps fetched from the server and lets the player download and install them,
 * alongside a daily red-packet entry. Start uses PlayGameIndexNumber and the stored server time to
 * decide whether today's reward is still open, wires the buttons, then sends CMD_APP_LIST through
 * the main camera's NetClient. The reply builds one Game prefab row per app. A row's button either
 * installs an APK already saved under persistentDataPath or downloads it through YieldGame, which
 * shows progress, writes the file and asks the Android activity to install it.
 */
using MoleMole;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Pblogic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlayGameRed : BaseView
{
    private float androidVersion;
    NetClient Client;
    public Button ShareRedHouse;
    public Button DemoGame;
    public RectTransform GameContent;
    public Image LeftHint;
    public PlayGameRed()
    {
    }

    public override void OnEnter(BaseContext context)
    {
        transform.SetAsLastSibling();
    }

    public override void OnExit(BaseContext context)
    {
        transform.SetAsLastSibling();
    }

    public override void OnPause(BaseContext context)
    {
        transform.SetAsLastSibling();
    }

    public override void OnResume(BaseContext context)
    {
        transform.SetAsLastSibling();
    }

    void Start()
    {
        // The reward counts as available (PlayShareRed false, hint shown) when PlayGameIndexNumber
        // is 1 or the stored server time differs from TimeNumberUpperIndex. Only otherwise is it
        // marked as taken and the hint hidden.
        if(MyConstData.PlayGameIndexNumber==1)
        {
            MyConstData.PlayShareRed = false;
            Global.PushOpenSetActive(LeftHint.gameObject);
        }
        else if(MyConstData.ServerTime != MyConstData.TimeNumberUpperIndex)
        {
            MyConstData.PlayShareRed = false;
            Global.PushOpenSetActive(LeftHint.gameObject);
        }
        else
        {
            MyConstData.PlayShareRed = true;
            Global.PopOpenSetActive(LeftHint.gameObject);
        }

        // A NetClient component must be present on the main camera, because the request below is
        // sent through it.
        Client = Camera.main.transform.GetComponent<NetClient>();
        ShareRedHouse.onClick.AddListener(() =>
        {
                 Singleton<ContextManager>.Instance.Push(new ShareCoinViewContext());
        }); 
        // While the reward is still open, the StayRedView child is shown; once it is taken, the
        // player only gets a message.
        DemoGame.onClick.AddListener(() =>
        {
            if(!MyConstData.PlayShareRed)
            {
                Global.PushOpenSetActive(transform.Find("StayRedView").gameObject);

            }
            else
            {
                Global.GameDebut("当日奖励已领取");
            }

        });
        transform.Find("Content/Return").GetComponent<Button>().onClick.AddListener(() =>
        {
            Singleton<ContextManager>.Instance.Pop();
        });

        // The request body is empty. The callback parses the reply bytes as AppListS2C and adds
        // rows under GameContent in the order the server lists them.
        Client.Send(CMD.CMD_APP_LIST, new AppListC2S(), (sc2)=> {
            AppListS2C result=AppListS2C.Parser.ParseFrom(sc2.data);
            foreach (AppInfo item in result.List)
            {
                // Each row is a fresh copy of the Resources prefab named Game, scaled to 0.92. Its
                // icon arrives as a Base64 string that a coroutine decodes into the Head/Image
                // component.
                GameObject Game = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Game"));
                Game.transform.SetParent(GameContent.transform);
                Game.transform.Find("TitleText").GetComponent<Text>().text = item.Name;
                Game.transform.localScale = new Vector3(0.92f, 0.92f, 0.92f);
                Game.transform.Find("Promo").GetComponent<Text>().text = item.Desc;
                StartCoroutine(Global.Base64ToImage(Game.transform.Find("Head/Image").GetComponent<Image>(), item.Icon));
                // Since foreach declares a new item on each pass, every click handler keeps its
                // own app and row. The button is disabled at once so a second click cannot start a
                // parallel download, and it is re-enabled on every exit path.
                Game.transform.Find("Btn").GetComponent<Button>().onClick.AddListener(() =>
                {
                    Game.transform.Find("Btn").GetComponent<Button>().enabled = false;
                    // The APK file is named after the app's display name, so two entries with the
                    // same Name share one file.
                    string fileName = Application.persistentDataPath + "/" + item.Name+".apk";
                    // A name that resolves outside persistentDataPath, for example one containing
                    // ../ segments, is refused and the button is simply restored.
                    if (!IsInsideDataPath(fileName))
                    {
                        Game.transform.Find("Btn").GetComponent<Button>().enabled = true;
                        return;
                    }
                    // With no saved file, the button is tinted, its inner progress image is shown
                    // and the download starts; the callback restores the colour and label when
                    // YieldGame finishes. An existing file is installed directly.
                    if (!File.Exists(fileName))
                    {
                        Game.transform.Find("Btn").GetComponent<Image>().color = new Color32(99, 47, 18, 255);
                        Game.transform.Find("Btn/Btn").GetComponent<Image>().enabled = true;                      
                        StartCoroutine(YieldGame(item.Url, Game.transform.Find("Btn/Btn").GetComponent<Image>(), Game.transform.Find("Btn/Text").GetComponent<Text>(),item.Name, () =>
                        {
                            Game.transform.Find("Btn").GetComponent<Button>().enabled = true;
                            Game.transform.Find("Btn").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                            Game.transform.Find("Btn/Btn").GetComponent<Image>().enabled = false;
                            Game.transform.Find("Btn/Text").GetComponent<Text>().text = "已下载";
                        }));
                    }
                    else
                    {
                        LoadApk(item.Name);
                        Game.transform.Find("Btn").GetComponent<Button>().enabled = true;
                    }
                });
            }
        });
    }

    /// <summary>
    /// Downloads url, updating the label and fill each frame, and saves the result as
    /// &lt;apkname&gt;.apk. The callback ac runs on both success and error; on error the label is
    /// then reset for another try and nothing is written.
    /// </summary>
    IEnumerator YieldGame(string url, Image progress, Text text,string apkname,System.Action ac)
    {
        string fileName = Application.persistentDataPath+"/" + apkname + ".apk";
        if (!IsInsideDataPath(fileName))
        {
            yield break;
        }
        using (WWW www = new WWW(url))
        {
            while (!www.isDone)
            {
                // Progress is shown as a whole percentage, so 0.456 shows as 45%.
                text.text = (int)(www.progress * 100) % 100 + "%";
                progress.fillAmount = www.progress;
                yield return null;
            }
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                // Failed: nothing is saved and the button comes back, so the download can be tried again.
                ac();
                text.text = "下载";
                yield break;
            }

            //得到请求文件的流
            byte[] stream = www.bytes;

            // FileMode.CreateNew throws if the file already exists; the click handler starts a
            // download only when it does not.
            FileStream fs = new FileStream(fileName, FileMode.CreateNew);
            BinaryWriter w = new BinaryWriter(fs);
            //写入apk数据
            w.Write(stream);
            w.Close();
            fs.Close();
            Debug.Log(fileName);
            // Installation starts right after saving, before ac restores the row.
            LoadApk(apkname);
            ac();
        }
    }

    /// <summary>
    /// Resolves both paths with Path.GetFullPath and accepts the file only if its full path begins
    /// with the data folder plus a trailing separator. This means a sibling folder whose name
    /// merely shares the prefix does not pass, and the ordinal comparison is case-sensitive.
    /// </summary>
    private static bool IsInsideDataPath(string fileName)
    {
        string basePath = Path.GetFullPath(Application.persistentDataPath + "/");
        return Path.GetFullPath(fileName).StartsWith(basePath, StringComparison.Ordinal);
    }

    /// <summary>
    /// Calls installDownloadApk on the current Unity Android activity with the bare app name, not
    /// the full path. This works only in an Android player whose activity defines that method.
    /// </summary>
    public void LoadApk(string apk)
    {
        AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jb = jo.GetStatic<AndroidJavaObject>("currentActivity");
        jb.Call("installDownloadApk", new object[] { apk });
    }

    void Update()
    {

    }
}
