/*
 * Share panel showing the user's name and id. Both buttons call the same Android activity method
 * "wxShare" through UnityPlayer.currentActivity, with argument 1 or 0.
 */
using MoleMole;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShareView : MonoBehaviour
{
    public Button WxShare;
    public Button QQShare;
    public Text Name;
    public Text Notice;
    // Start is called before the first frame update
    void Start()
    {
        WxShare.onClick.AddListener(WxMethod);
        QQShare.onClick.AddListener(QQMethod);
        this.Name.text = MyConstData.UserName;
        this.Notice.text = MyConstData.UserId.ToString();
        transform.Find("Return").GetComponent<Button>().onClick.AddListener(() => {

            Global.PopOpenSetActive(transform.gameObject);
        });
    }

    public void WxMethod()
    {
        
        // AndroidJavaClass depends on the Android runtime, so these calls are meaningful only in
        // an Android build.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("wxShare", 1);
    }

    public void QQMethod()
    {
        
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Same Java method as WxMethod; only the argument 0 differs.
        jo.Call("wxShare", 0);
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
