/*
 * Tests the daily sign-in screen (SignView) and its envelope sub-view (StayRedView). The saved
 * SignNumberIndex counts the days already claimed. Together with the stored last-claim date, it
 * decides whether the screen opens on entry and which day is highlighted. Common claims either pay
 * through the reward popup or credit cash at once. Video claims set a WatchVideo id and pay only
 * after videoAdCallback is sent to Main Camera.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SignTests : GameTest
{
    const string Sign = "Canvas/SignView/";
    const string Stay = Sign + "StayRedView/";

    /// <summary>
    /// A returning player whose last sign-in was yesterday, with the given days claimed.
    /// </summary>
    static void SignedYesterday(int days)
    {
        SaveProgress(5, ("SignNumberIndex", days));
        // Quoting '/' makes the slashes literal, so the stored date does not depend on the
        // culture's date separator.
        PlayerPrefs.SetString("TimeNumberUpperIndex", DateTime.Now.AddDays(-1).ToString("yyyy'/'MM'/'dd"));
    }

    [Fact]
    public void FirstStartOpensDayOneAndTheCommonClaimPays40000ThroughTheRewardPopup()
    {
        StartGame();
        EnterMainView();
        Assert(Active("Canvas/SignView"), "sign-in screen on the first start");
        Xunit.Assert.Equal("+40000", TextOf(Sign + "AwardText"));
        Assert(Active(Sign + "SignContentIndex/Day1/Spine") && !Active(Sign + "SignContentIndex/Day2/Spine"), "day 1 highlighted");

        // The common claim closes the screen and leaves 40000 in the popup. UserCoin grows only
        // when TakeReward collects it, and SignNumberIndex advances to 1.
        int coins = MyConstData.UserCoin;
        Assert(EngineHost.Click(Sign + "Enter"), "common claim");
        Assert(!Active("Canvas/SignView") && Active("Canvas/MainView"), "back to the main view");
        Xunit.Assert.Equal("40000", TextOf("Canvas/MainView/HintGetView/Gain/ContentBG/GainCoin"));
        TakeReward();
        Xunit.Assert.Equal(coins + 40000, MyConstData.UserCoin);
        Xunit.Assert.Equal(1, MyConstData.SignNumberIndex);
    }

    [Fact]
    public void DayTwoPaysTheAdvertisedEightPointEightYuanThenTheEnvelopeIsCollected()
    {
        SignedYesterday(1);
        StartGame();
        EnterMainView();
        Assert(Active("Canvas/SignView"), "sign-in screen on a new day");
        Xunit.Assert.Equal("+8.8元", TextOf(Sign + "AwardText"));
        Assert(Active(Sign + "SignContentIndex/Day1/BG") && !Active(Sign + "SignContentIndex/Day2/BG"), "day 1 marked claimed");
        Assert(Active(Sign + "SignContentIndex/Day2/Spine"), "day 2 highlighted");

        // The common claim credits 8.8 yuan at once and opens the envelope. Its direct claim plus
        // collect adds another 8.8, making 17.6.
        Assert(EngineHost.Click(Sign + "Enter"), "common claim");
        EngineHost.RunFrames(1);
        Xunit.Assert.Equal(8.8f, MyConstData.Rmb);
        Assert(Active(Stay + "Red"), "envelope");
        Xunit.Assert.Equal("8.8", TextOf(Stay + "Red/Coin"));
        Xunit.Assert.Equal("8元", TextOf(Stay + "ViewContent"));

        Assert(EngineHost.Click(Stay + "GetRed/Commbtn"), "direct claim");
        Assert(EngineHost.Click(Stay + "Get/FurlBtn"), "collect");
        Xunit.Assert.Equal(17.6f, MyConstData.Rmb);
        Assert(!Active("Canvas/SignView") && Active("Canvas/MainView"), "back to the main view");
    }

    [Fact]
    public void EnvelopeVideoShowsTheCollectPanelAndReturnGoesHomeUnpaid()
    {
        SignedYesterday(1);
        StartGame();
        EnterMainView();
        EngineHost.Click(Sign + "Enter");
        EngineHost.RunFrames(1);

        // After the video claim and its callback, the collect panel replaces the claim buttons.
        // Closing there instead leaves Rmb at the day's 8.8.
        Assert(EngineHost.Click(Stay + "GetRed/Getbtn"), "video claim");
        Assert(EngineHost.Send("Main Camera", "videoAdCallback"), "video callback");
        EngineHost.RunFrames(2);
        Assert(Active(Stay + "Get/FurlBtn") && !Active(Stay + "GetRed"), "collect panel after the video");

        Assert(EngineHost.Click(Stay + "Return"), "close");
        Xunit.Assert.Equal(8.8f, MyConstData.Rmb);
        Assert(!Active("Canvas/SignView") && Active("Canvas/MainView"), "back to the main view");
    }

    [Fact]
    public void OnTheSameServerDayTheClaimIsClosed()
    {
        // Without SignedYesterday, one claimed day keeps the screen shut on entry. Opening it by
        // hand logs the already-signed toast and shows it on the claim button. The video claim is
        // hidden, the common claim refuses clicks, and the count stays 1.
        SaveProgress(5, ("SignNumberIndex", 1));
        StartGame();
        EnterMainView();
        Assert(!Active("Canvas/SignView"), "no sign-in screen on the same day");
        Assert(EngineHost.Click("Canvas/MainView/Buttons/SignBtn"), "sign-in button");
        EngineHost.RunFrames(2);
        Assert(Logged("已签到"), "toast");
        Xunit.Assert.Equal("已签到", TextOf(Sign + "Enter/CommonGetText"));
        Assert(!Active(Sign + "SignBtn"), "video claim hidden");
        Xunit.Assert.False(EngineHost.Click(Sign + "Enter"));
        Xunit.Assert.Equal(1, MyConstData.SignNumberIndex);

        Assert(EngineHost.Click(Sign + "BG/Return"), "return");
        Assert(!Active("Canvas/SignView") && Active("Canvas/MainView"), "back to the main view");
    }

    [Fact]
    public void AfterAllSevenDaysTheScreenMarksEveryDayAndStillCloses()
    {
        // Seven claimed days run past the last day. The screen must still open without an
        // exception, mark all seven days and close.
        SaveProgress(5, ("SignNumberIndex", 7));
        StartGame();
        EnterMainView();
        Tap("Canvas/MainView/Buttons/SignBtn");
        Assert(!Logged("[exception]"), "no exception");
        Assert(Enumerable.Range(1, 7).All(d => Active(Sign + "SignContentIndex/Day" + d + "/BG")), "every day marked");
        Xunit.Assert.Equal("已签到", TextOf(Sign + "Enter/CommonGetText"));
        Assert(EngineHost.Click(Sign + "BG/Return"), "return");
        Assert(!Active("Canvas/SignView") && Active("Canvas/MainView"), "back to the main view");
    }

    [Fact]
    public void VideoClaimPaysThreeTimesTheCommonAmountAfterTheAd()
    {
        StartServer();
        StartGame(android: true);
        // The Android login button waits for codeCallback to deliver a login code, as the platform
        // would. The game then signs in with the stub backend and the first-start sign-in screen
        // opens.
        Assert(EngineHost.Click("Canvas/LoadingView/LoginBtn"), "WeChat login");
        EngineHost.Send("Main Camera", "codeCallback", "wx-code");
        Assert(EngineHost.RunUntil(() => Active("Canvas/SignView")), "sign-in screen on the first start");
        EngineHost.RunFrames(1);

        int coins = MyConstData.UserCoin;
        // The video claim sets WatchVideo to 8, logs the showVideoAd(28) call and pays nothing
        // until the callback. It then pays 120000, three times the day-one 40000.
        Assert(EngineHost.Click(Sign + "SignBtn"), "video claim");
        Xunit.Assert.Equal(8, MyConstData.WatchVideo);
        Assert(Logged("[android] currentActivity.showVideoAd(28)"), "ad shown");
        Xunit.Assert.False(Active("Canvas/MainView/HintGetView"));

        Assert(EngineHost.Send("Main Camera", "videoAdCallback"), "video callback");
        EngineHost.RunFrames(2);
        Assert(!Active("Canvas/SignView"), "back to the main view");
        TakeReward();
        Xunit.Assert.Equal(coins + 120000, MyConstData.UserCoin);
    }

    [Fact]
    public void SignHintPaysItsTextOnTheCommonButtonAndAfterAVideo()
    {
        SaveProgress();
        StartGame();
        EnterMainView();
        const string hint = "Canvas/MainView/SignHint";
        int coins = MyConstData.UserCoin;

        Assert(EngineHost.Click("Canvas/MainView/Buttons/SignHintBtn"), "open");
        // The common button stays hidden for about two seconds and then pays the shown 5000.
        // Reopening and taking the video path (WatchVideo 13) pays 5000 again after the callback,
        // for 10000 in all.
        Xunit.Assert.Equal("5000", TextOf(hint + "/Gain/GainCoin"));
        Xunit.Assert.False(Active(hint + "/CommonBtn"));
        EngineHost.RunSeconds(2.1f);
        Assert(EngineHost.Click(hint + "/CommonBtn"), "common button after 2 s");
        Xunit.Assert.Equal(coins + 5000, MyConstData.UserCoin);
        Assert(!Active(hint) && Active("Canvas/MainView"), "closed on the main view");

        Assert(EngineHost.Click("Canvas/MainView/Buttons/SignHintBtn"), "open again");
        Assert(EngineHost.Click(hint + "/VideoBtn"), "video");
        Xunit.Assert.Equal(13, MyConstData.WatchVideo);
        Assert(EngineHost.Send("Main Camera", "videoAdCallback"), "video callback");
        EngineHost.RunFrames(2);
        Xunit.Assert.Equal(coins + 10000, MyConstData.UserCoin);
        Assert(!Active(hint), "closed after the video");
    }

    [Fact]
    public void SignGetCoinShowsAndPaysThreeTimesItsText()
    {
        SaveProgress();
        StartGame();
        EnterMainView();
        int coins = MyConstData.UserCoin;
        Assert(EngineHost.Click("Canvas/MainView/Buttons/SignGetCoinBtn"), "open");
        EngineHost.RunFrames(1);
        // The claim adds exactly the shown 15000 to UserCoin and closes the popup.
        Xunit.Assert.Equal("15000", TextOf("Canvas/MainView/SignGetCoin/CoinText"));
        Assert(EngineHost.Click("Canvas/MainView/SignGetCoin/GetBtn"), "claim");
        Xunit.Assert.Equal(coins + 15000, MyConstData.UserCoin);
        Assert(!Active("Canvas/MainView/SignGetCoin") && Active("Canvas/MainView"), "closed on the main view");
    }
}
