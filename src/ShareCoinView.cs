/*
 * Screens for shared-earnings figures built from bundled JSON. Start wires the Return button to
 * pop the context stack, then fills the totals from "Earning". It then reads "ShareData" and adds
 * one PeopleData row under Content for each entry that qualifies.
 */
using UnityEngine;
using MoleMole;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using LitJson;

/// <summary>
/// Context that pushes ShareCoinView through UIType.ShareCoinView.
/// </summary>
public class ShareCoinViewContext : BaseContext
{
    public ShareCoinViewContext() : base(UIType.ShareCoinView)
    {

    }
}




public class ShareCoinView : BaseView
{
    public RectTransform Content;
    /// <summary>
    /// Hour parsed from the current ShareData row, then compared with MyConstData.CurrentHour.
    /// </summary>
    int EntryHour = 0;
    public Text YestEarning;
    public Text HostoryEarn;
    public Text YestEaringRigbo;
    public Text SeverZongshu;
    public Text CurrentOutput;
    public Text CurrentStayOutput;

    public override void OnEnter(MoleMole.BaseContext context)
    {

        transform.SetAsLastSibling();
    }

    public override void OnExit(MoleMole.BaseContext context)
    {
        transform.SetAsLastSibling();
    }

    public override void OnPause(MoleMole.BaseContext context)
    {
        transform.SetAsLastSibling();
    }

    public override void OnResume(MoleMole.BaseContext context)
    {
        transform.SetAsLastSibling();
    }

    // Start is called before the first frame update
    void Start()
    {
        transform.Find("TopCount/Return").GetComponent<Button>().onClick.AddListener(() => {

            Singleton<ContextManager>.Instance.Pop();
        });

        ReadLoadEarn();
        ReadShareData();
    }


    public void ReadLoadEarn()
    {
        TextAsset Earn = Resources.Load<TextAsset>("Earning");
        JsonData obj = JsonMapper.ToObject(Earn.text);
        for (int i = 0; i < obj.Count; i++)
        {
            // Every row whose time key matches MyConstData.CurrentTimeAcross overwrites the three
            // texts, so the last match wins; with no match, they keep their scene values.
            if (obj[i]["时间"].ToString() == MyConstData.CurrentTimeAcross)
            {
                YestEaringRigbo.text = "￥" + obj[i]["昨日收益（每人）"].ToString() + "元";
                YestEarning.text = obj[i]["昨日收益（总）"].ToString() + "元";
                HostoryEarn.text = obj[i]["历史收益（总）"].ToString() + "元";
            }

        }

    }

    public void ReadShareData()
    {
        TextAsset ShareData = Resources.Load<TextAsset>("ShareData");
        JsonData obj = JsonMapper.ToObject(ShareData.text);
        for (int i = 0; i < obj.Count; i++)
        {
            if (obj[i]["日期"].ToString() == MyConstData.CurrentTimeAcross)
            {
                // Values longer than nine characters are taken as full date-time strings with the
                // hour at index 11; shorter ones are split on ':' and the first part is used, so
                // "14:30" gives 14.
                if (obj[i]["时间"].ToString().Length > 9)
                {
                    EntryHour = int.Parse(obj[i]["时间"].ToString().Substring(11, 2));
                }
                else
                {
                    EntryHour = int.Parse(obj[i]["时间"].ToString().Split(':')[0]);
                }
                int CurrentHour = int.Parse(MyConstData.CurrentHour);
                // Strictly greater: an entry at hour 14 appears only once the current hour is 15
                // or later.
                if (CurrentHour > EntryHour)
                {
                    // The summary texts are rewritten for each qualifying row, so they show the
                    // last such row.
                    SeverZongshu.text = obj[i]["全网总数"].ToString();
                    CurrentOutput.text = obj[i]["今日产出"].ToString();
                    CurrentStayOutput.text = obj[i]["剩余押运车"].ToString();
                    GameObject item = GameObject.Instantiate(Resources.Load<GameObject>("PeopleData"));
                    item.transform.SetParent(Content.transform);
                    item.transform.localScale = Vector3.one;
                    // After SetParent, z is set to 0 and x and y are kept.
                    item.transform.localPosition = new Vector3(item.transform.localPosition.x, item.transform.localPosition.y, 0);
                    item.transform.Find("Name").GetComponent<Text>().text = obj[i]["玩家名称"].ToString();
                    item.transform.Find("Level").GetComponent<Text>().text = "Lv.50";
                    // The head image comes from the row's base64 "icon" string and is decoded in a
                    // coroutine.
                    StartCoroutine(Global.Base64ToImage(item.transform.Find("Head/Image").GetComponent<Image>(), obj[i]["icon"].ToString()));


                }

            }
        }


    }



    // Update is called once per frame
    void Update()
    {

    }
}
