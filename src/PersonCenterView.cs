/*
 * Drives the personal-center panel. It shows the player's name, level, invitation code, balance
 * and share progress, plus three daily tasks whose claim buttons each pay a random coin award
 * once. Start resets the daily task flags when the stored server time differs from
 * TimeNumberUpperIndex, sets each button from its flag and wires every button. OnEnter switches a
 * task's button to the Enter sprite once its counter reaches 5 and its flag is still 0, and the
 * claim handlers pay only while that sprite is in place. Update keeps the balance text and
 * progress bar in step with MyConstData every frame.
 */
using DG.Tweening;
using Pblogic;
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using MoleMole;
using DG.Tweening.Core;
using UnityEngine.Events;

public class PersonCenterView : BaseView
{
    public Image Slider;
    public Text ShareProgreeText;
    public RectTransform ExlpainView;
    public Button Despoit;
    public Button DespoitBtn;
    public Button Exlpian;
    public Button Rule;
    public Button CopyText;
    public Button UpgrdRed;
    public Button ShareRed;
    public Button RealName;
    public Button PhoneBound;
    public Text Name;
    public Text Notice;
    public Text Coin;
    public Text Level;
    public RectTransform House;
    public Image HouseImage;

    /// <summary>
    /// One TextEditor is kept and reused by CopyNotice purely as a route to the system clipboard;
    /// it is never displayed.
    /// </summary>
    TextEditor te = new TextEditor();

    public PersonCenterView()
    {
    }

    public override void OnEnter(BaseContext context)
    {
        // The stored progress is a percentage shown with the float's default ToString. A value
        // scaled by the 1.15 factor in Start may therefore show decimals.
        ShareProgreeText.text = "我的分红楼进度" + MyConstData.SharemoneyProgerss.ToString() + "%";
        // A task becomes claimable only when its daily counter has reached 5 and its flag is still
        // 0. Loading the Load/Enter sprite is exactly what the claim handlers test for, so a
        // button on any other sprite ignores clicks.
        if(MyConstData.GrandShareNumber>=5 && MyConstData.PersonShareTask==0)
        {
            Global.LoadResource(UpgrdRed, "Load/Enter");
        }

        if (MyConstData.GrandGetRedNumber >= 5 && MyConstData.PersonRedTask == 0)
        {
            Global.LoadResource(ShareRed, "Load/Enter");
        }

        if (MyConstData.GrandLevelNumber >= 5 && MyConstData.PersonLevelTask == 0)
        {
            Global.LoadResource(RealName, "Load/Enter");
        }

        // Each progress line lives in a sibling Text named Content under the button's parent. It
        // shows the counter against the fixed goal of 5, for example (3/5).
        UpgrdRed.transform.parent.Find("Content").GetComponent<Text>().text = "当日累计分享次数（" + MyConstData.GrandShareNumber + "/5）";
        ShareRed.transform.parent.Find("Content").GetComponent<Text>().text = "当日累计红包次数（" + MyConstData.GrandGetRedNumber + "/5）";
        RealName.transform.parent.Find("Content").GetComponent<Text>().text = "当日累计升级次数（" + MyConstData.GrandLevelNumber + "/5）";

        // Both the house picture and the Spine animation follow the current level. The sprite
        // comes from House/<level>, and track 0 plays the animation named after the level once,
        // without looping.
        Global.LoadResource(HouseImage, "House/" + MyConstData.Level);
        House.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, MyConstData.Level.ToString(), false);

        // Moving to last sibling draws this panel above the others under the same parent. The
        // exit, pause and resume hooks below repeat this so the panel stays on top whenever the
        // context stack touches it.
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
        // When the stored server time differs from TimeNumberUpperIndex, share progress grows by
        // 15% (40 becomes 46). All three task flags also return to 0, so the buttons below are set
        // up as unclaimed.
        if(MyConstData.ServerTime !=MyConstData.TimeNumberUpperIndex)
        {
            MyConstData.SharemoneyProgerss *= 1.15f;
            MyConstData.PersonShareTask = 0;
            MyConstData.PersonRedTask = 0;
            MyConstData.PersonLevelTask = 0;
        }
       
        // Each flag decides the button's state: 0 leaves it clickable with the unclaimed label,
        // and 1 disables it with the claimed label. Only enabled is toggled here; the sprite the
        // claim handlers check is set in OnEnter.
        if (MyConstData.PersonShareTask==0)
        {
            UpgrdRed.enabled = true;
            UpgrdRed.transform.Find("Text").GetComponent<Text>().text = "领取";
        }
        else
        {
            UpgrdRed.enabled = false;
            UpgrdRed.transform.Find("Text").GetComponent<Text>().text = "已领取";
        }

        if (MyConstData.PersonRedTask == 0)
        {
            ShareRed.enabled = true;
            ShareRed.transform.Find("Text").GetComponent<Text>().text = "领取";
        }
        else
        {
            ShareRed.enabled = false;
            ShareRed.transform.Find("Text").GetComponent<Text>().text = "已领取";
        }

        if (MyConstData.PersonLevelTask == 0)
        {
            RealName.enabled = true;
            RealName.transform.Find("Text").GetComponent<Text>().text = "领取";
        }
        else
        {
            RealName.enabled = false;
            RealName.transform.Find("Text").GetComponent<Text>().text = "已领取";
        }

        // Listeners are attached in Start, which Unity runs once per component, so re-entering the
        // view through OnEnter adds no duplicates. Despoit and DespoitBtn share one handler.
        UpgrdRed.onClick.AddListener(UpgrdRedMethod);
        ShareRed.onClick.AddListener(ShareRedMethod);
        RealName.onClick.AddListener(RealNameMethod);
        PhoneBound.onClick.AddListener(PhoneBoundMethod);
        Despoit.onClick.AddListener(DespoitMethod);
        DespoitBtn.onClick.AddListener(DespoitMethod);

