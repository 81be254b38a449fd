/*
 * Settings panel that shows the user id and toggles music. It flips the AudioSource on the object
 * tagged "Canvas" and swaps the button's sprite and label. The Return and Enter buttons both only
 * close the panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class SetView : MonoBehaviour
{
    public Button Source;
    GameObject obj;
    public Text Id;

    // Start is called before the first frame update
    void Start()
    {
        // The object tagged "Canvas" must carry an AudioSource, because SoureMethod switches it on
        // and off.
        obj = GameObject.FindGameObjectWithTag("Canvas");
        Source.onClick.AddListener(SoureMethod);
        this.Id.text = MyConstData.UserId.ToString();
        transform.Find("Return").GetComponent<Button>().onClick.AddListener(() => {
            Global.PopOpenSetActive(transform.gameObject);
        });

        transform.Find("Enter").GetComponent<Button>().onClick.AddListener(() => {
            Global.PopOpenSetActive(transform.gameObject);
        });
    }

    public void SoureMethod()
    {
        // This local obj is the clicked button and hides the field; this.obj is still the Canvas.
        GameObject obj = EventSystem.current.currentSelectedGameObject;
        // The label's current text decides which way to switch, and each branch writes the other
        // value, so repeated taps alternate.
        if (obj.transform.Find("Text").GetComponent<Text>().text=="开")
        {
            this.obj.GetComponent<AudioSource>().enabled = true;
            Global.LoadResource(obj.GetComponent<Image>(), "Load/已领取");
            obj.transform.Find("Text").GetComponent<Text>().text = "关";
        }
        else
        {
            this.obj.GetComponent<AudioSource>().enabled = false;
            Global.LoadResource(obj.GetComponent<Image>(), "Load/Enter");
            obj.transform.Find("Text").GetComponent<Text>().text = "开";
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
