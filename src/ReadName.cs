/*
 * Real-name form panel. SubmitMethod checks that the name and ID number fields are filled, showing
 * a prompt through Global.GameDebut for the first empty one. On success it only logs and closes
 * the panel through PopOpenSetActive, and Return closes it the same way. Two helpers call Java
 * methods on the current Android activity.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ReadName : MonoBehaviour
{
    int Index;
    public Button EnterBtn;
    public InputField Name;
    public InputField IdNumber;
    // Use this for initialization
    void Start()
    {
        EnterBtn.onClick.AddListener(SubmitMethod);
        transform.Find("Return").GetComponent<Button>().onClick.AddListener(() =>
        {
            Global.PopOpenSetActive(transform.gameObject);

        });
    }

    public void SubmitMethod()
    {
        // The name is checked first, so when both fields are empty only the name prompt shows.
        if (Name.text == string.Empty || Name.text == null)
        {
            Global.GameDebut("请输入你的姓名");
            return;
        }
        else if (IdNumber.text == string.Empty || IdNumber.text == null)
        {
            Global.GameDebut("请输入你的身份证号");
            return;
        }
        else {
            Debug.Log("提交成功");
            Global.PopOpenSetActive(transform.gameObject);
        }
    }

    public void AndroidCs() {

        // Goes through UnityPlayer.currentActivity, so it works only in an Android player whose
        // activity defines show. AndroidInit does the same with init.
        AndroidJavaClass self = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = self.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("show");
    }
    public void AndroidInit()
    {
        AndroidJavaClass self = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = self.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("init");
    }

   

    // Update is called once per frame
    void Update()
    {

    }
}