        // Set, SetView, Return, RealNameView and DespostWalletCoinView are found by child name
        // under this transform. If a child is renamed, Find returns null and the handler fails
        // with a null reference.
        transform.Find("Set").GetComponent<Button>().onClick.AddListener(() =>
        {
            Global.PushOpenSetActive(transform.Find("SetView").gameObject);
        });

        Name.text = MyConstData.UserName;
        Level.text = "Lv." + MyConstData.Level;
        Notice.text = "邀请码:" + MyConstData.Notice;
        // Rule pushes a new StrategyViewContext onto the shared ContextManager stack, and Return
        // below pops whatever context is on top.
        Rule.onClick.AddListener(() =>
        {
            Singleton<ContextManager>.Instance.Push(new StrategyViewContext());
        });

        Exlpian.onClick.AddListener(() =>
        {
            Global.PushOpenSetActive(ExlpainView.gameObject);
        });

        // The explain panel's close button sits at a fixed path inside the panel and hides the
        // panel again.
        ExlpainView.transform.Find("BG/ContentBG/MyEnter").GetComponent<Button>().onClick.AddListener(() =>
        {
            Global.PopOpenSetActive(ExlpainView.gameObject);
        });

        transform.Find("Return").GetComponent<Button>().onClick.AddListener(() =>
        {
            Singleton<ContextManager>.Instance.Pop();
        });
    }


    /// <summary>
    /// Copies the invitation code to the system clipboard by loading it into the hidden TextEditor,
    /// selecting all of it and copying the selection.
    /// </summary>
    public void CopyNotice()
    {
        te.text = MyConstData.Notice.ToString();
        te.SelectAll();
        te.Copy();
    }


    /// <summary>
    /// Pays the share-count task, and does nothing unless OnEnter swapped in the Enter sprite. On
    /// success it draws an award from 15000 to 24999 (Random.Range excludes the upper bound for
    /// ints) and tags it with AndroidAwardNumberMoney 8. It then starts the award stream and swaps
    /// to the claimed sprite so later clicks fail the check. Finally it sets PersonShareTask to 1,
    /// so Start shows the task as claimed and OnEnter no longer unlocks it.
    /// </summary>
    public void UpgrdRedMethod()
    {

        if (UpgrdRed.image.sprite.name == "Enter")
        {
            MyConstData.RedandCoin = 0;
            MyConstData.TaskShakeCoin = UnityEngine.Random.Range(15000, 25000);
            MyConstData.AndroidAwardNumberMoney = 8;
            Global.Instance.StartAwardStream(MyConstData.TaskShakeCoin.ToString(), 1, true, 2);
            Global.LoadResource(UpgrdRed, "Load/已领取");
            UpgrdRed.transform.Find("Text").GetComponent<Text>().text = "已领取";         
            UpgrdRed.enabled = false;
            MyConstData.PersonShareTask = 1;
        }
    }

    /// <summary>
    /// Same flow as UpgrdRedMethod for the red-packet count task, tagged 9 and recording the claim
    /// in PersonRedTask.
    /// </summary>
    public void ShareRedMethod() 
    {
        if (ShareRed.image.sprite.name == "Enter")
        {
            MyConstData.TaskShakeCoin = UnityEngine.Random.Range(15000, 25000);
            MyConstData.RedandCoin = 0;
            MyConstData.AndroidAwardNumberMoney = 9;
            Global.Instance.StartAwardStream(MyConstData.TaskShakeCoin.ToString(), 1, true, 2);
            Global.LoadResource(ShareRed, "Load/已领取");
            ShareRed.transform.Find("Text").GetComponent<Text>().text = "已领取";          
            ShareRed.enabled = false;

            MyConstData.PersonRedTask = 1;
        }
    }


    /// <summary>
    /// Same flow again for the level-count task, tagged 10 and recording the claim in
    /// PersonLevelTask.
    /// </summary>
    public void RealNameMethod()
    {
        if (RealName.image.sprite.name == "Enter")
        {
            MyConstData.RedandCoin = 0;
            MyConstData.TaskShakeCoin = UnityEngine.Random.Range(15000, 25000);
            MyConstData.AndroidAwardNumberMoney = 10;
            Global.Instance.StartAwardStream(MyConstData.TaskShakeCoin.ToString(), 1, true, 2);
            Global.LoadResource(RealName, "Load/已领取");
            RealName.transform.Find("Text").GetComponent<Text>().text = "已领取";        
            RealName.enabled = false;

            MyConstData.PersonLevelTask = 1;
        }
    }
     

    public void PhoneBoundMethod()
    {
        Global.PushOpenSetActive(transform.Find("RealNameView").gameObject);
    }

    /// <summary>
    /// Both deposit buttons land here and open the DespostWalletCoinView child panel.
    /// </summary>
    public void DespoitMethod()
    {
        Global.PushOpenSetActive(transform.Find("DespostWalletCoinView").gameObject);
    }


    /// <summary>
    /// Runs every frame so the balance and the bar follow changes made by other views. The fill is
    /// progress divided by 100, so 46 gives 0.46. Values above 95 are cut back to 95 after the fill
    /// is set, so the bar holds at 0.95 from the next frame on.
    /// </summary>
    void Update()
    {
        Coin.text = "￥" + MyConstData.RmbStr;
        Slider.fillAmount = MyConstData.SharemoneyProgerss / 100;
        if(MyConstData.SharemoneyProgerss>95)
        {
            MyConstData.SharemoneyProgerss = 95;
        }
    }
}
