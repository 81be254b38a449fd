/*
 * Runs a phone-prize screen with a seven-day sign-in and a lucky draw. The sign-in count lives in
 * MyConstData.GetPhoneSignNumber: OnEnter marks claimed days, Start decides whether SignBtn works,
 * and SignMethod starts an ad, after which TimeSign adds a day and 5 points to PhoneSlider.
 * DrawMethod spends one draw from MyConstData.PhoneDrawNumber and fixes the outcome roll. Once
 * MyConstData.PhoneNumberVideo is set, Update spins a highlight across DrawAward, and
 * GetDrawAwardNumber stops it on the rolled prize and opens AwardView, whose Enter button runs
 * GetAward to add the points to a slider.
 */
using Spine.Unity;
using MoleMole;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.Networking;
using System;

public class WinPhoneViewContext : BaseContext
{

    public WinPhoneViewContext() : base(UIType.WinPhoneView)
    {


    }
}
public class WinPhoneView : BaseView
{
    public RectTransform HintView;
    public Button TradePhone;
    public Button GetRed;
    public Text DrawNumber;
    public Slider PhoneSlider;
    public Text PhoneSliderText;
    public Slider RedSlider;
    public Text RedSliderText;
    /// <summary>
    /// Points the last stopped draw pays; GetAward adds them to a slider.
    /// </summary>
    int AwardNumber;
    public Image AwardIcon;
    public Text AwardText;
    /// <summary>
    /// Outcome roll, 1 to 100, fixed by DrawMethod before the spin starts.
    /// </summary>
    int DrawRoll;
    /// <summary>
    /// Spin position: the DrawAward index to light next. It counts down and wraps.
    /// </summary>
    int Count;
    /// <summary>
    /// Spin time that must pass 1 before the spin may stop; it grows only on highlight steps.
    /// </summary>
    float timerEnter;
    /// <summary>
    /// Time since the last highlight step.
    /// </summary>
    float timer;
    public Button SignBtn;
    public Button DrawBtn;
    public Image[] SignAward;
    public Image[] DrawAward;
    public override void OnEnter(BaseContext context)
    {
        Debug.Log(MyConstData.GetPhoneSignNumber);
        // For a count k from 1 to 7, marks the Plane of the first k days, given seven SignAward
        // slots, because the loop bounds are relative to Length.
        switch (MyConstData.GetPhoneSignNumber)
        {
            case 1:
                Global.PushOpenSetActive(SignAward[0].transform.Find("Plane").gameObject);
                break;
            case 2:
                for (int i = 0; i < SignAward.Length - 5; i++)
                {
                    Global.PushOpenSetActive(SignAward[i].transform.Find("Plane").gameObject);
                }
                break;
            case 3:
                for (int i = 0; i < SignAward.Length - 4; i++)
                {
                    Global.PushOpenSetActive(SignAward[i].transform.Find("Plane").gameObject);
                }
                break;
            case 4:
                for (int i = 0; i < SignAward.Length - 3; i++)
                {
                    Global.PushOpenSetActive(SignAward[i].transform.Find("Plane").gameObject);
                }
                break;
            case 5:
                for (int i = 0; i < SignAward.Length - 2; i++)
                {
                    Global.PushOpenSetActive(SignAward[i].transform.Find("Plane").gameObject);
                }
                break;
            case 6:
                for (int i = 0; i < SignAward.Length - 1; i++)
                {
                    Global.PushOpenSetActive(SignAward[i].transform.Find("Plane").gameObject);
                }
                break;
            case 7:
                for (int i = 0; i < SignAward.Length; i++)
                {
                    Global.PushOpenSetActive(SignAward[i].transform.Find("Plane").gameObject);
                }
                break;
            default:
                break;
        }
        // The check keeps a zero count from indexing slot -1.
        if (MyConstData.GetPhoneSignNumber != 0)
        {
            Global.PushOpenSetActive(SignAward[MyConstData.GetPhoneSignNumber - 1].transform.Find("Plane").gameObject);
        }
         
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
        // Both exchange buttons only open the HintView child; its own Enter button closes it.
        TradePhone.onClick.AddListener(() =>
        {
            Global.PushOpenSetActive(transform.Find("HintView").gameObject);

        });
        GetRed.onClick.AddListener(() =>
        {
            Global.PushOpenSetActive(transform.Find("HintView").gameObject);

        });

        HintView.transform.Find("Enter").GetComponent<Button>().onClick.AddListener(() =>
        {
            Global.PopOpenSetActive(HintView.gameObject);
        });

        transform.Find("AwardView/Enter").GetComponent<Button>().onClick.AddListener(GetAward);
        SignBtn.onClick.AddListener(SignMethod);
        DrawBtn.onClick.AddListener(DrawMethod);
        transform.Find("BG/Return").GetComponent<Button>().onClick.AddListener(() =>
        {
            ContextManager.Instance.Pop();
        });
        // SignBtn.enabled gates clicks, because a disabled Button ignores them. It follows the
        // same ServerTime rule as the sign-in panel, and a count of 7 or more locks it whatever
        // the time.
        if (MyConstData.ServerTime != MyConstData.TimeNumberUpperIndex)
        {
            SignBtn.enabled = true;
            SignBtn.transform.Find("Title").GetComponent<Text>().text = "签到" ;
        }
        else
        {
            if (MyConstData.GetPhoneSignNumber == 0)
            {
                SignBtn.enabled = true;
                SignBtn.transform.Find("Title").GetComponent<Text>().text = "签到";
            }
            else
            {
                SignBtn.enabled = false;
                SignBtn.transform.Find("Title").GetComponent<Text>().text = "已签到";
            }
        }

        if (MyConstData.GetPhoneSignNumber >= 7)
        {
            SignBtn.enabled = false;
            SignBtn.transform.Find("Title").GetComponent<Text>().text = "已签到";
        }

    }

