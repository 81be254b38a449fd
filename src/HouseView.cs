/*
 * Shows the house for MyConstData.Level and lets the player browse other levels' houses from the
 * buttons under HouseContent. OnEnter unmasks the buttons up to the current level, loads that
 * level's image, animation and table row, and scrolls the level bar to it. Start places the panel
 * for the screen height and wires the return button and each house button. Clicking an owned level
 * runs a tween chain that drops the house, swaps it and raises it again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using MoleMole;
using Spine.Unity;
public class HouseViewContext : BaseContext
{
    public HouseViewContext() : base(UIType.HouseView)
    {
    }
}

public class HouseView : BaseView
{
    public RectTransform ScollBall;       //滚动球
    public Text[] TextCount;              //5个选择框
    public RectTransform Content;         //等级按钮父物体
    public RectTransform HouseContent;    //五个房子父物体   
    public Image Plank;                   //面板
    public RectTransform House;           //房子
    public Image HouseImage;              //房子背景
    public override void OnEnter(BaseContext context)
    {
        // Children 0 to Level-1 get their Mask popped, so Level 3 unmasks the first three.
        // HouseBtnMethod counts a house as owned only when its Mask is inactive.
        for (int i = 0; i < MyConstData.Level; i++)
        {
            Global.PopOpenSetActive(HouseContent.GetChild(i).transform.Find("Mask").gameObject);
        }
        Global.LoadResource(HouseImage,"House/"+MyConstData.Level);
        HouseImage.SetNativeSize();
        House.transform.Find("People").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,MyConstData.Level+"_1",true);
        // The level table is indexed from zero, hence Level - 1 here and in the click handler.
        Global.LoadHouseLevelXlsx(MyConstData.Level - 1,TextCount[0],TextCount[1],TextCount[2],TextCount[3],TextCount[4],TextCount[5]);
        // Level 1 gives 0 and level 51 gives 1, so level 26 gives 0.5. Scrollbar clamps its value
        // to 0–1, so later levels stay at the end.
        ScollBall.GetComponent<Scrollbar>().value = (MyConstData.Level-1)/50f;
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
        transform.SetAsLastSibling ();
    }
    // Start is called before the first frame update
    void Start()
    {
        // Only a height of exactly 1334 takes the first position. 1600 and up takes the lowest,
        // and any other height, e.g. 1440, takes -301.
        if (Screen.height == 1334)
        {
            Plank.transform.localPosition =new Vector3(6f, -260f, 0f);
        }
        else if (Screen.height >= 1600)
        {
            Plank.transform.localPosition =new Vector3(6f, -344f, 0f);
        }           
        else
        {
            Plank.transform.localPosition =new Vector3(6f, -301f, 0f);
        }
        transform.Find("Top/Return").GetComponent<Button>().onClick.AddListener(()=>{

            ContextManager.Instance.Pop();
        });
      for (int i =0;i<HouseContent.childCount ;i++)
      {
        HouseContent.GetChild(i).GetComponent<Button>().onClick.AddListener(HouseBtnMethod);
      }
    }
    public void HouseBtnMethod ()
    {
        // Disabling every house button blocks a second click during the chain. The unowned path
        // re-enables them at once, the owned path at the chain's end.
        for (int i =0;i<HouseContent.childCount ;i++)
        {
            HouseContent.GetChild(i).GetComponent<Button>().enabled = false;
        }  
        GameObject btn = EventSystem.current.currentSelectedGameObject;
        // The button's name must parse as an int, and the same name picks the house image and
        // people animation below.
        int Index = int.Parse(btn.name);
        string OnclickLevelText = btn.transform.Find("Text/Level").GetComponent<Text>().text;
        // The level label must hold a '.' followed by a number: "Lv.7" splits into two parts and
        // gives 7, which reads table row 6.
        string [] OnclickLevelParts = OnclickLevelText.Split('.');
        int OnclickLevel = int.Parse(OnclickLevelParts[1]);
        if (!btn.transform.Find("Mask").gameObject.activeSelf)
        {
            for (int i =0;i<HouseContent.childCount ;i++)
            {
                 Global.LoadResource(HouseContent.GetChild(i).transform.Find("Text").GetComponent<Image>(),"Load/等级底框");
            }
            Global.LoadResource(btn.transform.Find("Text").GetComponent<Image>(),"Load/选中等级底框");
    
        Content.transform.DOLocalMoveY(860,1).OnComplete(()=>{ 
            Global.LoadHouseLevelXlsx(OnclickLevel-1,TextCount[0],TextCount[1],TextCount[2],TextCount[3],TextCount[4],TextCount[5]);
        });         
    Plank.transform.GetComponent<Image>().DOColor( new Color32(255,255,255,255),1);
    
    // The house drops to -750 over 1.5 s and is rebuilt with the new image and animations. It then
    // rises to -180 over another 1.5 s, after which the panel fades to alpha 1 of 255 and Content
    // returns to 90.
    House.transform.DOLocalMoveY(-750,1.5f).OnComplete(()=>{
    House.GetComponent<SkeletonGraphic>().Initialize(true);
    House.transform.Find("People").GetComponent<SkeletonGraphic>().Initialize(true);

    Global.LoadResource(HouseImage,"House/"+btn.name);
    HouseImage.SetNativeSize();
    House.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"1",false);
    // Track 0, as in OnEnter, so the level shown on the next entry takes this one's place.
    House.transform.Find("People").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,btn.name+"_1",true);
            House.transform.DOLocalMoveY(-180,1.5f).OnComplete(()=>
            {
                Plank.transform.GetComponent<Image>().DOColor( new Color32(255,255,255,1),1);
                Content.transform.DOLocalMoveY(90,1);
                for (int i =0;i<HouseContent.childCount ;i++)
                {
                    HouseContent.GetChild(i).GetComponent<Button>().enabled = true;
                }  
            });
    });
        }
        else
        {
        Global.GameDebut("未拥有");
        for (int i =0;i<HouseContent.childCount ;i++)
        {
            HouseContent.GetChild(i).GetComponent<Button>().enabled = true;
        }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
