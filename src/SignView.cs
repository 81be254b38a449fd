/*
 * Runs a seven-day sign-in panel whose progress lives in the shared counter
 * MyConstData.SignNumberIndex, the number of days already claimed. OnEnter and Start rebuild the
 * slot visuals and button states from that counter and from whether MyConstData.ServerTime equals
 * MyConstData.TimeNumberUpperIndex. Enter leads to CommonSignMethod, which increments the counter
 * and pays the normal reward at once through CommonSignTime. SignBtn leads to SignMethod, which
 * increments the counter and starts an ad through SignTime, leaving the tripled reward to Update
 * once MyConstData.SignVideo is set. Days 2 and 7 pay cash through Global.GetRmb and open the
 * StayRedView child; other days set MyConstData.TaskShakeCoin, start the award stream and replace
 * this context with MainViewContext.
 */
using System;
using Spine.Unity;
using MoleMole;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Networking;
using LitJson;

public class SignView :BaseView
{
    public Text CommonGetText;
    public Text AwardText;
    bool IsSign;
    public Button SignBtn;
    public Image[] SignContentIndex;
    public Button Enter;
    /// <summary>
    /// Assumes SignContentIndex holds one slot per day, each with "BG" and "Spine" children, since
    /// the Find results are used without null checks.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {
        // Slots whose BG child is inactive (days not marked as claimed) get their Spine child
        // popped, clearing highlights before the counter-driven marking below.
        foreach (var item in SignContentIndex)
        {
            if (item.transform.Find("BG").gameObject.activeSelf)
            {
                continue;
            }
            Global.PopOpenSetActive(item.transform.Find("Spine").gameObject);
        }
        // AwardText shows the normal reward of the day to be claimed next, so it is keyed by the
        // count already claimed: 0 shows the 40000 that CommonSignTime(1) pays, and 1 shows the
        // 8.8 cash of day 2. At 7 or more the text is left as it is.
        switch (MyConstData.SignNumberIndex)
        {
            case 0:
                AwardText.text = "+40000";
                break;
            case 1:
                AwardText.text = "+8.8元";
                break;
            case 2:
                AwardText.text = "+60000";
                break;
            case 3:
                AwardText.text = "+80000";
                break;
            case 4:
                AwardText.text = "+100000";
                break;
            case 5:
                AwardText.text = "+150000";
                break;
            case 6:
                AwardText.text = "+18.8元";
                break;
            default:
                break;
        }

        // Only counts above 7 reach this branch; it pops every BG and offers both claim buttons
        // again.
        if (MyConstData.SignNumberIndex > 7)
        {
            foreach (var item in SignContentIndex)
            {
                Global.PopOpenSetActive(item.transform.Find("BG").gameObject);
            }
            Global.PushOpenSetActive(SignBtn.gameObject);
            Enter.interactable = true;
            CommonGetText.text = "普通领取";

        }
        Debug.Log("迁到天数" + MyConstData.SignNumberIndex);
        // For a count k from 1 to 7, marks the first k slots as claimed. The loop bounds are
        // relative to the array length, so they equal k only with seven slots: with seven, case 3
        // runs i < 7 - 4, marking slots 0, 1 and 2.
        switch (MyConstData.SignNumberIndex)
        {
            case 1:
                Global.PushOpenSetActive(SignContentIndex[0].transform.Find("BG").gameObject);
                break;
            case 2:
                for (int i = 0; i < SignContentIndex.Length - 5; i++)
                {
                    Global.PushOpenSetActive(SignContentIndex[i].transform.Find("BG").gameObject);
                }
                break;
            case 3:
                for (int i = 0; i < SignContentIndex.Length - 4; i++)
                {
                    Global.PushOpenSetActive(SignContentIndex[i].transform.Find("BG").gameObject);
                }
                break;
            case 4:
                for (int i = 0; i < SignContentIndex.Length - 3; i++)
                {
                    Global.PushOpenSetActive(SignContentIndex[i].transform.Find("BG").gameObject);
                }
                break;
            case 5:
                for (int i = 0; i < SignContentIndex.Length - 2; i++)
                {
                    Global.PushOpenSetActive(SignContentIndex[i].transform.Find("BG").gameObject);
                }
                break;
            case 6:
                for (int i = 0; i < SignContentIndex.Length - 1; i++)
                {
                    Global.PushOpenSetActive(SignContentIndex[i].transform.Find("BG").gameObject);
                }
                break;
            case 7:
                for (int i = 0; i < SignContentIndex.Length; i++)
                {
                    Global.PushOpenSetActive(SignContentIndex[i].transform.Find("BG").gameObject);
                }
                break;
            default:
                break;
        }

