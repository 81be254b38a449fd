/*
 * Runs the red envelope popup: a pulsing envelope that spins open when tapped and then shows an
 * amount that can be cashed out. OnEnable picks the amount, either a tenth of
 * MyConstData.RedRainAddCoin or a level-based value from GetRedRain. GetRedMethod starts the spin,
 * and Update ends it after 2.6 seconds by swapping the Red panel for the Get panel. FurlMethod
 * sends the amount, restores the panels for the next opening and closes the popup.
 */
using DG.Tweening;
using MoleMole;
using UnityEngine;
using UnityEngine.UI;

public class Red : MonoBehaviour
{
    /// <summary>
    /// Seconds since the last reset. Update adds to it every frame, and GetRedMethod and OnEnable
    /// reset it.
    /// </summary>
    float timer;
    bool IsRotated;
    public Text CountTitle;
    public Text Coin;
    public Button GetRed;
    public Button FurlRed;
    int CoinIndex;
    /// <summary>
    /// The current pulse tween, replaced by RedRepact and again when the scale-up completes.
    /// </summary>
    Tween tn;
    // Use this for initialization
    void Start()
    {
        GetRed.onClick.AddListener(GetRedMethod);
        FurlRed.onClick.AddListener(FurlMethod);
        // RedRepact runs at once and then every 3 seconds.
        InvokeRepeating("RedRepact", 0, 3);
    }


    private void OnEnable()
    {
        timer = 0;
        if (MyConstData.RedRainAddCoin != 0)
        {
            // InvariantCulture keeps a dot as the decimal separator, so the invariant parse in
            // FurlMethod can read the text back.
            Coin.text = (MyConstData.RedRainAddCoin / 10).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        else
        {
            GetRedRain();
        }
        // A single-character amount moves the title closer. An amount such as 1.59 has four
        // characters and gets x 58.
        if (Coin.text.Length ==1)
        {
            CountTitle.transform.localPosition = new Vector3(33, CountTitle.transform.localPosition.y, CountTitle.transform.localPosition.z);
        }
        else
        {
            CountTitle.transform.localPosition = new Vector3(58, CountTitle.transform.localPosition.y, CountTitle.transform.localPosition.z);

        }
    }

    /// <summary>
    /// Pauses the running tween, scales Get to 1.1 over 2 seconds, then to 0.9 over 2. The cycle
    /// takes 4 seconds but repeats every 3, so at 3 seconds the scale-down is paused halfway and a
    /// new scale-up starts from that size.
    /// </summary>
    public void RedRepact()
    {
        tn.Pause();
        tn = transform.Find("Red/Get").DOScale(new Vector3(1.1f, 1.1f, 1.1f), 2).OnComplete(() =>
        {
            tn = transform.Find("Red/Get").DOScale(new Vector3(0.9f, 0.9f, 0.9f), 2);
        });
    }
    public void GetRedMethod()
    {
        MyConstData.GrandGetRedNumber++;
        timer = 0;
        // Update starts the spin. Resetting timer gives the spin the full 2.6 seconds.
        IsRotated = true;
    }
    public void FurlMethod()
    {
        try
        {
            // Throws if Coin.text is not a number. The catch then still resets the panels and
            // closes the popup before rethrowing.
            float G = float.Parse(Coin.text, System.Globalization.CultureInfo.InvariantCulture);
            Global.GetRmb(G);
            // The callback ignores the reply.
            StartCoroutine(Global.Instance.LoadRmb(G, delegate (string result, string jsondata)
            {
            }));
        }
        catch (System.Exception er)
        {
            Debug.Log("異常" + er.Message);
            // Moves Get back and Red forward, so the next opening starts on the unopened envelope.
            Global.PopOpenSetActive(transform.Find("Get").gameObject);
            Global.PushOpenSetActive(transform.Find("Red").gameObject);
            // Inside RedRainView the popup leaves by popping the context; elsewhere it closes its
            // own object.
            if (transform.parent.name == "RedRainView")
            {
                Singleton<ContextManager>.Instance.Pop();
            }
            else
            {
                Global.PopOpenSetActive(transform.gameObject);
            }
            throw;
        }
        Global.PopOpenSetActive(transform.Find("Get").gameObject);
        Global.PushOpenSetActive(transform.Find("Red").gameObject);
        if (transform.parent.name == "RedRainView")
        {
            Singleton<ContextManager>.Instance.Pop();
        }
        else
        {
            Global.PopOpenSetActive(transform.gameObject);
        }
        // Rain reads this flag and spawns DrawRed instead of Coin from now on.
        MyConstData.DrawCoinIndexRed = 1;
        Global.GameRain();
    }
    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (IsRotated)
        {
            // Turns 5 degrees per frame, so the spin speed depends on frame rate.
            transform.Find("Red/Get").transform.Rotate(Vector3.up * 5);
            if (timer >= 2.6f)
            {
                // Euler(1, 1, 1) is the fixed rest pose, not the identity rotation.
                transform.Find("Red/Get").transform.rotation = Quaternion.Euler(1, 1, 1);
                Global.PopOpenSetActive(transform.Find("Red").gameObject);
                Global.PushOpenSetActive(transform.Find("Get").gameObject);
                timer = 0;
                IsRotated = false;
            }
        }
    }