    public void SignMethod()
    {
        Global.Instance.BuyEventLoad(16, "-1");
        // The day is granted by TimeSign after 0.7 seconds, not by any ad result; the request is
        // reported with event ids 16 and 22.
        MyConstData.WatchVideo = 6;
        Global.Instance.ShowAd(22);
        Global.Instance.BuyEventLoad(22, "-1");
        StartCoroutine(TimeSign());
    }

    IEnumerator TimeSign()
    {
        yield return new WaitForSeconds(0.7f);
        // A second tap in those 0.7 s finds the first one's sign-in already done.
        if (!SignBtn.enabled)
        {
            yield break;
        }
        // For example, a count of 2 becomes 3, lights SignAward[2] and raises PhoneSlider by 5,
        // from 40 to 45, shown as "45/100".
        MyConstData.GetPhoneSignNumber++;
        Global.PushOpenSetActive(SignAward[MyConstData.GetPhoneSignNumber - 1].transform.Find("Plane").gameObject);
        PhoneSlider.value += 5;
        PhoneSliderText.text = PhoneSlider.value + "/100";
        SignBtn.enabled = false;
        SignBtn.transform.Find("Title").GetComponent<Text>().text = "已签到";
    }

    public void DrawMethod()
    {
        
        // With draws left, DrawBtn is disabled until GetDrawAwardNumber enables it again, one draw
        // is spent and the roll is fixed now; the spin itself waits for
        // MyConstData.PhoneNumberVideo.
        if (MyConstData.PhoneDrawNumber != 0)
        {
            DrawBtn.enabled = false;
            Global.Instance.BuyEventLoad(17, "-1");
            MyConstData.PhoneDrawNumber--;
            MyConstData.WatchVideo = 3;
            Global.Instance.ShowAd(23);
            Global.Instance.BuyEventLoad(23, "-1");
            DrawRoll = UnityEngine.Random.Range(1, 101);
       
        }
        else
        {
            Global.GameDebut("请升级获取抽奖次数");
        }
      
    }

    public void GetAward()
    {
        // The prize kind is read from the icon sprite's name: the phone and red-packet sprites add
        // AwardNumber to their slider, and the 中量元宝 sprite adds nothing here.
        switch (AwardIcon.sprite.name)
        {
            case "手机":
               
                PhoneSlider.value += AwardNumber;
                PhoneSliderText.text = PhoneSlider.value + "/100";
                break;
            case "中量元宝":
                break;
            case "红包":
                
                RedSlider.value += AwardNumber;
                RedSliderText.text = RedSlider.value + "/100";
                break;
            default:
                break;
        }
        Global.PopOpenSetActive(transform.Find("AwardView").gameObject);
    }