        // Equal values are the state that Start, for a nonzero counter, treats as already signed
        // today; Global.GameDebut is called with the signed-in text.
        if (MyConstData.ServerTime == MyConstData.TimeNumberUpperIndex)
        {
            Global.GameDebut("已签到");
        }
        // Each lifecycle method moves the view to the last sibling, which makes UGUI draw it over
        // the other children of the same parent.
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
    /// <summary>
    /// Highlights the slot of the next day to claim. The counter is used directly as an index; once
    /// all seven days are claimed there is no next day, so nothing is highlighted.
    /// </summary>
    void Start()
    {
        if (MyConstData.SignNumberIndex == 0)
        {
            Global.PushOpenSetActive(SignContentIndex[MyConstData.SignNumberIndex].transform.Find("Spine").gameObject);
        }
        else if (MyConstData.SignNumberIndex < SignContentIndex.Length)
        {
            Global.PushOpenSetActive(SignContentIndex[MyConstData.SignNumberIndex].transform.Find("Spine").gameObject);
        }

        // When the counter equals MyConstData.PlayGameIndexNumber, the Spine child of every slot
        // with an inactive BG is popped again, including the one just pushed above.
        if (MyConstData.SignNumberIndex == MyConstData.PlayGameIndexNumber)
        {
            foreach (var item in SignContentIndex)
            {
                if (item.transform.Find("BG").gameObject.activeSelf)
                {
                    continue;
                }
                Global.PopOpenSetActive(item.transform.Find("Spine").gameObject);

            }

        }

        // Return pops this context and also pops the view's own GameObject.
        transform.Find("BG/Return").GetComponent<Button>().onClick.AddListener(() =>
        {
            ContextManager.Instance.Pop();
            Global.PopOpenSetActive(transform.gameObject);
        });
        // Listeners are added in Start, which runs once per component, so reopening the view does
        // not stack duplicate handlers.
        SignBtn.onClick.AddListener(SignMethod);
        Enter.onClick.AddListener(CommonSignMethod);
        // Different ServerTime and TimeNumberUpperIndex values offer both claim paths; equal
        // values lock them with the signed-in label unless nothing has been claimed yet (counter
        // 0).
        if (MyConstData.ServerTime != MyConstData.TimeNumberUpperIndex)
        {
            Global.PushOpenSetActive(SignBtn.gameObject);
            Enter.interactable = true;
            CommonGetText.text = "普通领取";
        }
        else
        {
            if (MyConstData.SignNumberIndex == 0)
            {
                Global.PushOpenSetActive(SignBtn.gameObject);
                Enter.interactable = true;
                CommonGetText.text = "普通领取";
            }
            else
            {
                Global.PopOpenSetActive(SignBtn.gameObject);
                Enter.interactable = false;
                CommonGetText.text = "已签到";
            }

        }

    }

