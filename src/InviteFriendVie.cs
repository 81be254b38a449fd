/*
 * Shows a ten-row invite list built from the prenticeList array that Global.Instance.GetMainData
 * returns, along with rule, deposit, notice and share panels. OnEnter plays a red-coin tween and
 * then rebuilds the list through LoadData. The return button puts the coin back at its start
 * height before popping the context. Rows for listed friends come first and invite placeholders
 * fill the rest. Only the first two friend rows can start a withdrawal, which goes through
 * Withdraw and Global.Instance.DespoitLoad.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using LitJson;
using System;
using MoleMole;
using DG.Tweening;
using UnityEngine.UI;
using System.Linq;
public class InviteFriendVieContext : BaseContext
{
    public InviteFriendVieContext() : base(UIType.InviteFriendVie)
    {
    }
}

public class InviteFriendVie :BaseView
{
    private NetClient Client;
    public RectTransform Content;
    /// <summary>
    /// A running row number shared by both loops in LoadData, so labels run 1 to 10 in order. It is
    /// reset to 0 after each build and in OnDisable, so the next build starts again at 1.
    /// </summary>
    private int Number;
    public RectTransform RedSpine;
    public Image InviteViewBG;
    public Image RedCoin;
    public Text NoticeText;
    public override void OnEnter(BaseContext context)
    {
        // RedCoin rises to 735 over one second. Only then is RedSpine pushed open, and it is
        // popped again 0.867 s later.
        RedCoin.transform.DOLocalMoveY(735,1).OnComplete(()=>{
            Global.PushOpenSetActive(RedSpine.gameObject);
            StartCoroutine(Global.TimeSeconds(0.867f,()=>{
                Global.PopOpenSetActive(RedSpine.gameObject);
            }));
        });
        LoadData();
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
        Client = Camera.main.transform.GetComponent<NetClient>();
        // The invite code text is set once here in Start and is not refreshed by OnEnter.
        NoticeText.text = "我的邀请码:"+MyConstData.Notice;
        transform.Find("RuleView/BG/Return").GetComponent<Button>().onClick.AddListener(()=>{
            Global.PopOpenSetActive(transform.Find("RuleView").gameObject);
        });
        transform.Find("DespoistView/BG/Return").GetComponent<Button>().onClick.AddListener(()=>{
            Global.PopOpenSetActive(transform.Find("DespoistView").gameObject);
        });
        InviteViewBG.transform.Find("RuleBtn").GetComponent<Button>().onClick.AddListener(()=>{
            Global.PushOpenSetActive(transform.Find("RuleView").gameObject);
        });

        InviteViewBG.transform.Find("DespistBtn").GetComponent<Button>().onClick.AddListener(()=>{
            Global.PushOpenSetActive(transform.Find("DespoistView").gameObject);
        });

        InviteViewBG.transform.Find("InviteBtn").GetComponent<Button>().onClick.AddListener(()=>{
            Global.PushOpenSetActive(transform.Find("NoticeView").gameObject);
        });
        InviteViewBG.transform.Find("Return").GetComponent<Button>().onClick.AddListener(()=>{
            // RedCoin goes back to y 552 before the pop, so the rise in the next OnEnter starts
            // from the same height.
            RedCoin.transform.localPosition = new Vector3(RedCoin.transform.localPosition.x,552,0);
            ContextManager.Instance.Pop();

        });
    }
    public void LoadData()
    {
        // Only a "200" result rebuilds the list; any other result leaves the old rows as they are.
        StartCoroutine(Global.Instance.GetMainData((result , jsondata) =>
        {
            switch (result)
            {
                case "200":
                    JsonData Data = JsonMapper.ToObject(jsondata);
                    
                    Debug.Log("数据的长度"+ Data["data"]["prenticeList"].Count);
                    // The rows of the last visit make way for this one's.
                    for (int i = 0; i < Content.childCount; i++)
                    {
                        // Destroy takes effect at the end of the frame, so childCount does not
                        // shrink during this loop and each old row is reached. The new rows sit
                        // beside the old ones until then.
                        Destroy(Content.GetChild(i).gameObject);
                    }
                    // Placeholders fill the list up to ten rows: 3 friends give 7 placeholders.
                    // With more than 10 friends Index is negative, no placeholder is made, and the
                    // list holds one row per friend.
                    int Index = 10 - Data["data"]["prenticeList"].Count;
                    for (int i = 0;i<Data["data"]["prenticeList"].Count;i++)
                    {
                        GameObject InviteTask = Instantiate(Resources.Load<GameObject>("InviteTask"));
                        
                        Number++;
                        Debug.Log(Number);
                        InviteTask.transform.SetParent(Content.transform);
                        InviteTask.transform.localScale = Vector3.one;
                        InviteTask.transform.Find("CoinText").GetComponent<Text>().text ="奖励3元红包";
                        InviteTask.transform.Find("InviteIcon/Cont/TitleText").GetComponent<Text>().text = "第"+Number+"位";
                        // Only rows 1 and 2 get a working withdraw button, and only when
                        // masterRewardNum reads "0". Otherwise the button is labelled as done and
                        // disabled, and a toast is shown while the list is built.
                        if (Number ==1 || Number ==2)
                        {
                            InviteTask.transform.Find("InviteBtn/CoinText").GetComponent<Text>().text ="提现";
                            Global.LoadResource(InviteTask.transform.Find("InviteIcon/Icon").GetComponent<Image>(),"Icon");
                            InviteTask.transform.Find("InviteIcon/Icon").GetComponent<RectTransform>().sizeDelta = new Vector2(90f,90f);
                            if (Data["data"]["prenticeList"][i]["masterRewardNum"].ToString() =="0")
                            {
                                InviteTask.transform.Find("InviteBtn").GetComponent<Button>().onClick.AddListener(Withdraw);
                            }     
                            else
                            {
                                Global.GameDebut("提现已申请");
                                InviteTask.transform.Find("InviteBtn/CoinText").GetComponent<Text>().text = "已提现";
                                InviteTask.transform.Find("InviteBtn").GetComponent<Button>().enabled = false;
                            }
                        }
                        else
                        {
                            InviteTask.transform.Find("InviteBtn/CoinText").GetComponent<Text>().text ="提现";
                            Global.LoadResource(InviteTask.transform.Find("InviteIcon/Icon").GetComponent<Image>(),"Icon");
                            InviteTask.transform.Find("InviteIcon/Icon").GetComponent<RectTransform>().sizeDelta = new Vector2(90f,90f);
                            // Friend rows after the second only show a toast when clicked.
                            InviteTask.transform.Find("InviteBtn").GetComponent<Button>().onClick.AddListener(()=>{
                                Global.GameDebut("提现已申请");
                            });
                        }
                    }
                    for (int i=0;i<Index;i++)
                    {
                        GameObject InviteTask = GameObject.Instantiate(Resources.Load<GameObject>("InviteTask"));
                        Number++;
                        InviteTask.transform.SetParent(Content.transform);
                        InviteTask.transform.localScale = Vector3.one;
                        InviteTask.transform.Find("CoinText").GetComponent<Text>().text ="奖励3元红包";
                        InviteTask.transform.Find("InviteIcon/Cont/TitleText").GetComponent<Text>().text = "第"+Number+"位";
                        InviteTask.transform.Find("InviteBtn/CoinText").GetComponent<Text>().text ="邀请好友";
                        // This listener is on the row's own Button, not on InviteBtn, and opens
                        // the Share panel after calling Global.Instance.BuyEventLoad.
                        InviteTask.transform.GetComponent<Button>().onClick.AddListener(()=>{
                            Global.Instance.BuyEventLoad(12,"-1");
                            Global.PushOpenSetActive(transform.Find("Share").gameObject);
                        });
                    }
                    Number = 0;
                    MyConstData.TaskStareNumber = false;
                    break;
                default:
                    break;
            }
        }));
    }
    private void OnDisable()
    { 
        Number = 0;
    }
    // Update is called once per frame
    void Update()
    {
        if (MyConstData.TaskStareNumber)
        {
        }
    }

     /// <summary>
     /// The clicked button is read before the coroutine starts, so the callback updates that button
     /// even if the selection has changed by then. Both result paths relabel and disable it, and
     /// they differ only in the toast text.
     /// </summary>
     public void Withdraw()
    {
        GameObject btn = EventSystem.current.currentSelectedGameObject;
        StartCoroutine(Global.Instance.DespoitLoad((result,jsondata)=>{
            switch (result)
            {
                case "200":
                         Global.GameDebut("提现已申请");
                        btn.transform.Find("CoinText").GetComponent<Text>().text ="已提现";
                        btn.GetComponent<Button>().enabled = false;
                    break;
                default:
                        Global.GameDebut("已提现");
                        btn.transform.Find("CoinText").GetComponent<Text>().text ="已提现";
                        btn.GetComponent<Button>().enabled = false;
                    break;
            }
        }));
    }
}
