/*
 * Shows a coin-reward popup for the amount in MyConstData.TaskShakeCoin and pays it either once or
 * doubled after a video ad. On each enable it requests ads, shows a countdown in Gain/Time that
 * Update lowers while IsGetBtn is set, and schedules timed callbacks that hide and reset that
 * countdown. Both pay buttons close the popup, and OnDisable calls the ad teardown every time the
 * popup is hidden.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
public class PersonHint : MonoBehaviour
{
    /// <summary>
    /// The countdown value shown in Gain/Time. Update lowers it once per whole second, and the
    /// 2.5-second callback resets it to 2 for the next opening.
    /// </summary>
    int GetNumber = 2;
    float timer;
    bool IsGetBtn;
    public Button CommonBtn;
    public Button VideoBtn;
    public Text Coin;
    public Text GainCoin;
    void Start()
    {
        CommonBtn.onClick.AddListener(CommonMethod);
        VideoBtn.onClick.AddListener(VideoMethod);
    }

    void OnEnable()
    {
        if (Application.platform==RuntimePlatform.Android)
        {
            Global.Instance.ShowAdMethod(-1);
        }
        Coin.text = MyConstData.TaskShakeCoin.ToString();
        GainCoin.text = MyConstData.TaskShakeCoin.ToString();
        IsGetBtn = true;
        Global.PushOpenSetActive(transform.Find("Gain/Time").gameObject);
        // One second in, an Android device rolls a number from 1 to 100 and shows an interstitial
        // for rolls 2 through 20, which is 19 of the 100 outcomes.
        StartCoroutine(Global.TimeSeconds(1, () =>
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                int ChapinNumber = UnityEngine.Random.Range(1, 101);
                if (ChapinNumber > 1 && ChapinNumber < 21)
                {
                    Global.Instance.ShowAdChaping(-1);
                }
            }

        }));           
        // Two timers end the countdown: at 1.5 s it is hidden, and at 2.5 s counting stops, the
        // value resets to 2 and it is hidden again.
        StartCoroutine(Global.TimeSeconds(1.5f,()=> {
            Global.PopOpenSetActive(transform.Find("Gain/Time").gameObject);
        }));

        StartCoroutine(Global.TimeSeconds(2.5f, () =>
        {
            IsGetBtn = false;
            GetNumber = 2;
            transform.Find("Gain/Time").GetComponent<Text>().text = GetNumber.ToString();

            Global.PopOpenSetActive(transform.Find("Gain/Time").gameObject);
        }));
        // This interstitial call runs on every platform and every enable, regardless of the random
        // roll above.
        Global.Instance.ShowAdChaping(-1);
    }


    /// <summary>
    /// Pays the integer parsed from Coin.text once, so the label must still hold the number written
    /// in OnEnable.
    /// </summary>
    public void CommonMethod()
    {
        MyConstData.RedandCoin = 0;
        Global.GameRain();
        Global.GetAddCoin(int.Parse(Coin.text));
        Global.PopOpenSetActive(transform.gameObject);
    }


    /// <summary>
    /// Starts rewarded ad 32, then after 0.5 s pays twice the shown amount (18000 becomes 36000)
    /// and closes the popup. The payout does not wait for any result from the ad.
    /// </summary>
    public void VideoMethod() 
    {
        MyConstData.WatchVideo = 9;
        Global.Instance.ShowAd(32);
        StartCoroutine(Global.TimeSeconds(0.5f, () => { 
            Global.GetAddCoin(int.Parse(Coin.text) * 2);
            Global.PopOpenSetActive(transform.gameObject);
            Global.GameRain();
        })); 
    }
    
    void OnDisable()
    {
        Global.Instance.ShowAdDisMethod();
    }

    /// <summary>
    /// Adds frame time until a full second has built up, then lowers the countdown by one and sets
    /// timer back to 0, dropping any fraction over the second.
    /// </summary>
    void Update()
    {
        if (IsGetBtn)
        {
            timer += Time.deltaTime;
            if (timer >= 1)
            {
                GetNumber--;
                transform.Find("Gain/Time").GetComponent<Text>().text = GetNumber.ToString();
                timer = 0;
            }
        }
    }
}
