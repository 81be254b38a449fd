/*
 * Exercises the person center screen through the shared GameTest helpers. Each test saves
 * progress, starts the game and enters the main view, then opens the screen, optionally tapping
 * one of its buttons. It then checks labels, active flags and game globals. The wallet tests drive
 * the withdrawal sign-in panel, whose reward boxes are the children of its Content object. The
 * withdrawal test also checks the stub backend's account.
 */
using Stubs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PersonCenterTests : GameTest
{
    const string View = "Canvas/PersonCenterView/";
    const string Wallet = View + "DespostWalletCoinView/";

    /// <summary>
    /// Taps the main view's person center button, then, when button is given, a control inside the
    /// screen by its path relative to View. Passing null only opens the screen.
    /// </summary>
    void Open(string button = null)
    {
        Tap("Canvas/MainView/Buttons/PersonCenterBtn");
        if (button != null)
        {
            Tap(View + button);
        }
    }

    /// <summary>
    /// Zero-based by child order under the wallet's Content object. The sign-in tests read the
    /// Button's enabled flag to tell locked boxes from unlocked ones.
    /// </summary>
    static Button Box(int i)
    {
        return EngineHost.Find(Wallet + "Content").transform.GetChild(i).GetComponent<Button>();
    }

    [Fact]
    public void ShowsNameLevelInviteCodeCashAndShareProgress()
    {
        StartServer();
        // Signs the stub account in under the same device id the game uses, so the game later
        // loads this account. Its Rmb of 350 cents shows as ￥3.5.
        Account me = Server.Accounts.SignIn("device:" + SystemInfo.deviceUniqueIdentifier, out _);
        me.Rmb = 350;
        SaveProgress(7);
        // Share progress is stored as a percent: 40 yields the 40% label and a slider fill of 0.4.
        PlayerPrefs.SetFloat("SharemoneyProgerss", 40f);
        StartGame();
        EnterMainView();
        Open();
        Xunit.Assert.Equal(me.Username, TextOf(View + "Name"));
        Xunit.Assert.Equal("Lv.7", TextOf(View + "Level"));
        Xunit.Assert.Equal("邀请码:" + me.UserId, TextOf(View + "Notice"));
        Xunit.Assert.Equal("￥3.5", TextOf(View + "Coin"));
        Xunit.Assert.Equal("我的分红楼进度40%", TextOf(View + "ShareProgreeText"));
        Xunit.Assert.Equal(0.4f, EngineHost.Find(View + "Slider").GetComponent<Image>().fillAmount, 3);
    }

    [Fact]
    public void ADoneTaskPaysCoinsThroughTheRewardPopupOnce()
    {
        // Five shares complete the share task (5/5). Four red-packet claims leave the red task one
        // short, so its button opens no popup and only the share task pays.
        SaveProgress(5, ("GrandShareNumber", 5), ("GrandGetRedNumber", 4));
        StartGame();
        EnterMainView();
        Open();
        Xunit.Assert.Equal("当日累计分享次数（5/5）", TextOf(View + "ShareTask/Content"));
        EngineHost.Click(View + "RedTask/ShareRed");
        Xunit.Assert.False(Active("Canvas/MainView/HintGetView"), "a task at 4 of 5 pays nothing");
        Assert(EngineHost.Click(View + "ShareTask/UpgrdRed"), "task button");
        Assert(Active("Canvas/MainView/HintGetView"), "reward popup");
        int coins = int.Parse(TextOf("Canvas/MainView/HintGetView/Gain/ContentBG/GainCoin"));
        // The coin amount is random, so the test only bounds it to 15000..24999.
        Xunit.Assert.InRange(coins, 15000, 24999);
        Xunit.Assert.Equal("已领取", TextOf(View + "ShareTask/UpgrdRed/Text"));
        // After paying, the task button refuses further clicks.
        Xunit.Assert.False(EngineHost.Click(View + "ShareTask/UpgrdRed"), "paid once");
        // Waits past two seconds before clicking the popup's common button. The coins reach
        // UserCoin only on that click.
        EngineHost.RunSeconds(2.1f);
        Assert(EngineHost.Click("Canvas/MainView/HintGetView/CommonBtn"), "common button");
        Xunit.Assert.Equal(coins, MyConstData.UserCoin);
    }

    [Fact]
    public void RuleOpensTheTipsScreenAndReturnComesBack()
    {
        SaveProgress();
        StartGame();
        EnterMainView();
        Open("Rule");
        Assert(Active("Canvas/StrategyView"), "tips screen");
        Assert(EngineHost.Click("Canvas/StrategyView/BG/Return"), "return");
        Xunit.Assert.False(Active("Canvas/StrategyView"));
        Assert(Active("Canvas/PersonCenterView"), "person center again");
    }

    [Fact]
    public void TheSoundSwitchTurnsTheCanvasAudioOffAndOn()
    {
        SaveProgress();
        StartGame();
        EnterMainView();
        Open("Set");
        // Sound is the AudioSource on the object tagged Canvas. The switch label reads 开 while
        // audio is off and 关 while it is on.
        AudioSource audio = GameObject.FindGameObjectWithTag("Canvas").GetComponent<AudioSource>();
        Assert(EngineHost.Click(View + "SetView/Source"), "switch");
        Xunit.Assert.False(audio.enabled);
        Xunit.Assert.Equal("开", TextOf(View + "SetView/Source/Text"));
        EngineHost.Click(View + "SetView/Source");
        Xunit.Assert.True(audio.enabled);
        Xunit.Assert.Equal("关", TextOf(View + "SetView/Source/Text"));
    }

    [Fact]
    public void TheCopyButtonPutsTheInviteCodeOnTheClipboard()
    {
        SaveProgress();
        StartGame();
        EnterMainView();
        Open("CopyText");
        // Contains allows extra text around the invite code on the clipboard.
        Xunit.Assert.Contains("1002368", GUIUtility.systemCopyBuffer);
    }

    [Fact]
    public void TheRealNameFormRefusesAnEmptyNameOrIdNumberAndClosesOnBoth()
    {
        SaveProgress();
        StartGame();
        EnterMainView();
        Open("PhoneBound");
        const string Form = View + "RealNameView/";
        // Submitting with both fields empty logs the name prompt and keeps the form open. With a
        // name but no id number, the id prompt is logged instead. With both fields filled, the
        // form closes.
        EngineHost.Click(Form + "EnterBtn");
        Assert(Logged("请输入你的姓名") && Active(View + "RealNameView"), "name refused");
        EngineHost.Type(Form + "Name", "张三");
        EngineHost.Click(Form + "EnterBtn");
        Assert(Logged("请输入你的身份证号") && Active(View + "RealNameView"), "id number refused");
        EngineHost.Type(Form + "IdNumber", "110101199003070011");
        EngineHost.Click(Form + "EnterBtn");
        Xunit.Assert.False(Active(View + "RealNameView"));
    }

    /// <summary>
    /// Each row gives the saved count, the 1-based position of the box that one more sign-in
    /// enables, the 0-based index of the box whose title changes, and the expected title. Traced: 4
    /// becomes 5, child index 2 turns on and Box1 reads 0.5元. 6 becomes 7, index 3 turns on and
    /// Box2 reads 1元. 9 becomes 10, index 4 turns on and Box3 reads 10元. In each case the next
    /// child stays off.
    /// </summary>
    [Theory]
    [InlineData(4, 3, 0, "0.5元")]
    [InlineData(6, 4, 1, "1元")]
    [InlineData(9, 5, 2, "10元")]
    public void SigningInOnceUnlocksBoxesAtFiveSevenAndTenAndRaisesABoxsAmount(int signed, int unlocked, int raised, string amount)
    {
        SaveProgress(5, ("DepositSignNumber", signed));
        StartGame();
        EnterMainView();
        Open("Despoit");
        Xunit.Assert.False(Box(unlocked - 1).enabled);
        Assert(EngineHost.Click(Wallet + "DespoitSignBtn"), "sign in");
        // One frame lets the count label, button title and boxes refresh after the click.
        EngineHost.RunFrames(1);
        Xunit.Assert.Equal("签到(" + (signed + 1) + ")", TextOf(Wallet + "DespoitSignNumberText"));
        Xunit.Assert.Equal("已签到", TextOf(Wallet + "DespoitSignBtn/Title"));
        Xunit.Assert.False(EngineHost.Click(Wallet + "DespoitSignBtn"), "once a day");
        // An unlocked box must be enabled and also show the 选中框 sprite.
        Xunit.Assert.True(Box(unlocked - 1).enabled && Box(unlocked - 1).image.sprite.name == "选中框");
        Xunit.Assert.False(Box(unlocked).enabled);
        Xunit.Assert.Equal(amount, TextOf(Wallet + "Content/Box" + (raised + 1) + "/Title"));
    }

    [Theory]
    [InlineData(20, "20元")]
    [InlineData(25, "25元")]
    public void TwentyAndTwentyFiveSignInsRaiseTheThirdBox(int signed, string amount)
    {
        // No sign-in happens here; the saved count alone sets Box3's title.
        SaveProgress(5, ("DepositSignNumber", signed));
        StartGame();
        EnterMainView();
        Open("Despoit");
        Xunit.Assert.Equal(amount, TextOf(Wallet + "Content/Box3/Title"));
    }

    [Fact]
    public void WithdrawingAsksTheBackendForTheFirstBoxAndRefusesTheOthersByTheRules()
    {
        StartServer();
        SaveProgress(5, ("DepositSignNumber", 5));
        StartGame();
        EnterMainView();
        Open("Despoit");
        // Looked up after the game has signed in, so Withdrawals counts only requests that reach
        // the stub backend.
        Account me = Server.Accounts.Find(MyConstData.UserId);
        // The first withdrawal sends one request, which the backend acknowledges. The level and
        // sign-in-days messages are logged as well, and the test requires both.
        Assert(EngineHost.Click(Wallet + "DesipostBtn"), "withdraw");
        Assert(EngineHost.RunUntil(() => Logged("已申请提交")), "backend answer");
        Xunit.Assert.Equal(1, me.Withdrawals);
        Assert(Logged("房屋等级未到") && Logged("签到天数不足"), "level and sign-in rules");
        // Clearing the log makes the next counts cover the second attempt only.
        EngineHost.Log.Clear();
        Assert(EngineHost.Click(Wallet + "Content/Box2"), "choose the second box");
        EngineHost.Click(Wallet + "DesipostBtn");
        // Choosing Box2 and withdrawing logs the sign-in-days message three times in all. No
        // second request reaches the backend, so Withdrawals stays at 1.
        Xunit.Assert.Equal(3, EngineHost.Log.FindAll(line => line == "签到天数不足").Count);
        Assert(Logged("房屋等级未到"), "second box only");
        Xunit.Assert.Equal(1, me.Withdrawals);
    }
}
