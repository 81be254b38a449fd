/*
 * Exercises the invite screen against the test server. Login signs the player in, then signs in
 * one extra device account per argument and links each to the player as invitee and prentice, so
 * the server holds that many invitees before the screen opens. Open waits for at least ten rows
 * and two more frames for them to be filled. RowText reads a Text under one row.
 */
using System.Linq;
using Stubs;
using UnityEngine;
using Xunit;

public class InviteTests : GameTest
{
    const string View = "Canvas/InviteFriendVie/";

    static Transform Rows => EngineHost.Find(View + "Content").transform;

    static string RowText(int row, string path)
    {
        return Rows.GetChild(row).Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    void Open()
    {
        Assert(EngineHost.Click("Canvas/MainView/Buttons/InviteBtn"), "invite button");
        Assert(EngineHost.RunUntil(() => Rows.childCount >= 10), "rows");
        EngineHost.RunFrames(2);
    }

    void Login(params string[] invitees)
    {
        StartServer();
        SaveProgress();
        StartGame();
        EnterMainView();
        Account me = Server.Accounts.Find(MyConstData.UserId);
        foreach (string device in invitees)
        {
            // Each device string gives its own account; setting both InviterId and the player's
            // Prentices links them from both sides.
            Account invitee = Server.Accounts.SignIn("device:" + device, out _);
            invitee.InviterId = me.UserId;
            me.Prentices.Add(invitee.UserId);
        }
    }

    [Fact]
    public void ListsTenRowsInviteesFirstAndWithdrawsOnTheFirstTwoOnce()
    {
        Login("a", "b", "c");
        Open();
        Xunit.Assert.Equal(10, Rows.childCount);
        Xunit.Assert.Equal("第1位", RowText(0, "InviteIcon/Cont/TitleText"));
        Xunit.Assert.Equal("第10位", RowText(9, "InviteIcon/Cont/TitleText"));
        // With three invitees, rows 0 to 2 offer withdrawal and row 3 onward offers an invitation.
        Xunit.Assert.Equal("提现", RowText(2, "InviteBtn/CoinText"));
        Xunit.Assert.Equal("邀请好友", RowText(3, "InviteBtn/CoinText"));
        for (int row = 0; row < 2; row++)
        {
            Assert(EngineHost.Click(Rows.GetChild(row).Find("InviteBtn").gameObject), "withdraw");
            Assert(EngineHost.RunUntil(() => RowText(row, "InviteBtn/CoinText") == "已提现"), "withdrawn");
            // After a withdrawal the row's button refuses a second click.
            Xunit.Assert.False(EngineHost.Click(Rows.GetChild(row).Find("InviteBtn").gameObject), "once");
        }
        // The log is cleared so the next check sees only what the third row's click logs.
        EngineHost.Log.Clear();
        Assert(EngineHost.Click(Rows.GetChild(2).Find("InviteBtn").gameObject), "third row");
        Assert(Logged("提现已申请"), "the third row only tells");
        // Only the first two rows withdraw: the server records 2 withdrawals for three invitees.
        Xunit.Assert.Equal(2, Server.Accounts.Find(MyConstData.UserId).Withdrawals);
    }

    [Fact]
    public void ASecondVisitListsTheTenRowsInPlaceOfTheFirstVisits()
    {
        Login("a");
        Open();
        Tap(View + "InviteViewBG/Return");
        Assert(EngineHost.Click("Canvas/MainView/Buttons/InviteBtn"), "invite button again");
        // Two log lines with that prefix mean the list arrived twice; the count staying at 10
        // shows the second list replaced the first instead of adding to it.
        Assert(EngineHost.RunUntil(() => EngineHost.Log.Count(line => line.StartsWith("数据的长度")) == 2), "second list");
        EngineHost.RunFrames(2);
        Xunit.Assert.Equal(10, Rows.childCount);
        Xunit.Assert.Equal("第1位", RowText(0, "InviteIcon/Cont/TitleText"));
        Xunit.Assert.Equal("第10位", RowText(9, "InviteIcon/Cont/TitleText"));
    }

    [Fact]
    public void EnteringAnInvitersCodeSendsItAndShowsThatId()
    {
        Login();
        Account inviter = Server.Accounts.SignIn("device:inviter", out _);
        Open();
        Assert(EngineHost.Click(View + "InviteViewBG/InviteBtn"), "invite code panel");
        EngineHost.RunFrames(1);
        EngineHost.Type(View + "NoticeView/InputText", inviter.UserId.ToString());
        Assert(EngineHost.Click(View + "NoticeView/EnterCommit"), "send");
        Assert(EngineHost.RunUntil(() => Logged("邀请已发送")), "200");
        // The server now lists the player among the inviter's prentices, and reopening the panel
        // hides both the input and the send button.
        Xunit.Assert.Contains((long)MyConstData.UserId, inviter.Prentices);
        Xunit.Assert.Equal("已被邀请", TextOf(View + "NoticeView/InviteTitleText"));
        Xunit.Assert.Equal("邀请人ID:" + inviter.UserId, TextOf(View + "NoticeView/InviteHint"));
        Assert(EngineHost.Click(View + "InviteViewBG/InviteBtn"), "reopen");
        Xunit.Assert.False(Active(View + "NoticeView/InputText") || Active(View + "NoticeView/EnterCommit"));
    }

    [Fact]
    public void TheShareButtonsCallWxShareOneAndZero()
    {
        Login();
        Open();
        // With no invitees row 0 is empty, and clicking it opens the share panel.
        Assert(EngineHost.Click(Rows.GetChild(0).gameObject), "an empty row");
        Assert(Active(View + "Share"), "share panel");
        EngineHost.RunFrames(1);
        EngineHost.Click(View + "Share/WxShare");
        EngineHost.Click(View + "Share/QQShare");
        // Both wxShare calls must be logged; which button sent which argument is not checked.
        Assert(Logged("[android] currentActivity.wxShare(1)") && Logged("[android] currentActivity.wxShare(0)"), "wxShare");
    }
}