    /// <summary>
    /// Sets Coin.text and CoinIndex from Level in two-level bands. The tests are separate ifs, so
    /// where bands overlap the last match wins: Level 17 or 18 gets 1.74 and then 1.67, and Level
    /// 19 gets 1.74 and then 1.65. Below 5, or from 49 up, nothing matches and Coin keeps its old
    /// text.
    /// </summary>
    public void GetRedRain()
    {
        //增加等级不同数值
        if (MyConstData.Level >= 5 && MyConstData.Level < 7)
        {
            Coin.text = "1.59";
            CoinIndex = 1;
        }
        if (MyConstData.Level >= 7 && MyConstData.Level < 9)
        {
            Coin.text = "1.43";
            CoinIndex = 1;
        }
        if (MyConstData.Level >= 9 && MyConstData.Level < 11)
        {
            Coin.text = "1.09";
            CoinIndex = 1;
        }
        if (MyConstData.Level >= 11 && MyConstData.Level < 13)
        {
            Coin.text = "1.12";
            CoinIndex = 1;
        }
        if (MyConstData.Level >= 13 && MyConstData.Level < 15)
        {
            Coin.text = "1.27";
            CoinIndex = 1;
        }
        if (MyConstData.Level >= 15 && MyConstData.Level < 17)
        {
            // This band sets only the text, so CoinIndex keeps its previous value.
            Coin.text = "1.74";
        }
        if (MyConstData.Level >= 17 && MyConstData.Level < 20)
        {
            Coin.text = "1.74";
            CoinIndex = 1;
        }
        if (MyConstData.Level >= 17 && MyConstData.Level < 19)
        {
            Coin.text = "1.67";
            CoinIndex = 1;
        }
        if (MyConstData.Level >= 19 && MyConstData.Level < 21)
        {
            Coin.text = "1.65";
            CoinIndex = 1;
        }
        if (MyConstData.Level >= 21 && MyConstData.Level < 23)
        {
            Coin.text = "1.47";
            CoinIndex = 1;
        }
        if (MyConstData.Level >= 23 && MyConstData.Level < 25)
        {
            Coin.text = "1.5";
            CoinIndex = 1;
        }
        if (MyConstData.Level >= 25 && MyConstData.Level < 27)
        {
            // The only band that sets CoinIndex to 0.
            Coin.text = "0.96";
            CoinIndex = 0;
        }
        if (MyConstData.Level >= 27 && MyConstData.Level < 29)
        {
            Coin.text = "1.67";
            CoinIndex = 1;
        }
        if (MyConstData.Level >= 29 && MyConstData.Level < 31)
        {
            Coin.text = "1.31";
            CoinIndex = 1;
        }
        if (MyConstData.Level >= 31 && MyConstData.Level < 33)
        {
            Coin.text = "1.03";
            CoinIndex = 1;
        }
        if (MyConstData.Level >= 33 && MyConstData.Level < 35)
        {
            Coin.text = "1.24";
            CoinIndex = 1;
        }
        if (MyConstData.Level >= 35 && MyConstData.Level < 37)
        {
            Coin.text = "1.01";
            CoinIndex = 1;
        }
        if (MyConstData.Level >= 37 && MyConstData.Level < 39)
        {
            Coin.text = "0.75";
            CoinIndex = 1;
        }
        if (MyConstData.Level >= 39 && MyConstData.Level < 41)
        {
            Coin.text = "1.03";
            CoinIndex = 1;
        }
        if (MyConstData.Level >= 41 && MyConstData.Level < 43)
        {
            Coin.text = "1.15";
            CoinIndex = 1;
        }
        if (MyConstData.Level >= 43 && MyConstData.Level < 45)
        {
            Coin.text = "1.09";
            CoinIndex = 1;
        }
        if (MyConstData.Level >= 45 && MyConstData.Level < 47)
        {
            Coin.text = "1.94";
            CoinIndex = 1;
        }
        if (MyConstData.Level >= 47 && MyConstData.Level < 49)
        {
            Coin.text = "1.96";
            CoinIndex = 1;
        }
    }
}
