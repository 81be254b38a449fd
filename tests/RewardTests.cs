/*
 * Covers the reward popup (HintGetView) and the main view's reward features against the game's
 * globals in MyConstData. Where a test starts it, the stub backend also keeps an account whose
 * cash is held in cents. Each test enters the main view through Enter, then triggers a feature by
 * tapping or by calling Global directly. It plays the platform's part by sending videoAdCallback
 * or pickUpTypeCallback to Main Camera. It then checks labels, the clones spawned under Rain, and
 * the coin and cash totals. Random.InitState seeds make the wheel, smash-box and envelope draws
 * repeatable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The reward popup, the lucky wheel, the red-packet rain, the coin rain and the main view's small popups.</summary>
public class RewardTests : GameTest
{
    const string Main = "Canvas/MainView/", Popup = Main + "HintGetView/", Wheel = "Canvas/DrawView/", RainView = "Canvas/RedRainView/";

    /// <summary>
    /// Tests that read BackendCents pass server: true. The saved keys are written on top of level-5
    /// progress before the game starts.
    /// </summary>
    void Enter(bool server = false, params (string, int)[] saved)
    {
        if (server)
        {
            StartServer();
        }
        SaveProgress(5, saved);
        StartGame();
        EnterMainView();
    }

    /// <summary>
    /// Unlike a bare EngineHost.Click, a refused click fails the test with the path in the message.
    /// </summary>
    static void Click(string path) => Assert(EngineHost.Click(path), "click " + path);

    /// <summary>
    /// Opens the reward popup for the amount given as text and the type, where the tests use 1 for
    /// coins and 2 for cash. One frame then lets the popup fill in before it is read.
    /// </summary>
    static void Award(string count, int type)
    {
        Global.Instance.StartAwardStream(count, type, true, 2);
        EngineHost.RunFrames(1);
    }

    /// <summary>
    /// The stub account's cash in cents, so 3.5 yuan reads as 350.
    /// </summary>
    int BackendCents() => Server.Accounts.Find(MyConstData.UserId).Rmb;

    /// <summary>
    /// Builds a list copy of the children in index order, so later changes to the hierarchy do not
    /// alter it.
    /// </summary>
    static List<GameObject> Kids(string path)
    {
        Transform parent = EngineHost.Find(path).transform;
        return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).gameObject).ToList();
    }

    static string[] Children(string path) => Kids(path).Select(g => g.name).ToArray();

    [Fact]
    public void AwardStreamShowsCashInYuanOrCoinsAndTheCommonButtonPaysIt()
    {
        Enter(server: true);
        // Cash type 2 shows the Title. TakeReward credits 3.5 locally at once, but the popup
        // closes only after the backend answers with 350 cents recorded.
        Award("3.5", 2);
        Assert(Active(Popup + "Title") && TextOf(Popup + "Gain/ContentBG/GainCoin") == "3.5", "cash popup");
        TakeReward();
        Xunit.Assert.Equal(3.5f, MyConstData.Rmb);
        Assert(EngineHost.RunUntil(() => !Active(Popup)), "popup closes on the backend's answer");
        Xunit.Assert.Equal(350, BackendCents());
        EngineHost.RunSeconds(0.5f);
        // Half a second after paying cash, the Rain container holds only Coin clones.
        Assert(Children(Main + "Rain").Length > 0 && Children(Main + "Rain").All(n => n == "Coin(Clone)"), "coin rain");

        Award("500", 1);
        // Coin type 1 hides the Title, and paying it closes the popup at once without waiting on
        // the backend.
        Assert(!Active(Popup + "Title") && TextOf(Popup + "Gain/ContentBG/GainCoin") == "500", "coin popup");
        TakeReward();
        Xunit.Assert.Equal(500, MyConstData.UserCoin);
        Xunit.Assert.False(Active(Popup));
    }

    [Fact]
    public void VideoButtonPaysDoubleOnceAfterTheVideo()
    {
        Enter(server: true);
        Award("1.5", 2);
        // The video button sets WatchVideo to 12, the id the ad callback dispatches on. The
        // callback then pays twice the shown 1.5: 3 yuan locally and 300 cents on the backend.
        Click(Popup + "VideoBtn");
        Xunit.Assert.Equal(12, MyConstData.WatchVideo);
        EngineHost.Send("Main Camera", "videoAdCallback");
        Assert(EngineHost.RunUntil(() => !Active(Popup)), "popup closes on the backend's answer");
        Xunit.Assert.Equal(3f, MyConstData.Rmb);
        Xunit.Assert.Equal(300, BackendCents());

        Award("500", 1);
        Click(Popup + "VideoBtn");
        EngineHost.Send("Main Camera", "videoAdCallback");
        // For coins, the doubled 1000 arrives within ten frames.
        EngineHost.RunFrames(10);
        Xunit.Assert.Equal(1000, MyConstData.UserCoin);
        Xunit.Assert.False(Active(Popup));
    }

    [Fact]
    public void GameRainDropsRedPacketsForThreeSecondsThenHides()
    {
        Enter();
        // Set before GameRain; at 1 the test expects only DrawRed clones to fall.
        MyConstData.DrawCoinIndexRed = 1;
        Global.GameRain();
        EngineHost.RunSeconds(1f);
        string[] drops = Children(Main + "Rain");
        Assert(drops.Length >= 5 && drops.All(n => n == "DrawRed(Clone)"), "red packets fall");
        // One second plus 2.1 more passes the roughly three-second rain, after which Rain is
        // hidden.
        EngineHost.RunSeconds(2.1f);
        Xunit.Assert.False(Active(Main + "Rain"));
    }

    [Fact]
    public void WheelSpinsStopsOnAPrizeSlotAndPaysItThroughThePopup()
    {
        Enter(saved: ("DrawNumber", 10));
        Tap(Main + "Buttons/DrawBtn");
        Xunit.Assert.Equal("剩余次数:10", TextOf(Wheel + "DrawNumberText"));
        UnityEngine.Random.InitState(2); // draws 78: the small-coins slot
        // Spinning takes one of the ten draws at once. The button then refuses clicks until the
        // prize popup appears.
        Click(Wheel + "DrawBtn");
        Xunit.Assert.Equal(9, MyConstData.DrawNumber);
        Assert(Active(Wheel + "Spine") && !EngineHost.Click(Wheel + "DrawBtn"), "spinning, button off");
        Assert(EngineHost.RunUntil(() => Active(Popup)), "prize popup");
        Vector3 up = EngineHost.Find(Wheel + "DrawContent").transform.up;
        // Slots are 60 degrees apart, so slot 4 sits at 4 × 60 = 240 degrees about the z axis. The
        // 10.5-degree slack allows for where inside the slot the wheel stops.
        Assert(Vector3.Angle(up, Quaternion.Euler(0, 0, 4 * 60) * Vector3.up) <= 10.5f, "stopped on slot 4");
        int coins = MyConstData.TaskShakeCoin;
        Assert(coins >= 50000 && coins < 100000 && TextOf(Popup + "Gain/ContentBG/GainCoin") == coins.ToString(), "small coins shown");
        // While the popup shows, MainView sits above DrawView in sibling order. After paying,
        // DrawView is raised back in front and spins again.
        Assert(EngineHost.Find(Main).transform.GetSiblingIndex() > EngineHost.Find(Wheel).transform.GetSiblingIndex(), "popup over the wheel");
        TakeReward();
        Xunit.Assert.Equal(coins, MyConstData.UserCoin);
        Assert(EngineHost.Find(Wheel).transform.GetSiblingIndex() > EngineHost.Find(Main).transform.GetSiblingIndex(), "the wheel in front again");
        Assert(EngineHost.Click(Wheel + "DrawBtn"), "wheel usable again");
    }

    [Fact]
    public void WheelWithNoSpinsLeftAsksForAVideoThatAddsASpin()
    {
        Enter();
        Tap(Main + "Buttons/DrawBtn");
        // With no spins left on Android, the draw button asks for a video: WatchVideo becomes 1
        // and the showVideoAd(24) call is logged. The callback for id 1 then adds one spin.
        Application.platform = RuntimePlatform.Android;
        Click(Wheel + "DrawBtn");
        Assert(MyConstData.WatchVideo == 1 && Logged("showVideoAd(24)"), "video asked");
        EngineHost.Send("Main Camera", "videoAdCallback");
        EngineHost.RunFrames(1);
        Xunit.Assert.Equal("剩余次数:1", TextOf(Wheel + "DrawNumberText"));
    }

    [Fact]
    public void WheelRulesOpenAndCloseAndReturnLeaves()
    {
        Enter();
        Tap(Main + "Buttons/DrawBtn");
        // The rules panel opens and closes inside DrawView. Return then leaves the wheel for the
        // main view.
        Click(Wheel + "GameRule");
        Assert(Active(Wheel + "Rule"), "rules open");
        Click(Wheel + "Rule/BG/Return");
        Assert(!Active(Wheel + "Rule"), "rules closed");
        Click(Wheel + "Return");
        Assert(!Active("Canvas/DrawView") && Active("Canvas/MainView"), "back to the main view");
    }

    [Fact]
    public void RedRainCountsDownCollectsClickedEnvelopesAndPaysATenth()
    {
        // The first pass clicks every envelope it sees; the second stops after two. Each pass must
        // pay a tenth of a yuan per click, so two taps pay 0.2.
        Enter();
        // The second rain of the session pays only its own two taps.
        foreach (int most in new[] { 100, 2 })
        {
            // before isolates this pass's payout. end bounds the envelope loop at 40 s of game
            // time.
            float before = MyConstData.Rmb, end = Time.time + 40;
            Tap(Main + "Buttons/RedRainBtn");
            // Tapping the rain button asks for video 2, and the callback starts the countdown.
            Xunit.Assert.Equal(2, MyConstData.WatchVideo);
            EngineHost.Send("Main Camera", "videoAdCallback");
            Image count = EngineHost.Find(RainView + "Loading/LoadingTime").GetComponent<Image>();
            // Each countdown sprite is checked midway through its one-second step: 3, 2, 1 and Go
            // at 0.5, 1.5, 2.5 and 3.5 s.
            foreach (string step in new[] { "3", "2", "1", "Go" })
            {
                EngineHost.RunSeconds(0.5f);
                Assert(Active(RainView + "Loading") && count.sprite.name == step, "countdown " + step);
                EngineHost.RunSeconds(0.5f);
            }
            // At 4.5 s the countdown overlay is gone and envelopes start falling.
            EngineHost.RunSeconds(0.5f);
            Xunit.Assert.False(Active(RainView + "Loading"));
            HashSet<GameObject> clicked = new HashSet<GameObject>();
            // Every half second, each envelope under RedContent that has not been clicked yet is
            // clicked, up to most in total. The loop runs until the RedView result panel appears.
            while (!Active(RainView + "RedView"))
            {
                foreach (GameObject red in Kids(RainView + "RedContent"))
                {
                    if (clicked.Count < most && clicked.Add(red))
                    {
                        Assert(EngineHost.Click(red), "envelope");
                    }
                }
                EngineHost.RunSeconds(0.5f);
                Assert(Time.time < end, "rain ends");
            }
            EngineHost.RunFrames(1);
            // Over the roughly 20-second rain, at least min(most, 35) and at most 41 envelopes
            // must have been clicked. That means 35 or more with no cap, and exactly 2 with most =
            // 2.
            Assert(clicked.Count >= Math.Min(most, 35) && clicked.Count <= 41, clicked.Count + " envelopes in 20 s");
            float cash = clicked.Count / 10f;
            // cash.ToString() gives the label's format, so 2 clicks show 0.2.
            Xunit.Assert.Equal(cash.ToString(), TextOf(RainView + "RedView/Get/Coin"));
            Click(RainView + "RedView/Red/GetRed");
            // GetRed opens the envelope. FurlRed credits its cash and returns to the main view
            // with its coin rain.
            Assert(EngineHost.RunUntil(() => Active(RainView + "RedView/Get")), "opened");
            Click(RainView + "RedView/Get/FurlRed");
            Xunit.Assert.Equal(cash, MyConstData.Rmb - before, 3);
            Assert(!Active("Canvas/RedRainView") && Active(Main + "Rain"), "back to the main view's rain");
        }
    }

    [Fact]
    public void SmashBoxFillsWithClicksAndPaysAtThreeQuarters()
    {
        Enter();
        Tap(Main + "Buttons/SmashBoxBtn");
        UnityEngine.Random.InitState(1); // draws 25: coins
        // Each click adds 0.15. Four clicks reach 0.6 and pay nothing; the fifth reaches 0.75 and
        // pays 100000..249999 coins through the popup.
        for (int i = 0; i < 4; i++)
        {
            Click(Main + "SmashBox/EnterBtn");
        }
        Assert(Active(Main + "SmashBox") && !Active(Popup), "0.6 is not enough");
        Click(Main + "SmashBox/EnterBtn");
        int coins = MyConstData.TaskShakeCoin;
        Assert(!Active(Main + "SmashBox") && Active(Popup) && coins >= 100000 && coins < 250000, "coins at 0.75");
        Xunit.Assert.Equal(coins.ToString(), TextOf(Popup + "Gain/ContentBG/GainCoin"));
    }

    [Fact]
    public void OneAwardPaysEighteenEightyEightThenOpensTheSignInScreen()
    {
        Enter(server: true);
        Tap(Main + "Buttons/OneAwardBtn");
        // Claiming sets GetRedRainLoadSign to 1. After TakeReward pays 18.88, the sign-in screen
        // opens and the flag is back at 0.
        Click(Main + "OneAward/GetAward");
        Assert(!Active(Main + "OneAward") && Active(Popup + "Title"), "cash popup");
        Xunit.Assert.Equal("18.88", TextOf(Popup + "Gain/ContentBG/GainCoin"));
        Xunit.Assert.Equal(1, MyConstData.GetRedRainLoadSign);
        TakeReward();
        Xunit.Assert.Equal(18.88f, MyConstData.Rmb);
        Assert(EngineHost.RunUntil(() => Active("Canvas/SignView")), "sign-in screen");
        Xunit.Assert.Equal(0, MyConstData.GetRedRainLoadSign);
    }

    [Fact]
    public void PersonHintPaysItsCoinsOrDoubleAfterItsVideoButton()
    {
        Enter();
        // The preset TaskShakeCoin is the hint's amount. The common button pays 300 and starts the
        // coin rain. The video button sets WatchVideo to 9 and pays 600 more within 0.6 s, with no
        // callback sent, for 900 in all.
        MyConstData.TaskShakeCoin = 300;
        Tap(Main + "Buttons/PersonHintBtn");
        Xunit.Assert.Equal("300", TextOf(Main + "PersonHint/Coin"));
        Click(Main + "PersonHint/CommonBtn");
        Assert(MyConstData.UserCoin == 300 && !Active(Main + "PersonHint") && Active(Main + "Rain"), "common pays");
        Tap(Main + "Buttons/PersonHintBtn");
        Click(Main + "PersonHint/VideoBtn");
        Xunit.Assert.Equal(9, MyConstData.WatchVideo);
        EngineHost.RunSeconds(0.6f);
        Assert(MyConstData.UserCoin == 900 && !Active(Main + "PersonHint"), "video pays double");
    }

    [Fact]
    public void StayRedOffersHalfToTwoYuanAndFurlCreditsItThroughTheBackend()
    {
        Enter(server: true);
        // Seeds the offer draw, which must land in 0.5..2 yuan and be echoed with 元 in
        // ViewContent.
        UnityEngine.Random.InitState(1);
        Tap(Main + "Buttons/StayRedBtn");
        float cash = float.Parse(TextOf(Main + "StayRed/Red/Coin"));
        Assert(cash >= 0.5f && cash <= 2f && TextOf(Main + "StayRed/ViewContent") == cash + "元", "offer " + cash);
        Click(Main + "StayRed/GetRed/Commonbtn");
        Click(Main + "StayRed/Get/FurlBtn");
        Assert(EngineHost.RunUntil(() => !Active(Main + "StayRed")), "closes on the backend's answer");
        EngineHost.RunSeconds(0.5f);
        Xunit.Assert.Equal(cash, MyConstData.Rmb);
        // The backend stores the cash rounded to cents; for example 1.23 yuan becomes
        // (int)Math.Round(123.0) = 123.
        Xunit.Assert.Equal((int)Math.Round(cash * 100), BackendCents());
        Assert(Children(Main + "Rain").Length > 0 && Children(Main + "Rain").All(n => n == "DrawRed(Clone)"), "red packet rain");
    }

    [Fact]
    public void OnClickGetCoinAddsEveryTwoSecondsUpToItsCap()
    {
        Enter();
        Tap(Main + "Buttons/OnClickGetCoinBtn");
        // 2.05 s passes the first two-second tick with slack, and each tick adds 100. Another 64 s
        // is about 32 ticks, 3200 uncapped, so the 3000 cap has been hit. A further 4.1 s must
        // leave the count unchanged, and the final value is saved to TimeAddIndexCoinSave.
        EngineHost.RunSeconds(2.05f);
        Assert(TextOf(Main + "OnClickGetCoin/UpperCount") == "3000" && TextOf(Main + "OnClickGetCoin/Count") == "100", "first tick");
        EngineHost.RunSeconds(2.05f);
        Xunit.Assert.Equal("200", TextOf(Main + "OnClickGetCoin/Count"));
        EngineHost.RunSeconds(64f);
        string capped = TextOf(Main + "OnClickGetCoin/Count");
        EngineHost.RunSeconds(4.1f);
        Assert(int.Parse(capped) >= 3000 && TextOf(Main + "OnClickGetCoin/Count") == capped, "stops at the cap: " + capped);
        Xunit.Assert.Equal(int.Parse(capped), MyConstData.TimeAddIndexCoinSave);
    }

    [Fact]
    public void AndroidCallbacksSetEachVideoFlagAndPayTheListedAwardSources()
    {
        StartGame();
        // Each pair is a WatchVideo id and the flag videoAdCallback must set for it. Id 1 is
        // checked instead by DrawNumber reaching 1.
        var flags = new (int, Func<bool>)[]
        {
            (3, () => MyConstData.PhoneNumberVideo), (4, () => MyConstData.BuyHouseVideo), (5, () => MyConstData.MainStayVideoAward),
            (7, () => MyConstData.FiveVideoAward), (8, () => MyConstData.SignVideo), (10, () => MyConstData.DrawBoolNumber),
            (12, () => MyConstData.MainVideoAward), (13, () => MyConstData.SignVideoAward), (14, () => MyConstData.SignStayVideoAward),
            (1, () => MyConstData.DrawNumber == 1),
        };
        foreach ((int video, Func<bool> flag) in flags)
        {
            MyConstData.WatchVideo = video;
            EngineHost.Send("Main Camera", "videoAdCallback");
            Assert(flag(), "WatchVideo " + video);
        }

        // These are the base amounts the pick-up callback pays from.
        MyConstData.TaskShakeCoin = 100;
        MyConstData.DrawRedAward = 1.5f;
        // Zeroes both totals and sets the award source, then sends the kind. It requires exactly
        // the given coins and cash.
        void Pick(string kind, int source, int coins, float rmb)
        {
            MyConstData.UserCoin = 0;
            MyConstData.Rmb = 0;
            MyConstData.AndroidAwardNumberMoney = source;
            EngineHost.Send("Main Camera", "pickUpTypeCallback", kind);
            Assert(MyConstData.UserCoin == coins && MyConstData.Rmb == rmb, kind + " from source " + source);
        }
        // For these sources, kind 11 pays 100 coins and kind 21 pays 200, which is one and two
        // times TaskShakeCoin.
        foreach (int source in new[] { 1, 2, 3, 4, 5, 6, 8, 9, 10, 11, 13, 14, 16 })
        {
            Pick("11", source, 100, 0);
            Pick("21", source, 200, 0);
        }
        // Source 7 pays nothing for 11 but DrawRedAward's 1.5 yuan for 12. Kind 22 pays twice
        // DrawRedAward, 3 yuan, for sources 7, 12 and 15, and nothing for source 1.
        Pick("11", 7, 0, 0);
        Pick("12", 7, 0, 1.5f);
        foreach (int source in new[] { 7, 12, 15 })
        {
            Pick("22", source, 0, 3f);
        }
        Pick("22", 1, 0, 0);
    }
}
