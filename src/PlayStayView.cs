/*
 * Runs a red-packet claim popup: a red packet slides up, and the player takes it either directly
 * or through a video ad. Either way the Get panel then shows the 0.5 amount, which GetFurlMethod
 * credits as Rmb. Claiming marks today's reward as taken in PlayShareRed and adds one to
 * GrandGetRedNumber, the counter the personal center compares against 5.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlayStayView : MonoBehaviour
{
    public Text Coin;
    public Image Red;
    public Button Return;
    public Button Getbtn;
    public Button Commbtn;
    public Button FurlBtn;
    public Image LeftHint;
    void Start()
    {
        Return.onClick.AddListener(()=> {
            // Red is put back at y = -380 on every exit so the next OnEnable tween starts from
            // below.
            Red.transform.localPosition = new Vector3(Red.transform.localPosition.x, -380, 0);
            Global.PopOpenSetActive(transform.gameObject);
        });
        Getbtn.onClick.AddListener(GetCoinRedMethod);
        Commbtn.onClick.AddListener(CommbtnMethod);
        FurlBtn.onClick.AddListener(GetFurlMethod);
    }



    void OnEnable()
    {
        // The reward is fixed at 0.5 here, and GetFurlMethod later parses this text as the amount
        // to pay. The DOTween call moves Red to y = -70 over one second.
        Coin.text = "0.5";
        Red.transform.DOLocalMoveY(-70, 1);
    }

    /// <summary>
    /// Plain claim: marks the reward as taken, counts it, resets Red and swaps the GetRed panel for
    /// Get.
    /// </summary>
    public void CommbtnMethod()
    {
        MyConstData.PlayShareRed = true;
        MyConstData.GrandGetRedNumber += 1;
        Red.transform.localPosition = new Vector3(Red.transform.localPosition.x, -380, 0);
        Global.PopOpenSetActive(transform.Find("GetRed").gameObject);
        Global.PushOpenSetActive(transform.Find("Get").gameObject);
        Global.Instance.BuyEventLoad(20, "-1");

    }

    /// <summary>
    /// Video claim: does the same bookkeeping, hides LeftHint and starts ad 20 with WatchVideo set
    /// to 5. The panel swap waits 0.3 s in TimeVideo.
    /// </summary>
    public void GetCoinRedMethod()
    {

        Global.PopOpenSetActive(LeftHint.gameObject);
        MyConstData.PlayShareRed = true;
        MyConstData.GrandGetRedNumber += 1;
        MyConstData.WatchVideo = 5;
        Global.Instance.ShowAd(20);
        Global.Instance.BuyEventLoad(20, "-1");

        StartCoroutine(TimeVideo());  
    }

    IEnumerator TimeVideo()
    {
        yield return new WaitForSeconds(0.3f);
        Red.transform.localPosition = new Vector3(Red.transform.localPosition.x, -380, 0);
        Global.PopOpenSetActive(transform.Find("GetRed").gameObject);
        Global.PushOpenSetActive(transform.Find("Get").gameObject);
        
    }


    /// <summary>
    /// Puts GetRed and Get back in their starting state for the next opening, closes the popup and
    /// credits Coin.text. The text is parsed with the invariant culture, so 0.5 reads the same
    /// under any locale.
    /// </summary>
    public void GetFurlMethod()
    {

        Global.PopOpenSetActive(transform.Find("Get").gameObject);
        Global.PushOpenSetActive(transform.Find("GetRed").gameObject);
        Global.PopOpenSetActive(transform.gameObject); 
        Global.GetRmb(float.Parse(Coin.text, System.Globalization.CultureInfo.InvariantCulture));
        Debug.Log(MyConstData.Rmb);
    }


    void Update()
    {
               
    }
}
