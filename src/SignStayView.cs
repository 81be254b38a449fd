/*
 * Popup for a cash red packet on a sign-in day. OnEnable sets the amount from
 * MyConstData.SignNumberIndex and slides the packet image up. The player claims it either directly
 * with CommBtnMethod or through an ad with GetCoinRedMethod; the ad result arrives in Update
 * through SignStayVideoAward. Both paths swap the GetRed panel for Get, and GetFurlMethod then
 * credits the amount and returns to the main view.
 */
using UnityEngine;
using UnityEngine.UI;
using MoleMole;
using DG.Tweening;

public class SignStayView : MonoBehaviour
{
    public Text CountTitle;
    public Text ViewContent;
    public Text Coin;
    public Image Red;
    public Button Return;
    public Button Getbtn;
    public Button Commbtn;
    public Button FurlBtn;
    // Start is called before the first frame update
    void Start()
    {
        Return.onClick.AddListener(() =>
        {
            // The packet is moved back to y = -380 on every exit or claim, so the DOLocalMoveY in
            // OnEnable animates it up again next time.
            Red.transform.localPosition = new Vector3(Red.transform.localPosition.x, -380, 0);
            Global.PopOpenSetActive(transform.gameObject);
            Singleton<ContextManager>.Instance.Pop();
            Singleton<ContextManager>.Instance.Push(new MainViewContext());
        });

        Getbtn.onClick.AddListener(GetCoinRedMethod);
        Commbtn.onClick.AddListener(CommBtnMethod);
        FurlBtn.onClick.AddListener(GetFurlMethod);
    }
    private void OnEnable()
    {
        // Indexes below 6 give 8.8 and 6 or more give 18.8; ViewContent shows the whole-yuan
        // figure.
        if (MyConstData.SignNumberIndex < 6)
        {
            Coin.text = 8.8.ToString();
            ViewContent.text = "8" +"元";
        }
        else
        {
            Coin.text = 18.8.ToString();
            ViewContent.text = "18" + "元";
        }

        // CountTitle is placed by the character count of Coin.text, at x 33 for one character and
        // 58 otherwise.
        if (Coin.text.Length == 1)
        {
            this.CountTitle.transform.localPosition = new Vector3( 33 , this.CountTitle.transform.localPosition.y, this.CountTitle.transform.localPosition.z);
        }
        else
        {
            this.CountTitle.transform.localPosition = new Vector3(58, this.CountTitle.transform.localPosition.y, this.CountTitle.transform.localPosition.z);
        }
        // One-second tween up to y = -70, starting from the -380 set on the last exit.
        Red.transform.DOLocalMoveY(-70, 1, false);
    }

    public void CommBtnMethod()
    {
        MyConstData.GrandGetRedNumber++;
        Red.transform.localPosition = new Vector3(Red.transform.localPosition.x, -380, 0);
        Global.PopOpenSetActive(transform.Find("GetRed").gameObject);
        Global.PushOpenSetActive(transform.Find("Get").gameObject);
        // Both claim paths increment GrandGetRedNumber and send the same BuyEventLoad(20, "-1")
        // call.
        Global.Instance.BuyEventLoad(20, "-1");

    }

    public void GetCoinRedMethod()
    {
        MyConstData.GrandGetRedNumber++;
        // WatchVideo 14 tags this ad; the result comes back through SignStayVideoAward in Update.
        MyConstData.WatchVideo = 14;
        // Unlike CommBtnMethod, this path does not swap panels; Update does that once the ad
        // reports back.
        Global.Instance.ShowAd(20);
        Global.Instance.BuyEventLoad(20, "-1");

    }

    public void GetFurlMethod()
    {
        Global.PopOpenSetActive(transform.Find("Get").gameObject);
        Global.PushOpenSetActive(transform.Find("GetRed").gameObject);
        Global.PopOpenSetActive(transform.gameObject);
        //相加
        try
        {

            // The amount credited is parsed back from the displayed Coin text.
            float Num = float.Parse(Coin.text);
            Global.GetRmb(Num);
            Debug.Log(MyConstData.Rmb);
            Singleton<ContextManager>.Instance.Pop();
            Singleton<ContextManager>.Instance.Push(new MainViewContext());
        }
        catch (System.Exception)
        {
            // Even when parsing or crediting fails, the view returns to MainView before the
            // exception is rethrown.
            Singleton<ContextManager>.Instance.Pop();
            Singleton<ContextManager>.Instance.Push(new MainViewContext());

            throw;
        }
       
    }

    // Update is called once per frame
    void Update()
    {
        if (MyConstData.SignStayVideoAward)
        {
            Red.transform.localPosition = new Vector3(Red.transform.localPosition.x, -380, 0);
            Global.PopOpenSetActive(transform.Find("GetRed").gameObject);
            Global.PushOpenSetActive(transform.Find("Get").gameObject);
            // Clearing the flag makes the panel swap run once for each reported video.
            MyConstData.SignStayVideoAward = false;
        }
    }
}
