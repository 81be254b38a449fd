/*
 * Runs a screen where the player picks one of three randomly rolled heroines. OnEnter resets the
 * screen: it makes push calls on the buttons, titles and hint, and pop calls on the panels and
 * Enter. Start wires Enter to pop the current context and each Wife button to WifeMethod.
 * WifeMethod rolls an index for every panel, sets that panel's Spine animation and name, and
 * matches the clicked button's name to record the chosen panel's index in
 * MyConstData.WifeNumberIndex. OnEnter reads MyConstData.Level to pick the People animation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using Spine.Unity;
using MoleMole;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class WiveView : BaseView
{

    public Text TextHint;
    private NetClient Client;

    public RectTransform People;
    /// <summary>
    /// WifeMethod matches these buttons by name: Wive1, Wive2 and Wive3 select WifeCotent[0], [1]
    /// and [2].
    /// </summary>
    public Button[] Wife;
    public Button Enter;
    /// <summary>
    /// Each panel is expected to hold a Spine child, an Icon/Title text and a Flower child, which
    /// are looked up by path at run time.
    /// </summary>
    public RectTransform[] WifeCotent;
    public Image[] TitleText;


    public override void OnEnter(BaseContext context)
    {
        foreach (var item in Wife)
        {
            Global.PushOpenSetActive(item.gameObject);
           
        }
        foreach (var item in TitleText)
        {
             Global.PushOpenSetActive(item.gameObject);
        }
        foreach (var item in WifeCotent)
        {
            Global.PopOpenSetActive(item.gameObject);
            Global.PopOpenSetActive(item.transform.Find("Flower").gameObject);
        }
        Global.PushOpenSetActive(TextHint.gameObject);
        Global.PopOpenSetActive( Enter.gameObject);
        // The animation is "<Level>_1", so Level 3 plays "3_1", on track 0 in place of the one a
        // lower level left there.
        People.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, (MyConstData.Level).ToString() + "_1", true);
        // This puts People back at its starting spot, undoing the move WifeMethod made for the
        // last pick.
        People.transform.localPosition = new Vector3(266, -638);
        // The last sibling draws over the other children of the same parent. Each lifecycle hook
        // repeats this so the view stays in front.
        transform.SetAsLastSibling();

    }


    public override void OnExit(BaseContext context)
    {
        transform.SetAsLastSibling();
    }
    public override void OnPause(BaseContext context)
    {
        transform.SetAsLastSibling();
    }
    public override void OnResume(BaseContext context)
    {
        transform.SetAsLastSibling();
    }

    void Start()
    {

        Enter.onClick.AddListener(delegate {
            ContextManager.Instance.Pop();
        });
        foreach (var item in Wife)
        {
            // Every Wife button shares WifeMethod, which tells the buttons apart by the selected
            // object's name.
            item.onClick.AddListener(WifeMethod);
        }

    }


    public void WifeMethod()
        {
        // The button is read first because the clicked button is identified below by this object's
        // name.
        GameObject btn = EventSystem.current.currentSelectedGameObject;
        foreach (var item in Wife)
        {
            Global.PopOpenSetActive(item.gameObject);

        }
        foreach (var item in TitleText)
        {
            Global.PopOpenSetActive(item.gameObject);
        }
        foreach (var item in WifeCotent)
        {
            Global.PushOpenSetActive(item.gameObject);
            // With int bounds, Range excludes the upper bound, so indices run 1 to 16 and the
            // default case is never reached. Each panel rolls on its own, so two panels can show
            // the same index.
            int wifeIndex = UnityEngine.Random.Range(1, 17);
            // The index is kept as text in startingAnimation, and the name checks below parse it
            // back from there, so it must be set first.
            item.transform.Find("Spine").GetComponent<SkeletonGraphic>().startingAnimation = wifeIndex.ToString();
            // Index 5 plays animation "5" once and without looping, on track 0 in place of the
            // previous round's heroine.
            item.transform.Find("Spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, wifeIndex.ToString(), false);
            // Each index from 1 to 16 writes its own display name into the panel's Icon/Title
            // text.
            switch (wifeIndex)
            {
                case 1:
                    item.transform.Find("Icon/Title").GetComponent<Text>().text = "花木兰";
                    break;
                case 2:
                    item.transform.Find("Icon/Title").GetComponent<Text>().text = "芙蓉";
                    break;
                case 3:
                    item.transform.Find("Icon/Title").GetComponent<Text>().text = "貂蝉";
                    break;
                case 4:
                    item.transform.Find("Icon/Title").GetComponent<Text>().text = "上官婉";
                    break;
                case 5:
                    item.transform.Find("Icon/Title").GetComponent<Text>().text = "褒姒";
                    break;
                case 6:
                    item.transform.Find("Icon/Title").GetComponent<Text>().text = "妲己";
                    break;
                case 7:
                    item.transform.Find("Icon/Title").GetComponent<Text>().text = "甄宓";
                    break;
                case 8:
                    item.transform.Find("Icon/Title").GetComponent<Text>().text = "蔡琰";
                    break;
                case 9:
                    item.transform.Find("Icon/Title").GetComponent<Text>().text = "王昭君";
                    break;
                case 10:
                    item.transform.Find("Icon/Title").GetComponent<Text>().text = "杨贵妃";
                    break;
                case 11:
                    item.transform.Find("Icon/Title").GetComponent<Text>().text = "小乔";
                    break;
                case 12:
                    item.transform.Find("Icon/Title").GetComponent<Text>().text = "武则天";
                    break;
                case 13:
                    item.transform.Find("Icon/Title").GetComponent<Text>().text = "祝英台";
                    break;
                case 14:
                    item.transform.Find("Icon/Title").GetComponent<Text>().text = "穆桂英";
                    break;
                case 15:
                    item.transform.Find("Icon/Title").GetComponent<Text>().text = "何仙姑";
                    break;
                case 16:
                    item.transform.Find("Icon/Title").GetComponent<Text>().text = "西施";
                    break;
                default:
                    break;
            }
        }

        // Example: if WifeCotent[0] rolled 7, its startingAnimation is "7", so clicking Wive1 sets
        // WifeNumberIndex to 7 and moves People to (120, 55). A button with any other name changes
        // neither, and the previous index is kept and logged.
        if (btn.name == "Wive1")
        {

            MyConstData.WifeNumberIndex = int.Parse( WifeCotent[0].transform.Find("Spine").GetComponent<SkeletonGraphic>().startingAnimation);
            Global.PushOpenSetActive(WifeCotent[0].transform.Find("Flower").gameObject);
            People.transform.localPosition = new Vector3(120, 55);
        }
        if (btn.name == "Wive2")
        {
            MyConstData.WifeNumberIndex =int.Parse( WifeCotent[1].transform.Find("Spine").GetComponent<SkeletonGraphic>().startingAnimation);
            Global.PushOpenSetActive(WifeCotent[1].transform.Find("Flower").gameObject);
            People.transform.localPosition = new Vector3(120, -246);
        }
        if (btn.name == "Wive3")
        {
           
            MyConstData.WifeNumberIndex = int.Parse( WifeCotent[2].transform.Find("Spine").GetComponent<SkeletonGraphic>().startingAnimation);
            Global.PushOpenSetActive(WifeCotent[2].transform.Find("Flower").gameObject);
            People.transform.localPosition = new Vector3(120, -550);
        }
        Debug.Log("娶妻的ID" + MyConstData.WifeNumberIndex);
        // This reverses OnEnter's calls on the hint and Enter once a choice is made.
        Global.PopOpenSetActive(TextHint.gameObject);
        Global.PushOpenSetActive(Enter.gameObject);
    }
   

    void Update()
    {
       
    }
}
