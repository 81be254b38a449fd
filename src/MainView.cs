/*
 * Runs the main screen. Start wires each button once: most push a fresh context onto
 * ContextManager, the red rain button asks Global for an ad, and each popup button passes its
 * child object to Global.PushOpenSetActive. Update copies the player fields of MyConstData to the
 * four texts every frame.
 */
using System;
using MoleMole;
using UnityEngine;
using UnityEngine.UI;

public class MainViewContext : BaseContext
{
    public MainViewContext() : base(UIType.MainView)
    {
    }
}

/// <summary>
/// The main screen: the player's name, level, coins and cash, a button for each screen that
/// nothing else opens, and the popups that live in it.
/// </summary>
public class MainView : BaseView
{
    public Text Name;
    public Text Level;
    public Text Coin;
    public Text Rmb;

    /// <summary>
    /// In Unity UI the last sibling draws on top, so entering, leaving, pausing and resuming all
    /// keep this view above its siblings.
    /// </summary>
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
        // The factory runs on every click, so each push gets a new context.
        OpenScreen("SignBtn", () => new SignViewContext());
        OpenScreen("DrawBtn", () => new DrawViewContext());
        OpenScreen("HouseBtn", () => new HouseViewContext());
        OpenScreen("WiveBtn", () => new WiveViewContext());
        OpenScreen("FiveBeautyBtn", () => new FiveBeautyContext());
        OpenScreen("RankingBtn", () => new RankingContext());
        OpenScreen("PersonCenterBtn", () => new PersonCenterViewContext());
        OpenScreen("InviteBtn", () => new InviteFriendVieContext());
        OpenScreen("ShareCoinBtn", () => new ShareCoinViewContext());
        OpenScreen("PlayGameRedBtn", () => new PlayGameRedContext());
        OpenScreen("WinPhoneBtn", () => new WinPhoneViewContext());
        //看完视频后进入红包雨(CameraLoad.videoAdCallback)
        Btn("RedRainBtn").onClick.AddListener(() =>
        {
            MyConstData.WatchVideo = 2;
            Global.Instance.ShowAd(21);
        });
        foreach (string popup in new[] { "SmashBox", "OneAward", "PersonHint", "RecomendGame", "StayRed", "OnClickGetCoin", "SignHint", "SignGetCoin" })
        {
            // Each popup is a direct child of this view, named without the Btn suffix its button
            // carries under Buttons, so SmashBox opens from Buttons/SmashBoxBtn; both must exist
            // when Start runs.
            GameObject view = transform.Find(popup).gameObject;
            Btn(popup + "Btn").onClick.AddListener(() => Global.PushOpenSetActive(view));
        }
    }

    private Button Btn(string name)
    {
        return transform.Find("Buttons/" + name).GetComponent<Button>();
    }

    private void OpenScreen(string button, Func<BaseContext> context)
    {
        Btn(button).onClick.AddListener(() => ContextManager.Instance.Push(context()));
    }

    void Update()
    {
        Name.text = MyConstData.UserName;
        Level.text = "Lv." + MyConstData.Level;
        Coin.text = MyConstData.UserCoin.ToString();
        // Shows RmbStr, the text form, not the float Rmb.
        Rmb.text = MyConstData.RmbStr + "元";
    }
}