    /// <summary>
    /// The counter is incremented first, so the value passed on is the day being claimed: from 2
    /// claimed it becomes 3, and CommonSignTime(3) pays 60000. Past 7 the counter still grows, but
    /// no case matches and nothing is paid.
    /// </summary>
    public void CommonSignMethod()
    {

        MyConstData.SignNumberIndex++;
        switch (MyConstData.SignNumberIndex)
        {
            case 1:
                CommonSignTime(1);
                break;
            case 2:

                CommonSignTime(2);
                break;
            case 3:
                CommonSignTime(3);
                break;
            case 4:
                CommonSignTime(4);
                break;
            case 5:
                CommonSignTime(5);
                break;
            case 6:
                CommonSignTime(6);
                break;
            case 7:
                CommonSignTime(7);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Increments the counter like CommonSignMethod but only starts the ad through SignTime; Update
    /// pays once MyConstData.SignVideo is set, reading this already incremented counter.
    /// </summary>
    public void SignMethod()
    {
        MyConstData.SignNumberIndex++;
        switch (MyConstData.SignNumberIndex)
        {
            case 1:
                SignTime(1);
                break;
            case 2:
                SignTime(2);
                break;
            case 3:
                SignTime(3);
                break;
            case 4:
                SignTime(4);
                break;
            case 5:
                SignTime(5);
                break;
            case 6:
                SignTime(6);
                break;
            case 7:
                SignTime(7);
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Index is the 1-based day, so its slot is Index - 1. SignBtn is popped and Enter made
    /// non-interactable before the ad starts; MyConstData.WatchVideo is set to 8 before ShowAd(28),
    /// and nothing here pays a reward.
    /// </summary>
    public void SignTime(int Index)
    {
        Global.PopOpenSetActive(SignContentIndex[Index - 1].transform.Find("Spine").gameObject);
        Global.PopOpenSetActive(SignBtn.gameObject);
        Enter.interactable = false;
        MyConstData.WatchVideo = 8;
        Global.Instance.ShowAd(28);
        Global.Instance.BuyEventLoad(28, "-1");

    }

    /// <summary>
    /// Pays the normal reward for 1-based day Index at once: coin days store the amount in
    /// MyConstData.TaskShakeCoin for the award stream below, and days 2 and 7 credit cash directly.
    /// </summary>
    public void CommonSignTime(int Index)
    {
        Global.PopOpenSetActive(SignContentIndex[Index - 1].transform.Find("Spine").gameObject);
        Global.PopOpenSetActive(SignBtn.gameObject);
        Enter.interactable = false;
        CommonGetText.text = "已签到";
        switch (Index)
        {
            case 1:
                MyConstData.TaskShakeCoin = 40000;
                break;
            case 2:
                Global.GetRmb(8.8f);

                break;
            case 3:

                MyConstData.TaskShakeCoin = 60000;
                break;
            case 4:
                MyConstData.TaskShakeCoin = 80000;
                break;
            case 5:
                MyConstData.TaskShakeCoin = 100000;
                break;
            case 6:
                MyConstData.TaskShakeCoin = 150000;
                break;
            case 7:
                Global.GetRmb(18.8f);
                break;
            default:
                break;
        }
        // Cash days open the StayRedView child and leave TaskShakeCoin untouched. Coin days pass
        // the amount as text (day 4 passes "80000") and then replace this context with
        // MainViewContext.
        if (Index == 2 || Index == 7)
        {
            Global.PushOpenSetActive(transform.Find("StayRedView").gameObject);
        }
        else
        {
            MyConstData.AndroidAwardNumberMoney = 6;
            Global.Instance.StartAwardStream(MyConstData.TaskShakeCoin.ToString(), 1, true, 2);

            ContextManager.Instance.Pop();
            ContextManager.Instance.Push(new MainViewContext());
        }


    }
    /// <summary>
    /// Pays the video reward using the counter SignMethod already incremented. Coin days pay three
    /// times the plain amount (day 1: 3 × 40000 = 120000; day 6: 3 × 150000 = 450000), and cash
    /// days pay the same 8.8 or 18.8.
    /// </summary>
    void Update()
    {
        if (MyConstData.SignVideo)
        {
            switch (MyConstData.SignNumberIndex)
            {
                case 1:
                    MyConstData.TaskShakeCoin = 120000;
                    break;
                case 2:
                    Global.GetRmb(8.8f);

                    break;
                case 3:
                    MyConstData.TaskShakeCoin = 180000;
                    break;
                case 4:
                    MyConstData.TaskShakeCoin = 240000;
                    break;
                case 5:
                    MyConstData.TaskShakeCoin = 300000;
                    break;
                case 6:
                    MyConstData.TaskShakeCoin = 450000;
                    break;
                case 7:
                    Global.GetRmb(18.8f);
                    break;
                default:
                    break;
            }
            CommonGetText.text = "已签到";
            if (MyConstData.SignNumberIndex == 2 || MyConstData.SignNumberIndex == 7)
            {
                Global.PushOpenSetActive(transform.Find("StayRedView").gameObject);
            }
            else
            {
                // Same hand-off as CommonSignTime, but with AndroidAwardNumberMoney 17 and a last
                // stream argument of 3 instead of 6 and 2.
                MyConstData.AndroidAwardNumberMoney = 17;
                Global.Instance.StartAwardStream(MyConstData.TaskShakeCoin.ToString(), 1, true, 3);
                ContextManager.Instance.Pop();
                ContextManager.Instance.Push(new MainViewContext());
            }
            // Clearing the flag at the end makes the payout happen once each time it is set, not
            // on every frame.
            MyConstData.SignVideo = false;
        }
    }
}
