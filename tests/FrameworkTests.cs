/*
 * Checks the ContextManager view stack, the server notice handlers and the reward popup. ProbeView
 * writes every lifecycle call into one shared static list, which the stack test clears before
 * comparing it with the full expected order. Notices reach Global.onNotify as s2c frames that
 * Notice builds from a protobuf message.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf;
using MoleMole;
using Pblogic;
using UnityEngine;
using Xunit;

/// <summary>
/// A view that records what the screen stack does to it (prefabs View/ProbeA and View/ProbeB).
/// </summary>
public class ProbeView : BaseView
{
    /// <summary>
    /// Static and shared by every ProbeView, so entries from earlier runs remain until it is
    /// cleared.
    /// </summary>
    public static List<string> Calls = new List<string>();

    void Awake() { Calls.Add(name + ".Awake"); }
    void Start() { Calls.Add(name + ".Start"); }
    public override void OnEnter(BaseContext context) { Calls.Add(name + ".OnEnter"); }
    public override void OnExit(BaseContext context) { Calls.Add(name + ".OnExit"); }
    public override void OnPause(BaseContext context) { Calls.Add(name + ".OnPause"); }
    public override void OnResume(BaseContext context) { Calls.Add(name + ".OnResume"); }
}

public class FrameworkTests : GameTest
{
    [Fact]
    public void TheStackPausesEntersExitsAndResumesAndAKeptViewStartsOnce()
    {
        ProbeView.Calls.Clear();
        // The views are looked up under a GameObject tagged Canvas, so one is created before the
        // first push.
        new GameObject("Canvas").tag = "Canvas";
        BaseContext a = new BaseContext(new UIType("View/ProbeA"));
        BaseContext b = new BaseContext(new UIType("View/ProbeB"));
        ContextManager.Instance.Push(a);
        EngineHost.RunFrames(1);
        Singleton<ContextManager>.Instance.Push(b);
        EngineHost.RunFrames(1);
        // Pop exits B and resumes A; B is only deactivated, and the second push of b reuses it, so
        // B gets OnEnter again with no new Awake or Start.
        ContextManager.Instance.Pop();
        Xunit.Assert.False(Active("Canvas/ProbeB"));
        Xunit.Assert.True(Active("Canvas/ProbeA"));
        ContextManager.Instance.Push(b);
        EngineHost.RunFrames(1);
        Xunit.Assert.True(Active("Canvas/ProbeB"));
        // Awake runs while the instance still carries the (Clone) suffix and OnEnter after it is
        // renamed; Start comes after OnEnter, since Unity runs Start later than the push that
        // created the view.
        Xunit.Assert.Equal(new[] { "ProbeA(Clone).Awake", "ProbeA.OnEnter", "ProbeA.Start", "ProbeA.OnPause", "ProbeB(Clone).Awake", "ProbeB.OnEnter", "ProbeB.Start",
            "ProbeB.OnExit", "ProbeA.OnResume", "ProbeA.OnPause", "ProbeB.OnEnter" }, ProbeView.Calls);
    }

    [Fact]
    public void NoticesFillTheProfileAndThePaddedServerDay()
    {
        Global.onNotify(Notice(CMD.CMD_NOTICE_PLAYER_INFO, new PlayerInfoS2C { Userid = 10042, Username = "玩家", Level = 7, Coin = 900, TimesAd = 3, Rmb = 1250 }));
        Xunit.Assert.Equal(10042, MyConstData.Notice);
        Xunit.Assert.Equal("玩家", MyConstData.UserName);
        Xunit.Assert.Equal(7, MyConstData.Level);
        Xunit.Assert.Equal(900, MyConstData.UserCoin);
        Xunit.Assert.Equal(3, MyConstData.LookVideoIndex);
        // Rmb 1250 is shown as 12.5, a hundredth of the received value.
        Xunit.Assert.Equal("12.5", MyConstData.RmbStr);

        long ms = new DateTimeOffset(new DateTime(2027, 3, 5, 9, 30, 0, DateTimeKind.Local)).ToUnixTimeMilliseconds();
        Global.onNotify(Notice(CMD.CMD_NOTICE_TIMESTAMP, new TimestampS2C { TimestampMs = (ulong)ms }));
        Xunit.Assert.Equal("2027/03/05", MyConstData.ServerTime);
        // Month and day come out zero-padded, while the hour is 9 without padding.
        Xunit.Assert.Equal("9", MyConstData.CurrentHour);
        Xunit.Assert.Equal("2027-03-05", MyConstData.CurrentTimeAcross);
    }

    [Fact]
    public void TheRewardPopupShowsCoinsOrCashInYuan()
    {
        SaveProgress();
        StartGame();
        EnterMainView();
        Global.Instance.StartAwardStream("1500", 1, true, 2);
        Assert(Active("Canvas/MainView/HintGetView"), "reward popup");
        Xunit.Assert.Equal("1500", TextOf("Canvas/MainView/HintGetView/Gain/ContentBG/GainCoin"));
        Xunit.Assert.False(Active("Canvas/MainView/HintGetView/Title"));

        Global.PopOpenSetActive(EngineHost.Find("Canvas/MainView/HintGetView"));
        Global.Instance.StartAwardStream("3.5", 2, true, 2);
        // A cash award of 3.5 sets RedandCoin to 1 and TaskShakeCoin to 350 (3.5 × 100), and shows
        // the title that the coin award kept hidden.
        Xunit.Assert.Equal(1, MyConstData.RedandCoin);
        Xunit.Assert.Equal(350, MyConstData.TaskShakeCoin);
        Xunit.Assert.Equal("3.5", TextOf("Canvas/MainView/HintGetView/Gain/ContentBG/GainCoin"));
        Xunit.Assert.True(Active("Canvas/MainView/HintGetView/Title"));
    }

    static s2c Notice(ushort cmd, IMessage message)
    {
        return new s2c { cmd = cmd, data = message.ToByteArray() };
    }
}