    void Update()
    {
        // Refreshed every frame so changes to the draw count made elsewhere show at once.
        DrawNumber.text = "抽奖次数:" + MyConstData.PhoneDrawNumber.ToString();
        if (MyConstData.PhoneNumberVideo)
        {
            // Each step, about every 0.1 s, clears every Enter highlight, lights DrawAward[Count]
            // and moves Count down, wrapping from -1 to the last slot.
            if (timer > .1f)
            {

                // timerEnter grows by one frame's deltaTime per step, not by 0.1, so how long it
                // takes to pass 1 depends on frame rate; at 60 fps that is about sixty steps.
                timerEnter += Time.deltaTime;
                timer = 0f;
                if (Count < 0)
                {
                    Count = DrawAward.Length - 1;
                }

                foreach (var item in DrawAward)
                {
                    Global.PopOpenSetActive(item.transform.Find("Enter").gameObject);
                }
                Global.PushOpenSetActive(DrawAward[Count].transform.Find("Enter").gameObject);

                Count--;
            }

            if (timerEnter > 1)
            {
                if (timerEnter > .3f)
                {
                    // Each frame after that phase tests the roll bands. A call fires only when
                    // Count equals its slot number, and it clears PhoneNumberVideo, ending the
                    // spin. Bands: 1–2 phone (0 points), 3–10 phone 5, 11–20 red packet 5, 21–42
                    // phone 1, 43–46 red packet 8, 47–81 phone 2, 82–100 red packet 3. Rolls 8–17
                    // also match the coin band, and whichever matching band's slot Count reaches
                    // first wins.
                    if (DrawRoll > 0 && DrawRoll <= 2)
                    {
                        GetDrawAwardNumber(-1, "Load/手机", "手机", 0);
                    }

                    if (DrawRoll > 7 && DrawRoll <= 17)
                    {
                        int amount = UnityEngine.Random.Range(0, 100);
                        GetDrawAwardNumber(0, "Load/中量元宝", "大量金币", amount);
                    }


                    if (DrawRoll > 2 && DrawRoll <= 10)
                    {
                        GetDrawAwardNumber(1, "Load/手机", "手机碎片*5", 5);
                    }
                    if (DrawRoll > 10 && DrawRoll <= 20)
                    {
                        GetDrawAwardNumber(2, "Load/红包", "红包碎片*5", 5);
                    }

                    if (DrawRoll > 20 && DrawRoll <= 42)
                    {
                        GetDrawAwardNumber(3, "Load/手机", "手机碎片*1", 1);
                    }
                    if (DrawRoll > 42 && DrawRoll <= 46)
                    {
                        GetDrawAwardNumber(4, "Load/红包", "红包碎片*8", 8);
                    }

                    if (DrawRoll > 46 && DrawRoll <= 81)
                    {
                        GetDrawAwardNumber(5, "Load/手机", "手机碎片*2", 2);
                    }
                    if (DrawRoll > 81 && DrawRoll <= 101)
                    {
                        GetDrawAwardNumber(6, "Load/红包", "红包碎片*3", 3);
                    }


                }

            }


        }
        // Both sliders are held at 90 or below every frame; the labels are written where points
        // are added, not here.
        if (PhoneSlider.value >= 90)
        {
            PhoneSlider.value = 90;
        }

        if (RedSlider.value >= 90)
        {
            RedSlider.value = 90;
        }
        timer += Time.deltaTime;
        
    }

    /// <summary>
    /// Stops the spin only when Count equals Number. Count was already decremented after lighting a
    /// slot, so the lit slot is DrawAward[Number + 1], and Number -1 stops on slot 0. Count and
    /// timer are not reset, so the next spin starts where this one stopped.
    /// </summary>
    public void GetDrawAwardNumber(int Number, string Load, string Awardtext, int DrawAwardNumber)
    {
        if (Count == Number)
        {
            timerEnter = 0f;
            DrawBtn.enabled = true;
            MyConstData.PhoneNumberVideo = false;
            Global.PushOpenSetActive(transform.Find("AwardView").gameObject);
            Global.LoadResource(AwardIcon, Load);
            // AwardNumber keeps the points for GetAward, which runs when the AwardView Enter
            // button is tapped.
            AwardText.text = Awardtext;
            Debug.Log("获取奖励");
            AwardNumber = DrawAwardNumber;
        }
    }
}
