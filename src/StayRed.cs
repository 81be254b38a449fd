/*
 * Drives a red-packet panel. OnEnable rolls a cash amount between 0.5 and 2, shows it and slides
 * the Red image from y -380 up to -70 with DOTween. The packet opens directly through
 * CommbtnMethod, or on Android after an ad through GetCoinRedMethod; in that case Update finishes
 * once MyConstData.MainStayVideoAward is set, and both paths swap the "GetRed" child for the "Get"
 * child. GetFurlMethod then asks Global.Instance.LoadRmb to pay the shown amount, crediting it
 * locally only on "200", and closes the panel either way.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Networking;
using LitJson;


public class StayRed : MonoBehaviour
{
    public Text CountTitle;
    public Text ViewContent;
    public Text Coin;
    public Image Red;
    public Button Return;
    public Button Getbtn;
    public Button Commonbtn;
    public Button FurlBtn;
    void Start()
    {
        Return.onClick.AddListener(() =>
        {
            // Resetting Red to y -380 on every exit path lets the next OnEnable slide it up again
            // from the same start.
            Red.transform.localPosition = new Vector3(Red.transform.localPosition.x, -380, 0);
            Global.PopOpenSetActive(transform.gameObject);
        });

        Getbtn.onClick.AddListener(GetCoinRedMethod);
        Commonbtn.onClick.AddListener(CommbtnMethod);
        FurlBtn.onClick.AddListener(GetFurlMethod);
    }

    private void OnEnable()
    {
        // The amount is 0.5..2, shown to the cent. For example, 1.2345 shows as "1.23" and 1.5 as "1.50".
        float count = UnityEngine.Random.Range(0.5f, 2f);
        Coin.text = count.ToString("0.00");
        ViewContent.text = count.ToString("0.00") + "元";
        if (Coin.text.Length == 1)
        {
            CountTitle.transform.localPosition = new Vector3(33, CountTitle.transform.localPosition.y, CountTitle.transform.localPosition.z);
        }
        else
        {
            CountTitle.transform.localPosition = new Vector3(58, CountTitle.transform.localPosition.y, CountTitle.transform.localPosition.z);
        }
        Red.transform.DOLocalMoveY(-70, 1);
    }

    public void CommbtnMethod()
    {
        // Both claim buttons set MyConstData.StayRedEnterBtn and count one more packet in
        // MyConstData.GrandGetRedNumber first; here the event report runs only on Android.
        MyConstData.StayRedEnterBtn = true;
        MyConstData.GrandGetRedNumber++;
       
        Red.transform.localPosition = new Vector3(Red.transform.localPosition.x, -380, 0);
        Global.PopOpenSetActive(transform.Find("GetRed").gameObject);
        Global.PushOpenSetActive(transform.Find("Get").gameObject);
        if (Application.platform == RuntimePlatform.Android)
        {
            Global.Instance.BuyEventLoad(20, "-1");
        }
    }

    public void GetCoinRedMethod()
    {
        MyConstData.StayRedEnterBtn = true;
        MyConstData.GrandGetRedNumber++;
        // Off Android this method only sets the two values above; the panel swap waits for Update.
        if (Application.platform == RuntimePlatform.Android)
        {
            MyConstData.WatchVideo = 5;
            Global.Instance.ShowAd(20);
            Global.Instance.BuyEventLoad(20, "-1");
        }
    }

    public void GetFurlMethod()
    {

        // Reads back the amount OnEnable wrote, already rounded to cents, so both the request and
        // the local credit use a value such as 1.23, not the raw roll.
        float RmbNumer = float.Parse(Coin.text);
        StartCoroutine(Global.Instance.LoadRmb(RmbNumer, (result, JsonData) =>
        {

            // Only a "200" result credits the cash. Any other result skips Global.GetRmb but
            // resets the panel the same way, so the "GetRed" child shows again at the next
            // opening.
            switch (result)
            {
                case "200":
                    try
                    {
                        Global.GetRmb(RmbNumer);
                        Debug.Log(MyConstData.Rmb);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.Log(ex.Message);
                        // The exception is logged and rethrown, so the panel-reset lines after it
                        // are skipped when crediting throws.
                        throw;
                    }
                    Global.PopOpenSetActive(transform.Find("Get").gameObject);
                    Global.PushOpenSetActive(transform.Find("GetRed").gameObject);
                    Global.PopOpenSetActive(transform.gameObject);
                    MyConstData.DrawCoinIndexRed = 1;
                    Global.GameRain();
                    break;
                default:
                    Global.PopOpenSetActive(transform.Find("Get").gameObject);
                    Global.PushOpenSetActive(transform.Find("GetRed").gameObject);
                    Global.PopOpenSetActive(transform.gameObject);
                    MyConstData.DrawCoinIndexRed = 1;
                    Global.GameRain();
                    break;
            }
        }));
    }
    void Update()
    {
        // Finishes the ad path of GetCoinRedMethod with the same swap as CommbtnMethod, then
        // clears the flag so the swap runs once.
        if (MyConstData.MainStayVideoAward)
        {
            Red.transform.localPosition = new Vector3(Red.transform.localPosition.x, -380, 0);
            Global.PopOpenSetActive(transform.Find("GetRed").gameObject);
            Global.PushOpenSetActive(transform.Find("Get").gameObject);
            MyConstData.MainStayVideoAward = false;
        }
    }

   
}
