/*
 * Runs a reward popup that shows a coin or red-packet amount, picked by MyConstData.RedandCoin and
 * filled from MyConstData.TaskShakeCoin when the object is enabled. OnEnable also starts timed
 * callbacks that run a two-step countdown, ticked by Update, before CommonBtn is pushed open.
 * CommonMethod credits the shown amount. VideoMethod only requests an ad, and Update credits twice
 * that amount once MyConstData.MainVideoAward turns true. Both payouts parse the amount back from
 * GainCoin.text.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using MoleMole;
public class HintGetView : MonoBehaviour
{
    private float Enabletimer = 0f;    //二次按钮消失时间
    private bool IsEnableBtn = false;  //二次按钮

    public Button CommonBtn;     //通用按钮
    public Button VideoBtn;      //视频按钮
    public Text GainCoin;        //通用奖励Text
    public Text Title;           //标题Text

   /// <summary>
   /// Update lowers this by one per full second. The 2-second callback in OnEnable stops the
   /// countdown and writes 2 back for the next opening.
   /// </summary>
   private int EnableNumber = 2;   //二次按钮可点击时间

    void Start()
    {
        CommonBtn.onClick.AddListener(CommonMethod);
        VideoBtn.onClick.AddListener(VideoMethod);
    }
    private void OnEnable()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Global.Instance.ShowAdMethod(-1);
        }
        IsEnableBtn = true;
        Global.PushOpenSetActive(transform.Find("Gain/Time").gameObject);
        StartCoroutine(Global.TimeSeconds(1f,()=>
        {
            // Integer Random.Range excludes 101, so the draw is 1 to 100 and the test passes for 2
            // to 20: 19 draws in 100.
            int ChapinNumber =UnityEngine.Random.Range(1,101);
            if (ChapinNumber>1&& ChapinNumber<21)
            {
                Global.Instance.ShowAdChaping(-1);
            }

        }));
        StartCoroutine(Global.TimeSeconds(1.5f,()=>
        {
            Global.PopOpenSetActive(transform.Find("Gain/Time").gameObject);
        }));

        StartCoroutine(Global.TimeSeconds(2f,()=>
        {
            Global.PushOpenSetActive(CommonBtn.gameObject);
            IsEnableBtn = false;
            EnableNumber = 2;
            transform.Find("Gain/Time").GetComponent<Text>().text = EnableNumber.ToString();
            Global.PopOpenSetActive(transform.Find("Gain/Time").gameObject);
        }));

        // RedandCoin 0 shows the whole TaskShakeCoin, e.g. 300 as "300". Any other value shows it
        // in hundredths, e.g. 250 as "2.5".
        if (MyConstData.RedandCoin==0)
        {
            Global.LoadResource(transform.Find("Gain/ContentBG/Icon").GetComponent<Image>(),"Load/中量元宝");  
            transform.Find("Gain/ContentBG/Icon").GetComponent<Image>().SetNativeSize();
            transform.Find("Gain/ContentBG/Icon").localScale = new Vector3(1.4f,1.4f,1.4f);
            GainCoin.text = MyConstData.TaskShakeCoin.ToString();
        }
        else
        {
            Global.LoadResource(transform.Find("Gain/ContentBG/Icon").GetComponent<Image>(),"Load/红包");
            Global.PushOpenSetActive(Title.gameObject);
            transform.Find("Gain/ContentBG/Icon").GetComponent<Image>().SetNativeSize();
            transform.Find("Gain/ContentBG/Icon").localScale = new Vector3(0.8f,0.8f,0.8f);
            
            GainCoin.text = (MyConstData.TaskShakeCoin/100f).ToString();
        }
    }
     
    /// <summary>
    /// Coins are credited with Global.GetAddCoin and the popup closes at once. A red-packet amount
    /// is credited locally with Global.GetRmb and then sent through Global.Instance.LoadRmb, whose
    /// callback closes the popup and clears the reward state.
    /// </summary>
    public void CommonMethod()
    {
        try
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                Global.Instance.ShowAdDisMethod();
            }
            if (MyConstData.RedandCoin==0)
            {
                Global.GetAddCoin(int.Parse(GainCoin.text));
                Global.PopOpenSetActive(transform.gameObject);
            }
            else
            {  
                float GainData = float.Parse(GainCoin.text);
                Global.GetRmb(GainData);
                Debug.Log(MyConstData.Rmb);

                // The callback takes the same steps whatever result it gets. FiveAward and the
                // sign view open only when their flag is 1, and each flag is cleared so it fires
                // once.
                StartCoroutine(Global.Instance.LoadRmb(GainData,(result,jsondata)=>{

                    Global.PopOpenSetActive(transform.gameObject);
                    MyConstData.TaskShakeCoin = 0;
                    if (MyConstData.AwarHouseDiffrence == 1)
                    {
                        Global.PushOpenSetActive(transform.parent.Find("FiveAward").gameObject);
                        MyConstData.AwarHouseDiffrence = 0;
                    }

                   if (MyConstData.GetRedRainLoadSign == 1)
                    {
                        ContextManager.Instance.Push(new SignViewContext());
                        MyConstData.GetRedRainLoadSign = 0;
                    }
                    MyConstData.RedandCoin = 0;
                    MyConstData.DrawCoinIndexRed = 0;
                    Global.GameRain();
                }));
            }
        }
        catch (Exception)
        {
            // Any failure, such as a FormatException from the parses above, dismisses the ad on
            // every platform and closes the popup before the exception is rethrown.
            Global.Instance.ShowAdDisMethod();
            Global.PopOpenSetActive(this.transform.gameObject);
            throw;
        }
     
    }
    /// <summary>
    /// Nothing is credited here; the doubled reward is paid in Update when
    /// MyConstData.MainVideoAward is seen true.
    /// </summary>
    public void VideoMethod()
    {
        MyConstData.WatchVideo = 12;
        Global.Instance.ShowAd(32);
    }
    private void OnDisable()
    {
        Global.PopOpenSetActive(Title.gameObject);
        Global.PopOpenSetActive(CommonBtn.gameObject);
        // Resetting RedandCoin means the next opening shows coins unless the flag is set again
        // first.
        MyConstData.RedandCoin = 0;
        Global.AwardClosed();
    }
    private void Update()
    {
        // This runs only between OnEnable and the 2-second callback, so the text reads 1 after the
        // first full second.
        if (IsEnableBtn)
        {
            Enabletimer+= Time.deltaTime;
            if (Enabletimer>=1)
            {
                EnableNumber--;
                transform.Find("Gain/Time").GetComponent<Text>().text = EnableNumber.ToString();
                Enabletimer = 0;
            }
        }
        // One finished video pays once: the flag is cleared as soon as it is seen, in both paths.
        if (MyConstData.MainVideoAward)
        {
            MyConstData.MainVideoAward = false;
             if (MyConstData.RedandCoin==0)
            {
                Global.GetAddCoin(int.Parse(GainCoin.text)*2);
                Global.PopOpenSetActive(transform.gameObject);
            }
            else
            {
                float GainData = float.Parse(GainCoin.text);
                // Twice the shown amount is credited locally and sent to the backend.
                Global.GetRmb(GainData*2);
                Debug.Log(MyConstData.Rmb);

                // Unlike CommonMethod, RedandCoin is cleared before FiveAward is checked, and on
                // Android the ad is dismissed inside the callback.
                StartCoroutine(Global.Instance.LoadRmb(GainData*2,(result,jsondata)=>{

                      Global.PopOpenSetActive(transform.gameObject);
                    MyConstData.TaskShakeCoin = 0;
                    MyConstData.RedandCoin = 0;
                    if (MyConstData.AwarHouseDiffrence == 1)
                    {
                        Global.PushOpenSetActive(transform.parent.Find("FiveAward").gameObject);
                        MyConstData.AwarHouseDiffrence = 0;
                    }

                   if (MyConstData.GetRedRainLoadSign == 1)
                    {
                        ContextManager.Instance.Push(new SignViewContext());
                        MyConstData.GetRedRainLoadSign = 0;
                    }
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        Global.Instance.ShowAdDisMethod();
                    }
                    MyConstData.DrawCoinIndexRed = 0;
                    Global.GameRain();
                }));
               
              
            }
        }
    }
}
