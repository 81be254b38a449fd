/*
 * Sign-in reward popup. Each time it is enabled it counts down before showing the plain claim
 * button, and it may show an interstitial ad. CommonMethod pays GainCoin directly. VideoMethod
 * starts a rewarded ad, and Update pays when MyConstData.SignVideoAward is set, then clears the
 * flag.
 */
using UnityEngine;
using UnityEngine.UI;
using MoleMole;
using System;
using UnityEngine.SceneManagement;

public class SignHint : MonoBehaviour
{
    float Enabletimer;
    /// <summary>
    /// Countdown value shown in Gain/Time; Update decrements it once per second while IsEnableBtn
    /// is true.
    /// </summary>
    int EnableNumber = 2;
    bool IsEnableBtn;

    public Text SignText;
    public Button CommonBtn;
    public Button VideoBtn;
    public Text GainCoin;
    // Start is called before the first frame update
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
        GainCoin.text = SignText.text;
        Enabletimer = 0;
        IsEnableBtn = true;
        Global.PushOpenSetActive(transform.Find("Gain/Time").gameObject);
        // The roll is 1 to 100, and only 2 through 20 pass, so the interstitial shows on 19 of the
        // 100 values.
        StartCoroutine(Global.TimeSeconds(1.0f, () => {

            int InsIndex = UnityEngine.Random.Range(1, 101);
            if (InsIndex > 1 && InsIndex < 21)
            {
                Global.Instance.ShowAdChaping(-1);
            }

        }));//插屏


        StartCoroutine(Global.TimeSeconds(1.5f, () => {

            Global.PopOpenSetActive(transform.Find("Gain/Time").gameObject);
        }));




        // At two seconds the countdown stops, the claim button is shown, and EnableNumber is reset
        // to 2 for the next opening.
        StartCoroutine(Global.TimeSeconds(2.0f, () => {
            Global.PushOpenSetActive(CommonBtn.gameObject);
            IsEnableBtn = false;
            EnableNumber = 2;
            transform.Find("Gain/Time").GetComponent<Text>().text = EnableNumber.ToString();
            Global.PopOpenSetActive(transform.Find("Gain/Time").gameObject);
        }));
    }

    public void CommonMethod()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Global.Instance.ShowAdDisMethod();
         
        }
        Global.GetAddCoin(int.Parse(GainCoin.text));
        Global.PopOpenSetActive(transform.gameObject);
        Singleton<ContextManager>.Instance.Pop();
        Singleton<ContextManager>.Instance.Push(new MainViewContext());
        // DrawCoinIndexRed is cleared before Global.GameRain runs.
        MyConstData.DrawCoinIndexRed = 0;
        Global.GameRain();

    }

    public void VideoMethod()
    {
        // WatchVideo 13 marks ad 32 as the sign video, whose result comes back through
        // SignVideoAward.
        MyConstData.WatchVideo = 13;
            Global.Instance.ShowAd(32);
            
        
    }

    private void OnDisable()
    {
        // Calls Global.PopOpenSetActive on the claim button on every disable; the two-second timer
        // in OnEnable passes it to PushOpenSetActive again.
        Global.PopOpenSetActive(CommonBtn.gameObject);

    }
    // Update is called once per frame
    void Update()
    {
        if (IsEnableBtn)
        {
            Enabletimer += Time.deltaTime;
            // Enabletimer is reset to zero rather than reduced by one, so any time past the full
            // second is dropped from each tick.
            if (Enabletimer >= 1)
            {
                EnableNumber--;
                transform.Find("Gain/Time").GetComponent<Text>().text = EnableNumber.ToString();
                Enabletimer = 0;
            }
        }

        if (MyConstData.SignVideoAward)
        {
            Global.GetAddCoin(int.Parse(GainCoin.text));
            Global.PopOpenSetActive(transform.gameObject);
            Singleton<ContextManager>.Instance.Pop();
            Singleton<ContextManager>.Instance.Push(new MainViewContext());
            Global.Instance.ShowAdDisMethod();
             MyConstData.DrawCoinIndexRed = 0;
            Global.GameRain();
            // Clearing the flag after the payout keeps a single video from paying on every frame.
            MyConstData.SignVideoAward = false;

        }
    }
}
