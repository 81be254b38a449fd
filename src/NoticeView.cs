/*
 * Panel for entering an inviter's ID. Submitting sends the typed text through
 * Global.Instance.SendNoticeLoad, and only a "200" result switches the panel to its invited state.
 * When MyConstData.InviteMasterInform is 1, OnEnable and Update show the same state with
 * MyConstData.InviteId. IsInviteMaster keeps that from being applied more than once.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;
using Pblogic;

public class NoticeView : MonoBehaviour
{
    //是否已被邀请接受
    private bool IsInviteMaster;
    public Text InviteTitleText;
    public Text InviteHint;

    private NetClient Client;
    public Button EnterCommit;
    public InputField InputText;
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log(MyConstData.InviteMasterInform);
        Client = Camera.main.transform.GetComponent<NetClient>();
        //返回界面
        transform.Find("BG/Return").GetComponent<Button>().onClick.AddListener(delegate
        {
            Global.PopOpenSetActive(this.gameObject);
        });
        //提交
        EnterCommit.onClick.AddListener(CommitEnter);
    }

    private void OnEnable()
    {
        // Applies the invited state whenever the panel is re-enabled while the flag is already
        // set.
        if (MyConstData.InviteMasterInform == 1)
        {
            //显示已邀请界面
            InviteTitleText.text = "已被邀请";
            Global.PopOpenSetActive(InputText.gameObject);
            InviteHint.text = "邀请人ID:" + MyConstData.InviteId;
            Global.PopOpenSetActive(EnterCommit.gameObject);
            IsInviteMaster = true;
        }
    }

    //提交
    public void CommitEnter()
    {
        // Results other than "200" are ignored with no message. On success the hint shows the
        // typed text, not MyConstData.InviteId, and IsInviteMaster is left unchanged.
        StartCoroutine(Global.Instance.SendNoticeLoad(InputText.text, (result, jsondata) =>
       {
           switch (result)
           {
               case "200":
                   {
                       Global.GameDebut("邀请已发送");
                       Global.PopOpenSetActive(this.gameObject);
                       //显示已邀请界面
                       InviteTitleText.text = "已被邀请";
                       Global.PopOpenSetActive(InputText.gameObject);
                       InviteHint.text = "邀请人ID:" + InputText.text;
                       Global.PopOpenSetActive(EnterCommit.gameObject);
                   }
                   break;
               default:
                   break;
           }
       }));
    }

    // Update is called once per frame
    void Update()
    {
        //刷新后重新检测
        if (MyConstData.InviteMasterInform == 1 && IsInviteMaster == false)
        {
            //显示已邀请界面
            InviteTitleText.text = "已被邀请";
            // Covers the flag turning to 1 while the panel is already open, which OnEnable alone
            // would miss.
            Global.PopOpenSetActive(InputText.gameObject);
            InviteHint.text = "邀请人ID:" + MyConstData.InviteId;
            Global.PopOpenSetActive(EnterCommit.gameObject);
            IsInviteMaster = true;
        }
    }
}
