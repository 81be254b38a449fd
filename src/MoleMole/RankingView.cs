/*
 * Shows a paged leaderboard read from the ShareData JSON resource, six rows per page, plus a fixed
 * row with the local player's name, level and coin from MyConstData. Start fills the player row
 * and the first page. LeftRight tells the direction from the selected object's name, shifts the
 * shared StartNumber/EndNumber window by six and calls LoadList again. LoadList then rewrites the
 * same PersonData rows. Every lifecycle hook raises the view to the last sibling, and Return pops
 * the context stack.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace MoleMole
{
    public class RankingView : BaseView
    {
        public Image CurrentData;
        /// <summary>
        /// Six row slots. LoadList writes entry i into slot i - Start, so with the six-wide window
        /// this array needs at least six elements.
        /// </summary>
        public RectTransform[] PersonData;
        /// <summary>
        /// Scratch list that LoadList clears and refills on every call, holding the costs read so
        /// far for the current page.
        /// </summary>
        List<int> tmp = new List<int>();
        /// <summary>
        /// Half-open range [StartNumber, EndNumber) of JSON indices on the current page. It starts
        /// at 3 and moves only in steps of six, so Start takes the values 3, 9, ... 51.
        /// </summary>
        int StartNumber = 3;
        int EndNumber = 9;
        /// <summary>
        /// Each hook moves this view to the end of its parent's children, so it draws above its
        /// siblings on the canvas.
        /// </summary>
        public override void OnEnter(BaseContext context)
        {
            base.transform.SetAsLastSibling();
        }
        public override void OnExit(BaseContext context)
        {
            base.transform.SetAsLastSibling();
        }

        public override void OnPause(BaseContext context)
        {
            base.transform.SetAsLastSibling();
        }
        public override void OnResume(BaseContext context)
        {
            base.transform.SetAsLastSibling();
        }

        // Use this for initialization
        void Start()
        {
            LoadList(StartNumber, EndNumber);
            // Children are found by name, so the CurrentData object must keep children named Name,
            // Level, CoinTitle, CoinTitle1 and Coin.
            CurrentData.transform.Find("Name").GetComponent<Text>().text = MyConstData.UserName;
            CurrentData.transform.Find("Level").GetComponent<Text>().text = ("Lv." + MyConstData.Level);
            CurrentData.transform.Find("CoinTitle").GetComponent<Text>().text = "分红楼*0";
            CurrentData.transform.Find("CoinTitle1").GetComponent<Text>().text = "累计分红收入:";

            CurrentData.transform.Find("Coin").GetComponent<Text>().text = MyConstData.UserCoin.ToString();
            // Return pops the top context off the ContextManager stack instead of deactivating
            // this object directly.
            transform.Find("Return").GetComponent<Button>().onClick.AddListener(() =>
            {
                Singleton<ContextManager>.Instance.Pop();
            });
        }
        /// <summary>
        /// Rebuilds the page from JSON entries Start to End - 1. For each index it parses the
        /// entry's cost, then for every item now in tmp it resets the badges and row visibility and
        /// writes that entry into row i - Start, and every pass writes the same values. Rank is i -
        /// 2: entries 3..8 show ranks 1..6, and entries 9..14 show ranks 7..12.
        /// </summary>
        public void LoadList(int Start, int End)
        {

            // The resource is loaded and parsed again on every page turn. data[i] is indexed
            // before the i <= 52 check, so the array must reach index End - 1, which is 56 on the
            // last page.
            TextAsset content = Resources.Load<TextAsset>("ShareData");
            JsonData data = JsonMapper.ToObject(content.text);
            tmp.Clear();
            for (int i = Start; i < End; i++)
            {
                // int.Parse throws on a non-numeric field, which stops the page partway through.
                int TempCost = int.Parse(data[i]["剩余押运车"].ToString());
                tmp.Add(TempCost);

                tmp.Sort(delegate (int x, int y)
                {
                    return x.CompareTo(y);
                });

                foreach (var item in tmp)
                {
                    int num = i - 3 + 1;

                    // Rank images on the top three slots are shown only on the first page, where
                    // those slots hold ranks 1 to 3.
                    if (Start == 3)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            PersonData[j].transform.Find("Rank/Image").GetComponent<Image>().enabled = true;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            PersonData[j].transform.Find("Rank/Image").GetComponent<Image>().enabled = false;
                        }
                    }
                    // Start 51 is the last reachable page. There only entries 51 and 52 pass the i
                    // <= 52 check, filling slots 0 and 1, so slots 2 to 5 go to PopOpenSetActive
                    // while every other page sends them to PushOpenSetActive.
                    if (Start == 51)
                    {
                        Global.PopOpenSetActive(PersonData[2].gameObject);
                        Global.PopOpenSetActive(PersonData[3].gameObject);
                        Global.PopOpenSetActive(PersonData[4].gameObject);
                        Global.PopOpenSetActive(PersonData[5].gameObject);
                    }
                    else
                    {
                        Global.PushOpenSetActive(PersonData[2].gameObject);
                        Global.PushOpenSetActive(PersonData[3].gameObject);
                        Global.PushOpenSetActive(PersonData[4].gameObject);
                        Global.PushOpenSetActive(PersonData[5].gameObject);
                    }
                    if (i <= 52)
                    {
                        PersonData[i - Start].transform.Find("Rank").GetComponent<Text>().text = num.ToString();
                        PersonData[i - Start].transform.Find("Name").GetComponent<Text>().text = data[i]["玩家名称"].ToString();
                        // Level and both titles are fixed strings; only rank, name and cost come
                        // from the data.
                        PersonData[i - Start].transform.Find("Level").GetComponent<Text>().text = ("Lv.50");
                        PersonData[i - Start].transform.Find("CoinTitle1").GetComponent<Text>().text = "分红楼*1";
                        PersonData[i - Start].transform.Find("CoinTitle").GetComponent<Text>().text = "累计分红收入:";
                        PersonData[i - Start].transform.Find("Coin").GetComponent<Text>().text = TempCost.ToString();

                    }
                }
            }

        }

        //点击切换
        public void LeftRight()
        {
            // Direction comes from the name of the UI object that raised the click: Right
            // advances, and any other name goes back.
            GameObject CurrentObj = EventSystem.current.currentSelectedGameObject;
            if (CurrentObj.name == "Right")
            {
                // EndNumber runs 9, 15, ..., 51. At 51 the step still happens, giving Start 51 and
                // End 57, and after that 57 > 53 stops further advances.
                if (EndNumber <= 53)
                {
                    StartNumber += 6;
                    EndNumber += 6;
                    LoadList(StartNumber, EndNumber);
                }
            }
            else
            {
                // Going back stops at the first page, Start 3. Because Start changes only by six,
                // it never drops below that.
                if (StartNumber != 3)
                {
                    StartNumber -= 6;
                    EndNumber -= 6;
                    LoadList(StartNumber, EndNumber);
                }
            }
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
