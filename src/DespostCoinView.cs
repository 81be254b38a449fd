/*
 * Drives a withdrawal panel where a daily sign-in raises MyConstData.DepositSignNumber, and that
 * count unlocks amount slots in Content by swapping their frame sprite and enabling their buttons.
 * Start wires the buttons and uses the MyConstData time fields to decide whether sign-in is still
 * open. OnEnable and SignMethod apply the same unlock thresholds (5, 7, 10 sign-ins), so slots
 * unlock both when the panel opens and right after a sign-in. TimeEnterMethod highlights a single
 * slot, and DespostMethod reads every slot's sprite name back and posts one message per slot.
 * Update refreshes the balance and sign-in texts every frame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DespostCoinView : MonoBehaviour
{
    NetClient Client;
    public Text RmbText;
    public Text DespoitSignNumberText;
    public Button DesipostBtn;
    public Button DespoitSignBtn;
    /// <summary>
    /// Amount slots in ascending order. The code indexes Content[0] through Content[6] directly, so
    /// the array needs at least seven images, each with a Button and a child named Title.
    /// </summary>
    public Image[] Content;
    /// <summary>
    /// Parsed once in Start, so DespostMethod's comparisons against 100, 200 and 500 do not see
    /// later changes to MyConstData.RmbStr while this component lives.
    /// </summary>
    private float DespostRmb;

    private void Start()
    {
        // float.Parse throws FormatException when RmbStr is not a number, which aborts the rest of
        // Start and leaves every button unwired.
        DespostRmb = float.Parse(MyConstData.RmbStr);
        // Camera.main is null when no camera is tagged MainCamera, and then the .transform access
        // throws.
        Client = Camera.main.transform.GetComponent<NetClient>();
        DespoitSignBtn.onClick.AddListener(SignMethod);
        DesipostBtn.onClick.AddListener(DespostMethod);
        // transform.Find returns null when no child is named Return, and GetComponent would then
        // throw.
        transform.Find("Return").GetComponent<Button>().onClick.AddListener(() =>
        {
            Global.PopOpenSetActive(transform.gameObject);
        });
        // When ServerTime differs from TimeNumberUpperIndex, sign-in is always reopened. Otherwise
        // the button follows DepositSignNumber, but only when PhoneDrawNumber also differs from
        // AccumuTimeIndex. When both pairs match, the button keeps whatever state the scene gave
        // it.
        if (MyConstData.ServerTime != MyConstData.TimeNumberUpperIndex)
        {
            DespoitSignBtn.enabled = true;
            DespoitSignBtn.transform.Find("Title").GetComponent<Text>().text = "签到";
        }
        else
        {
            if (MyConstData.PhoneDrawNumber != MyConstData.AccumuTimeIndex)
            {
                // A count of zero means no sign-in yet, so the button is offered. Any other count
                // shows it as already signed.
                if (MyConstData.DepositSignNumber == 0)
                {
                    DespoitSignBtn.enabled = true;
                    DespoitSignBtn.transform.Find("Title").GetComponent<Text>().text = "签到";
                }
                else
                {
                    DespoitSignBtn.enabled = false;
                    DespoitSignBtn.transform.Find("Title").GetComponent<Text>().text = "已签到";
                }
                
            }
        }
    }

    private void OnEnable()
    {
        // Playing at least two games unlocks the first slot, whatever the sign-in count is.
        if (MyConstData.PlayGameIndexNumber >= 2)
        {
            Global.LoadResource(Content[0], "Load/选中框");
            Content[0].GetComponent<Button>().enabled = true;
            Content[0].transform.Find("Title").GetComponent<Text>().text = "0.3元";
        }
        // The threshold blocks are independent and cumulative, so a count of 10 runs all three and
        // the widest range wins. With seven slots, 5 sign-ins unlock indices 0–2 (7 - 4 = 3), 7
        // unlock 0–3, and 10 unlock 0–4.
        if (MyConstData.DepositSignNumber >= 5)
        {
            for (int i = 0; i < Content.Length - 4; i++)
            {
                Global.LoadResource(Content[i], "Load/选中框");
                Content[i].GetComponent<Button>().enabled = true;
                Content[0].transform.Find("Title").GetComponent<Text>().text = "0.3元";
                Content[1].transform.Find("Title").GetComponent<Text>().text = "0.5元";
            }
        }
        if (MyConstData.DepositSignNumber >= 7)
        {
            for (int i = 0; i < Content.Length - 3; i++)
            {
                Global.LoadResource(Content[i], "Load/选中框");
                Content[i].GetComponent<Button>().enabled = true;
                Content[0].transform.Find("Title").GetComponent<Text>().text = "0.3元";
                Content[1].transform.Find("Title").GetComponent<Text>().text = "0.5元";
                Content[2].transform.Find("Title").GetComponent<Text>().text = "1元";
            }
        }
        if (MyConstData.DepositSignNumber >= 10)
        {
            for (int i = 0; i < Content.Length - 2; i++)
            {
                Global.LoadResource(Content[i], "Load/选中框");
                Content[i].GetComponent<Button>().enabled = true;
                Content[0].transform.Find("Title").GetComponent<Text>().text = "0.3元";
                Content[1].transform.Find("Title").GetComponent<Text>().text = "0.5元";
                Content[2].transform.Find("Title").GetComponent<Text>().text = "1元";
                Content[3].transform.Find("Title").GetComponent<Text>().text = "5元";
            }
        }
    }

    /// <summary>
    /// Resets every slot to the unselected frame, then gives the selected frame to the object the
    /// event system currently has selected. After this, only that object looks selected, and
    /// DespostMethod acts on it alone. If nothing is selected, sHandle is null and the last call
    /// throws. The selected object also needs an Image.
    /// </summary>
    public void TimeEnterMethod()
    {
        // 获取我们选中的对象
        var sHandle = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        foreach (var item in Content)
        {
            Global.LoadResource(item, "Load/未选中框");
        }
        Global.LoadResource(sHandle.GetComponent<Image>(), "Load/选中框");
    }

    /// <summary>
    /// Counts one sign-in and locks the button for the rest of this panel's life. It then reapplies
    /// the OnEnable thresholds so the new count shows without reopening the panel. The count lives
    /// in MyConstData, so Update, OnEnable and Start all see it.
    /// </summary>
    public void SignMethod()
    {
        MyConstData.DepositSignNumber++;
        DespoitSignBtn.enabled = false;
        DespoitSignBtn.transform.Find("Title").GetComponent<Text>().text = "已签到";
        if (MyConstData.DepositSignNumber >= 5)
        {
            for (int i = 0; i < Content.Length - 4; i++)
            {
                Global.LoadResource(Content[i], "Load/选中框");
                Content[i].GetComponent<Button>().enabled = true;
                Content[0].transform.Find("Title").GetComponent<Text>().text = "0.3元";
                Content[1].transform.Find("Title").GetComponent<Text>().text = "0.5元";
            }
        }
        if (MyConstData.DepositSignNumber >= 7)
        {
            for (int i = 0; i < Content.Length - 3; i++)
            {
                Global.LoadResource(Content[i], "Load/选中框");
                Content[i].GetComponent<Button>().enabled = true;
                Content[0].transform.Find("Title").GetComponent<Text>().text = "0.3元";
                Content[1].transform.Find("Title").GetComponent<Text>().text = "0.5元";
                Content[2].transform.Find("Title").GetComponent<Text>().text = "1元";
            }
        }
        if (MyConstData.DepositSignNumber >= 10)
        {
            for (int i = 0; i < Content.Length - 2; i++)
            {
                Global.LoadResource(Content[i], "Load/选中框");
                Content[i].GetComponent<Button>().enabled = true;
                Content[0].transform.Find("Title").GetComponent<Text>().text = "0.3元";
                Content[1].transform.Find("Title").GetComponent<Text>().text = "0.5元";
                Content[2].transform.Find("Title").GetComponent<Text>().text = "1元";
                Content[3].transform.Find("Title").GetComponent<Text>().text = "5元";
            }
        }
    }

    /// <summary>
    /// Checks all seven slots in order and posts one message per slot through Global.GameDebut, so
    /// a single click can yield several messages. Only slot 0 sends a request, by running
    /// Global.Instance.DespoitLoad as a coroutine. Slots 1–3 are gated on MyConstData.Level (10,
    /// 20, 30), and slots 4–6 compare DespostRmb against 100, 200 and 500.
    /// </summary>
    public void DespostMethod()
    {
        //平台显示
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android, event code 11 is reported before any slot is checked.
            Global.Instance.BuyEventLoad(11, "-1");
        }
        // Selection is read back from the sprite name rather than from a stored index, so any code
        // that swaps these sprites changes what gets submitted.
        if (Content[0].GetComponent<Image>().sprite.name == "选中框")
        {
            StartCoroutine(Global.Instance.DespoitLoad((result, jsondata) =>
            {
                // Only the status string "200" counts as accepted. Any other value is reported as
                // a failure.
                switch (result)
                {
                    case "200":
                        Global.GameDebut("已申请提交");
                        break;

                    default:
                        Global.GameDebut("提现失败");
                        break;
                }
            }));
        }
        else
        {
            Global.GameDebut("签到天数不足");
        }
        if (Content[1].GetComponent<Image>().sprite.name == "选中框")
        {
            if (MyConstData.Level >= 10)
            {
                Global.GameDebut("申请已提交");
            }
            else
            {
                Global.GameDebut("房屋等级未到");
            }
        }
        else
        {
            Global.GameDebut("签到天数不足");
        }
        if (Content[2].GetComponent<Image>().sprite.name == "选中框")
        {
            if (MyConstData.Level >= 20)
            {
                Global.GameDebut("申请已提交");
            }
            else
            {
                Global.GameDebut("房屋等级未到");
            }
        }
        else
        {
            Global.GameDebut("签到天数不足");
        }
        if (Content[3].GetComponent<Image>().sprite.name == "选中框")
        {
            if (MyConstData.Level >= 30)
            {
                Global.GameDebut("申请已提交");
            }
            else
            {
                Global.GameDebut("房屋等级未到");
            }
        }
        else
        {
            Global.GameDebut("签到天数不足");
        }
        if (Content[4].GetComponent<Image>().sprite.name == "选中框")
        {
            // The check is <=, so a balance of exactly 100 still takes the first branch, while
            // 100.5 reaches the else branch.
            if (DespostRmb <= 100)
            {
                Global.GameDebut("金钱不足");
            }
            else
            {
                Global.GameDebut("房屋等级未到");
            }
            

        }
        if (Content[5].GetComponent<Image>().sprite.name == "选中框")
        {
            if (DespostRmb <= 200)
            {
                Global.GameDebut("金钱不足");
            }
            else
            {
                Global.GameDebut("房屋等级未到");
            }
        }
        
        if (Content[6].GetComponent<Image>().sprite.name == "选中框")
        {
            if (DespostRmb <= 500)
            {
                Global.GameDebut("金钱不足");
            }
            else
            {
                Global.GameDebut("房屋等级未到");
            }
        }
    }

    /// <summary>
    /// Runs every frame, so both texts track MyConstData without events. The later blocks overwrite
    /// Content[2]'s label: with 12 sign-ins the labels read 0.5元, 1元 and 10元, and with 25 sign-ins
    /// Content[2] ends as 25元.
    /// </summary>
    private void Update()
    {
        RmbText.text = MyConstData.RmbStr + "元";
        DespoitSignNumberText.text = "签到(" + MyConstData.DepositSignNumber + ")";
        if (MyConstData.DepositSignNumber >= 5)
        {
            Content[0].transform.Find("Title").GetComponent<Text>().text = "0.5元";
        }
        if (MyConstData.DepositSignNumber >= 7)
        {
            Content[1].transform.Find("Title").GetComponent<Text>().text = "1元";
        }
        if (MyConstData.DepositSignNumber >= 10)
        {
            Content[2].transform.Find("Title").GetComponent<Text>().text = "10元";
        }
        if (MyConstData.DepositSignNumber >= 15)
        {
            Content[2].transform.Find("Title").GetComponent<Text>().text = "15元";
        }
        if (MyConstData.DepositSignNumber >= 20)
        {
            Content[2].transform.Find("Title").GetComponent<Text>().text = "20元";
        }
        if (MyConstData.DepositSignNumber >= 25)
        {
            Content[2].transform.Find("Title").GetComponent<Text>().text = "25元";
        }
    }
}
