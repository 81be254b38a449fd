/*
 * Drives the game through EngineHost to check the app download lists, the day's red packet, the
 * phone prize sign-in and draw, the Android callbacks, OsPlatform, offline time and the draw
 * pointer. Most tests set up the same way before acting on one screen by its path: optionally
 * StartServer, then SaveProgress, StartGame and EnterMainView. They then act with clicks, drags,
 * frames and seconds. Android calls are checked as lines in EngineHost.Log, which Installs counts.
 * Each test sets the static state it depends on before the step that reads it: MyConstData,
 * PlayerPrefs, CultureInfo.CurrentCulture and UnityEngine.Random.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AppsAndPhoneTests : GameTest
{
    /// <summary>
    /// Path prefixes of the PlayGameRed screen and the phone prize screen; every lookup below
    /// appends a child path to one of them.
    /// </summary>
    const string Play = "Canvas/PlayGameRed/", Phone = "Canvas/WinPhoneView/";

    /// <summary>
    /// Counts exact log lines of one app's install call, so each click that installs adds one, and
    /// a failed download must leave the count unchanged.
    /// </summary>
    static int Installs(string app) => EngineHost.Log.Count(line => line == "[android] currentActivity.installDownloadApk(" + app + ")");

    static Slider SliderOf(string path) => EngineHost.Find(path).GetComponent<Slider>();

    // Clicks an app's button with the server gone: nothing is saved or installed and the button comes back to download again.
    static void FailedDownloadCanBeRetried(Transform btn, string app)
    {
        Assert(EngineHost.Click(btn.gameObject), "download with the server gone");
        // The button is disabled while a download runs, so its coming back enabled marks the end
        // of the failed attempt.
        Assert(EngineHost.RunUntil(() => btn.GetComponent<Button>().enabled), "download over");
        Xunit.Assert.Equal("下载", btn.Find("Text").GetComponent<Text>().text);
        // No <app>.apk may be left in persistentDataPath, since a file there is what a later click
        // installs without downloading.
        Xunit.Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, app + ".apk")));
        Xunit.Assert.Equal(0, Installs(app));
        // Only that the retry click is accepted is checked, not how the second download ends.
        Assert(EngineHost.Click(btn.gameObject), "download again");
    }

    [Fact]
    public void PlayGameRedListsTheServersAppsDownloadsOneInstallsItAgainWithoutDownloadingAndRetriesAFailedDownload()
    {
        StartServer();
        StartGame();
        EnterMainView();
        // A fresh start opens the sign-in screen over the main view, so it is closed before the
        // PlayGameRed button is tapped.
        Tap("Canvas/SignView/BG/Return");
        Tap("Canvas/MainView/Buttons/PlayGameRedBtn");
        Transform list = EngineHost.Find(Play + "GameContent").transform;
        // Rows appear only after the server answers, so the test waits for one row per server app;
        // row i must then show Server.Apps[i]'s name and description.
        Assert(EngineHost.RunUntil(() => list.childCount == Server.Apps.Count), "apps listed");
        for (int i = 0; i < list.childCount; i++)
        {
            Xunit.Assert.Equal(Server.Apps[i].Name, list.GetChild(i).Find("TitleText").GetComponent<Text>().text);
            Xunit.Assert.Equal(Server.Apps[i].Desc, list.GetChild(i).Find("Promo").GetComponent<Text>().text);
        }
        string app = Server.Apps[0].Name;
        Transform btn = list.GetChild(0).Find("Btn");
        Assert(EngineHost.Click(btn.gameObject), "download");
        // The inner Btn image is shown as soon as the download starts and hidden again once it has
        // finished.
        Xunit.Assert.True(btn.Find("Btn").GetComponent<Image>().enabled);
        Assert(EngineHost.RunUntil(() => btn.Find("Text").GetComponent<Text>().text == "已下载"), "downloaded");
        // The file written as <app>.apk must contain the app's name, and exactly one install call
        // follows the download.
        Xunit.Assert.Contains(app, File.ReadAllText(Path.Combine(Application.persistentDataPath, app + ".apk")));
        Xunit.Assert.Equal(1, Installs(app));
        Xunit.Assert.False(btn.Find("Btn").GetComponent<Image>().enabled);

        // With the server gone, the next two clicks can only work from the saved file: each adds
        // one install call, giving 2 and then 3.
        Server.Dispose();
        Assert(EngineHost.Click(btn.gameObject), "install");
        Xunit.Assert.Equal(2, Installs(app));
        Assert(EngineHost.Click(btn.gameObject), "install again");
        Xunit.Assert.Equal(3, Installs(app));
        // The second app was never downloaded, so its click needs the server and must fail
        // cleanly.
        FailedDownloadCanBeRetried(list.GetChild(1).Find("Btn"), Server.Apps[1].Name);
    }

    [Fact]
    public void TheDaysRedPacketOpensOnceAndCreditsHalfAYuanInACommaDecimalLocaleToo()
    {
        SaveProgress();
        StartGame();
        EnterMainView();
        Tap("Canvas/MainView/Buttons/PlayGameRedBtn");
        // DemoGame opens the day's red packet; after two frames the packet shows the 0.5 it will
        // credit.
        Assert(EngineHost.Click(Play + "DemoGame"), "red packet");
        EngineHost.RunFrames(2);
        Xunit.Assert.Equal("0.5", TextOf(Play + "StayRedView/Red/Coin"));
        Assert(EngineHost.Click(Play + "StayRedView/GetRed/Commbtn"), "take");
        // The keep click runs under de-DE, where the comma is the decimal separator, and reading
        // "0.5" with that culture would not give 0.5. The assertion below therefore shows the
        // credit does not depend on the current culture, and the finally block restores the
        // culture for the rest of the run.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert(EngineHost.Click(Play + "StayRedView/Get/FurlBtn"), "keep");
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        Xunit.Assert.Equal(0.5f, MyConstData.Rmb);
        Xunit.Assert.False(Active(Play + "StayRedView"));

        // A second open on the same day only logs the already-taken message and leaves the packet
        // closed.
        Assert(EngineHost.Click(Play + "DemoGame"), "again");
        Assert(Logged("当日奖励已领取"), "already taken");
        Xunit.Assert.False(Active(Play + "StayRedView"));
    }

    [Fact]
    public void RecomendGameListsTheAppsPagesThemUpToTheLastInstallsADownloadedAppAgainAndRetriesAFailedDownload()
    {
        StartServer();
        SaveProgress();
        StartGame();
        EnterMainView();
        Tap("Canvas/MainView/Buttons/RecomendGameBtn");
        Transform content = EngineHost.Find("Canvas/MainView/RecomendGame/RecomGame/Content").transform;
        Assert(EngineHost.RunUntil(() => content.childCount == Server.Apps.Count), "apps listed");
        // Row names must follow Server.Apps order one for one.
        Xunit.Assert.Equal(Server.Apps.Select(a => a.Name), Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).Find("Top/Name").GetComponent<Text>().text));

        float[] after = new float[4];
        // Three right-to-left drags and then one left-to-right drag, each followed by half a
        // second for the list to settle. Each page step is 670: -670, then -1340, the third
        // leftward drag stays at -1340 because that is the last page, and the rightward drag
        // returns to -670.
        for (int i = 0; i < 4; i++)
        {
            if (i < 3) EngineHost.Drag(600, 700, 100, 700); else EngineHost.Drag(100, 700, 600, 700);
            EngineHost.RunSeconds(0.5f);
            after[i] = content.localPosition.x;
        }
        Xunit.Assert.Equal(new float[] { -670, -1340, -1340, -670 }, after);

        string app = Server.Apps[1].Name;
        // A file named <app>.apk placed in persistentDataPath beforehand makes the button install
        // without downloading: two clicks give exactly 1 and then 2 install calls.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, app + ".apk"), "apk");
        for (int i = 1; i <= 2; i++)
        {
            Assert(EngineHost.Click(content.GetChild(1).Find("ContentBG/Btn").gameObject), "install a downloaded app");
            Xunit.Assert.Equal(i, Installs(app));
        }

        Server.Dispose();
        // The first app has no saved file, so with the server gone its download fails and must be
        // retryable.
        FailedDownloadCanBeRetried(content.GetChild(0).Find("ContentBG/Btn"), Server.Apps[0].Name);
    }

    [Fact]
    public void ThePhonePrizeSignsInOnceADayAfterItsVideo()
    {
        SaveProgress();
        StartGame();
        EnterMainView();
        Tap("Canvas/MainView/Buttons/WinPhoneBtn");
        Assert(EngineHost.Click(Phone + "SignBtn"), "sign");
        // The day's mark is still hidden 0.5 s after the click but shown after 0.8 s in all, so
        // both sides of that delay are checked.
        EngineHost.RunSeconds(0.5f);
        Xunit.Assert.False(Active(Phone + "SignAward/Day1/Plane"));
        EngineHost.RunSeconds(0.3f);
        Assert(Active(Phone + "SignAward/Day1/Plane"), "day marked");
        Xunit.Assert.False(Active(Phone + "SignAward/Day2/Plane"));
        // One sign sets GetPhoneSignNumber to 1 and moves the phone slider to 5 of 100, shown as
        // 5/100.
        Xunit.Assert.Equal(1, MyConstData.GetPhoneSignNumber);
        Xunit.Assert.Equal(5f, SliderOf(Phone + "PhoneSlider").value);
        Xunit.Assert.Equal("5/100", TextOf(Phone + "PhoneSliderText"));
        Xunit.Assert.Equal("已签到", TextOf(Phone + "SignBtn/Title"));
        // Once signed, the button no longer accepts a click.
        Xunit.Assert.False(EngineHost.Click(Phone + "SignBtn"));
    }

    [Fact]
    public void AReturningPlayerWhoSignedTodaySeesTheDaysMarkedAndCannotSign()
    {
        // A saved GetPhoneSignNumber of 3 must mark exactly days 1 to 3 of the seven and leave the
        // button in its signed state.
        SaveProgress(5, ("GetPhoneSignNumber", 3));
        StartGame();
        EnterMainView();
        Tap("Canvas/MainView/Buttons/WinPhoneBtn");
        Xunit.Assert.Equal(new[] { true, true, true, false, false, false, false }, Enumerable.Range(1, 7).Select(d => Active(Phone + "SignAward/Day" + d + "/Plane")));
        Xunit.Assert.Equal("已签到", TextOf(Phone + "SignBtn/Title"));
        Xunit.Assert.False(EngineHost.Click(Phone + "SignBtn"));
    }

    [Fact]
    public void ADrawSpendsADrawStopsOnAPrizeAfterTheVideoAndCreditsItsPiecesThenAsksToLevelUp()
    {
        // Two draws are saved; the loop spends both and the click after it finds none.
        SaveProgress(5, ("PhoneDrawNumber", 2));
        StartGame();
        EnterMainView();
        Tap("Canvas/MainView/Buttons/WinPhoneBtn");
        // Seed 4 rolls 82, 红包碎片*3 on slot Number 6; seed 146 rolls 1, the phone on Number -1.
        foreach ((int seed, string prize, float red) in new[] { (4, "红包碎片*3", 3f), (146, "手机", 3f) })
        {
            UnityEngine.Random.InitState(seed);
            Assert(EngineHost.Click(Phone + "DrawBtn"), "draw");
            // After the two-second spin the prize stays hidden until the video callback is sent to
            // Main Camera.
            EngineHost.RunSeconds(2f);
            Xunit.Assert.False(Active(Phone + "AwardView"));

            Assert(EngineHost.Send("Main Camera", "videoAdCallback"), "video");
            Assert(EngineHost.RunUntil(() => Active(Phone + "AwardView")), "prize " + prize);
            Xunit.Assert.Equal(prize, TextOf(Phone + "AwardView/AwardText"));
            Assert(EngineHost.Click(Phone + "AwardView/Enter"), "take");
            // The 3 red-packet pieces from the first draw are still 3 after the phone draw, and
            // the phone slider stays 0 both times.
            Xunit.Assert.Equal(red, SliderOf(Phone + "RedSlider").value);
            Xunit.Assert.Equal(0f, SliderOf(Phone + "PhoneSlider").value);
        }
        Xunit.Assert.Equal("抽奖次数:0", TextOf(Phone + "DrawNumber"));
        Xunit.Assert.Equal("3/100", TextOf(Phone + "RedSliderText"));

        // With 0 draws the click only logs the level-up hint, and the count stays at 0 instead of
        // going below it.
        Assert(EngineHost.Click(Phone + "DrawBtn"), "no draws left");
        Assert(Logged("请升级获取抽奖次数"), "level up hint");
        Xunit.Assert.Equal(0, MyConstData.PhoneDrawNumber);
    }

    [Fact]
    public void TheAndroidLoginCallbackFillsTheProfileAndOpensTheMainView()
    {
        SaveProgress();
        StartGame(android: true);
        Assert(EngineHost.Click("Canvas/LoadingView/LoginBtn"), "login");
        Assert(Logged("[android] currentActivity.wxLogin()"), "wx login");
        DateTime now = DateTime.Now;
        // The JSON carries the user's id, name and balance and a loginTime of the current day at
        // 09:30:00.
        Assert(EngineHost.Send("Main Camera", "loginCallback", "{\"user\":{\"id\":4321,\"name\":\"小明\",\"accountBalance\":12.5},\"loginTime\":\"" + now.ToString("yyyy-MM-dd") + " 09:30:00\"}"), "send");
        EngineHost.RunFrames(2);
        Assert(Active("Canvas/MainView"), "main view");
        Xunit.Assert.Equal("小明", TextOf("Canvas/MainView/Top/Name"));
        Xunit.Assert.Equal("12.5元", TextOf("Canvas/MainView/Top/Rmb"));
        // The user id 4321 is stored both as UserId and as Notice, and the balance 12.5 is shown
        // followed by the yuan sign.
        Xunit.Assert.Equal((4321, 4321), (MyConstData.UserId, MyConstData.Notice));
        // The login time is split three ways: the day with slashes, the hour kept as the
        // two-character text 09, and the day with dashes.
        Xunit.Assert.Equal((now.ToString("yyyy'/'MM'/'dd"), "09", now.ToString("yyyy-MM-dd")), (MyConstData.ServerTime, MyConstData.CurrentHour, MyConstData.CurrentTimeAcross));
    }

    [Fact]
    public void TheCookieIsKeptAndOnlyTrueSetsAndroidDebug()
    {
        StartGame(android: true);
        EngineHost.Send("Main Camera", "cookieCallback", "sid=42");
        Xunit.Assert.Equal("sid=42", MyConstData.Cookie);
        // Only the text true turns IsAndroidDebug on; false leaves it off.
        EngineHost.Send("Main Camera", "isDebugCallback", "false");
        Xunit.Assert.False(MyConstData.IsAndroidDebug);
        EngineHost.Send("Main Camera", "isDebugCallback", "true");
        Xunit.Assert.True(MyConstData.IsAndroidDebug);
    }

    [Fact]
    public void OsPlatformReadsTheAndroidMajorVersionAndAnswersSevenForAnotherOs()
    {
        string error;
        // Only the major version before the first dot is returned, 9 and then 8 from 8.1.0, each
        // with an empty error. A string that is not Android gives 7 and an error message quoting
        // the whole string.
        SystemInfo.operatingSystem = "Android OS 9 / API-28";
        Xunit.Assert.Equal((9f, ""), (OsPlatform.GetAndroidOsVersion(out error), error));
        SystemInfo.operatingSystem = "Android OS 8.1.0 / API-27";
        Xunit.Assert.Equal((8f, ""), (OsPlatform.GetAndroidOsVersion(out error), error));
        SystemInfo.operatingSystem = "iOS 12.1";
        Xunit.Assert.Equal((7f, "错误的安卓版本信息:iOS 12.1"), (OsPlatform.GetAndroidOsVersion(out error), error));
    }

    [Fact]
    public void InstallApkAsksTheActivityToStartTheInstallerForTheFile()
    {
        // InstallAPK returns true, and the log shows it builds a java.io.File for the path and
        // starts an activity with an Intent.
        Xunit.Assert.True(OsPlatform.InstallAPK("/sdcard/game.apk"));
        Assert(Logged("[android] new java.io.File(/sdcard/game.apk)"), "file");
        Assert(Logged("[android] currentActivity.startActivity(android.content.Intent)"), "installer");
    }

    [Fact]
    public void OfflineTimeIsMeasuredFromTheLastPauseOrQuit()
    {
        OfflineTimeManager offline = new GameObject("Offline").AddComponent<OfflineTimeManager>();
        // Stores LastTime as DateTime.ToBinary text for a moment the given number of minutes in
        // the past.
        void LeftAgo(int minutes) => PlayerPrefs.SetString("LastTime", DateTime.Now.AddMinutes(-minutes).ToBinary().ToString());
        LeftAgo(90);
        // 90 minutes away reads 90 by default and 1 in hours, the 1.5 hours cut to a whole number.
        // In seconds it is 5400, with one more second allowed for the time the test itself takes.
        Xunit.Assert.Equal((90, 1), (offline.GetOfflineTimeToInt(), offline.GetOfflineTimeToInt(TimeType.Hour)));
        Xunit.Assert.InRange(offline.GetOfflineTimeToDouble(TimeType.Second), 5400, 5401);
        // Resuming with Pause(false) keeps the stored time, while pausing and quitting both store
        // the current time, so the offline time drops to 0 seconds.
        EngineHost.Pause(false);
        Xunit.Assert.Equal(90, offline.GetOfflineTimeToInt());
        EngineHost.Pause(true);
        Xunit.Assert.Equal(0, offline.GetOfflineTimeToInt(TimeType.Second));
        LeftAgo(90);
        EngineHost.Quit();
        Xunit.Assert.Equal(0, offline.GetOfflineTimeToInt(TimeType.Second));
    }

    [Fact]
    public void PointRecordsTheAwardOnlyWhenTheDrawnSlotIsEntered()
    {
        // The award is recorded only when the entering collider's GameObject name equals DrawDete:
        // a collider named 4 leaves DrawDeteAward at 0, and one named 3 sets it to 3.
        MyConstData.DrawDete = 3;
        GameObject point = new GameObject("Point");
        point.AddComponent<Point>();
        point.SendMessage("OnTriggerEnter", new GameObject("4").AddComponent<Collider>());
        Xunit.Assert.Equal(0, MyConstData.DrawDeteAward);
        point.SendMessage("OnTriggerEnter", new GameObject("3").AddComponent<Collider>());
        Xunit.Assert.Equal(3, MyConstData.DrawDeteAward);
    }
}
