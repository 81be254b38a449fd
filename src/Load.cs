/*
 * Restores the player's saved counters from PlayerPrefs when the scene starts, and writes them
 * back with a wall-clock timestamp when the app pauses. Start first measures how long the game was
 * away, using the timestamp the last pause saved. It then loads the counters into MyConstData,
 * settles the stored day string, and compares that string with MyConstData.ServerTime to run
 * first-launch and new-day resets. OnApplicationPause rewrites the day string to today before
 * saving, so the next Start's day check sees the day of the last pause. Start and
 * OnApplicationPause must use the same key strings, because a key read under another name comes
 * back as the default.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using MoleMole;
public class Load : MonoBehaviour {
    private NetClient Client;
    private float timer;
    private StreamWriter sw;

    // Use this for initialization
    void Start () {
        Client = Camera.main.transform.GetComponent<NetClient>();
        // This runs before anything is loaded. With no LastTime saved yet, the fallback is the
        // current time, so a first launch reads about 0 minutes and gets no award.
        int Mins = GetOfflineTimeToInt(TimeType.Minute);
        if (Mins > 10)
        {
            Global.PushOpenSetActive(this.transform.Find("Offline").gameObject);
            // The award is 833 coins per whole minute away; for example, 15 minutes gives 12495.
            // This method only writes that number into the award text.
            int CoinNumber = 833 * Mins;
            this.transform.Find("Offline").GetComponent<OfflineAward>().CoinText.text = CoinNumber.ToString();
        }
        // PlayerPrefs.GetInt returns 0 for a missing key, so on a fresh install every counter
        // below starts at 0, except Level, which keeps the level 1 that the login set.
        MyConstData.UserCoin = PlayerPrefs.GetInt("UserCoin");
        MyConstData.Level = PlayerPrefs.GetInt("Level", MyConstData.Level);
        MyConstData.SignNumberIndex = PlayerPrefs.GetInt("SignNumberIndex");
        MyConstData.PlayGameIndexNumber = PlayerPrefs.GetInt("PlayGameIndexNumber");
        MyConstData.TimeAddIndexCoinSave = PlayerPrefs.GetInt("TimeAddIndexCoinSave");
        MyConstData.LevelNumberWife = PlayerPrefs.GetInt("LevelNumberWife");
        MyConstData.BalloaIndexNumber = PlayerPrefs.GetInt("BalloaIndexNumber");
        MyConstData.PhoneDrawNumber = PlayerPrefs.GetInt("PhoneDrawNumber");
        // The value is read into a local first, so an empty result can be replaced by today's date
        // below instead of overwriting the shared field.
        string timeString = PlayerPrefs.GetString("TimeNumberUpperIndex");
        MyConstData.FreeGetCoinNumber = PlayerPrefs.GetInt("FreeGetCoinNumber");
        MyConstData.RedRainNumber = PlayerPrefs.GetInt("RedRainNumber");
        MyConstData.RockNumber = PlayerPrefs.GetInt("RockNumber");
        MyConstData.RedLevelNumber = PlayerPrefs.GetInt("RedLevelNumber");
        MyConstData.AccumuTimeIndex = PlayerPrefs.GetInt("AccumuTimeIndex");
        MyConstData.GrandShareNumber = PlayerPrefs.GetInt("GrandShareNumber");
        MyConstData.GrandGetRedNumber = PlayerPrefs.GetInt("GrandGetRedNumber");
        MyConstData.GrandLevelNumber = PlayerPrefs.GetInt("GrandLevelNumber");
        MyConstData.DepositSignNumber = PlayerPrefs.GetInt("DepositSignNumber");
        MyConstData.GetPhoneSignNumber = PlayerPrefs.GetInt("GetPhoneSignNumber");
        MyConstData.FiveGetDebris = PlayerPrefs.GetInt("FiveGetDebris");
        MyConstData.FiveBeautyPeople = PlayerPrefs.GetInt("FiveBeautyPeople");
        MyConstData.FiveBeautyHeart = PlayerPrefs.GetInt("FiveBeautyHeart");
        MyConstData.FiveBeautySex = PlayerPrefs.GetInt("FiveBeautySex");
        MyConstData.FiveBeautyAllow = PlayerPrefs.GetInt("FiveBeautyAllow");
        MyConstData.FiveBeautyNature = PlayerPrefs.GetInt("FiveBeautyNature");
        MyConstData.OffLineTime = PlayerPrefs.GetInt("OffLineTime");
        MyConstData.DrawNumber = PlayerPrefs.GetInt("DrawNumber");
        MyConstData.LeveRedNumber = PlayerPrefs.GetInt("LeveRedNumber");
        MyConstData.SharemoneyProgerss = PlayerPrefs.GetFloat("SharemoneyProgerss");
        MyConstData.LevelRedOnclickBtnNumber = PlayerPrefs.GetInt("LevelRedOnclickBtnNumber");
        MyConstData.PersonShareTask = PlayerPrefs.GetInt("PersonShareTask");
        MyConstData.PersonRedTask = PlayerPrefs.GetInt("PersonRedTask");
        MyConstData.PersonLevelTask = PlayerPrefs.GetInt("PersonLevelTask");
        MyConstData.WifeNumberIndex = PlayerPrefs.GetInt("WifeNumberIndex");
        MyConstData.WifeStatus = PlayerPrefsX.GetIntArray("WifeStatus");
        Debug.Log("妻子的长度" + MyConstData.WifeStatus.Length);
        Debug.Log("当日的摇一摇次数 "+MyConstData.RockNumber);
        // GetString returns an empty string for a missing key, so a first install takes this
        // branch and starts the day string at today.
        if (timeString==string.Empty || timeString==null)
        {
            // The four branches build Year/MM/DD with month and day padded to two digits; for
            // example, month 3 and day 7 end in /03/07. That is the same shape as ServerTime in
            // Loading, which matters because the comparison below is a plain string compare.
            if (System.DateTime.Now.Month.ToString().Length == 1)
            {
                if (System.DateTime.Now.Day.ToString().Length == 1)
                {
                    MyConstData.TimeNumberUpperIndex = System.DateTime.Now.Year + "/0" + System.DateTime.Now.Month + "/0" + System.DateTime.Now.Day;
                }
                else
                {
                    MyConstData.TimeNumberUpperIndex = System.DateTime.Now.Year + "/0" + System.DateTime.Now.Month + "/" + System.DateTime.Now.Day;
                }
            }
            else
            {
                if (System.DateTime.Now.Day.ToString().Length == 1)
                {
                    MyConstData.TimeNumberUpperIndex = System.DateTime.Now.Year + "/" + System.DateTime.Now.Month + "/0" + System.DateTime.Now.Day;
                }
                else
                {
                    MyConstData.TimeNumberUpperIndex = System.DateTime.Now.Year + "/" + System.DateTime.Now.Month + "/" + System.DateTime.Now.Day;
                }
            }
        }
        else
        {
            Debug.Log("DataTimeTake+" + timeString);
           MyConstData.TimeNumberUpperIndex = timeString;
        }
        Debug.Log("进入时拿到的签到天数"+ MyConstData.SignNumberIndex);
        Debug.Log("第几次进游戏" + MyConstData.PlayGameIndexNumber);
        Debug.Log("保存的时间"+MyConstData.TimeNumberUpperIndex);
        // 判斷遊戲是否第一次啟動
        if (MyConstData.PlayGameIndexNumber == 0)
        {//啟動簽到界面
            // A first launch shows the sign view, seeds the share progress at 35.35 and DrawNumber
            // at 10, and bumps both counters to 1. Once a pause has saved PlayGameIndexNumber,
            // this block does not run again.
            Singleton<ContextManager>.Instance.Push(new SignViewContext());
            MyConstData.SharemoneyProgerss = 35.35f;
            MyConstData.PlayGameIndexNumber = MyConstData.PlayGameIndexNumber + 1;
            MyConstData.AccumuTimeIndex = MyConstData.AccumuTimeIndex + 1;
            MyConstData.DrawNumber = 10;
        }
        //判断是否第二天, 如果是, 那么奖池要重置
        if (MyConstData.ServerTime != MyConstData.TimeNumberUpperIndex)
        {
            // Any difference between the two strings, including a format difference, counts as a
            // new day. On a first launch the day string was just set to today, so this block also
            // runs only if ServerTime is not today; then both blocks push the sign view and both
            // add to the counters.
            try
            {
                Global.Instance.Clear();
            }
            catch (Exception ee)
            {
                Debug.Log(ee.Message);
                // Rethrowing after the log aborts Start, so none of the daily resets below run.
                throw;
            }
            // Start never moves TimeNumberUpperIndex to the new day; only OnApplicationPause does.
            // These increments and resets therefore repeat on each launch until a pause has saved
            // today's string.
            MyConstData.PlayGameIndexNumber = MyConstData.PlayGameIndexNumber + 1;
            MyConstData.AccumuTimeIndex = MyConstData.AccumuTimeIndex + 1;
            //红包雨重置
            MyConstData.RockNumber = 0; 
            MyConstData.RedRainNumber = 0;
            //金币免费领取次数重置
            MyConstData.FreeGetCoinNumber = 0;
            // Only these six daily counters are zeroed; others, such as SignNumberIndex, carry
            // over from day to day.
            MyConstData.GrandGetRedNumber = 0;
            MyConstData.GrandShareNumber = 0;
            MyConstData.GrandLevelNumber = 0;
            Singleton<ContextManager>.Instance.Push(new SignViewContext());

        }
        
    }

    // Update is called once per frame
    void Update () {
    }
  

    /// <summary>
    /// Unity passes true when the app is being paused and false on resume; only the true call saves
    /// anything.
    /// </summary>
    public void OnApplicationPause(bool focus)
    {
        if (focus)
        {
            // This builds the same padded Year/MM/DD as Start, and each branch assigns only when
            // the string differs, so the day string always ends up as today's.
            if (System.DateTime.Now.Month.ToString().Length == 1)
            {
                if (System.DateTime.Now.Day.ToString().Length == 1)
                {
                    if (MyConstData.TimeNumberUpperIndex != (System.DateTime.Now.Year + "/0" + System.DateTime.Now.Month + "/0" + System.DateTime.Now.Day))
                    {
                        MyConstData.TimeNumberUpperIndex = System.DateTime.Now.Year + "/0" + System.DateTime.Now.Month + "/0" + System.DateTime.Now.Day;
                    }
                        
                }
                else
                {
                    if (MyConstData.TimeNumberUpperIndex != (System.DateTime.Now.Year + "/0" + System.DateTime.Now.Month + "/" + System.DateTime.Now.Day))
                    {
                        MyConstData.TimeNumberUpperIndex = System.DateTime.Now.Year + "/0" + System.DateTime.Now.Month + "/" + System.DateTime.Now.Day;
                    }
                        
                }
            }
            else
            {
                if (System.DateTime.Now.Day.ToString().Length == 1)
                {
                    if (MyConstData.TimeNumberUpperIndex != (System.DateTime.Now.Year + "/" + System.DateTime.Now.Month + "/0" + System.DateTime.Now.Day))
                    {
                        MyConstData.TimeNumberUpperIndex = System.DateTime.Now.Year + "/" + System.DateTime.Now.Month + "/0" + System.DateTime.Now.Day;
                    }
                     
                }
                else
                {
                    if (MyConstData.TimeNumberUpperIndex != (System.DateTime.Now.Year + "/" + System.DateTime.Now.Month + "/" + System.DateTime.Now.Day))
                    {
                        MyConstData.TimeNumberUpperIndex = System.DateTime.Now.Year + "/" + System.DateTime.Now.Month + "/" + System.DateTime.Now.Day;
                    }
                    
                }
            }
            // Some keys written here, such as RedRainNumberIndex, StayRedNumberIndex and
            // LoginNumber, are not read back in Start; LoginNumber is read by Loading.Start.
            PlayerPrefs.SetInt("GrandLevelNumber", MyConstData.GrandLevelNumber);
            PlayerPrefs.SetInt("RedRainNumber", MyConstData.RedRainNumber);
            PlayerPrefs.SetInt("FreeGetCoinNumber", MyConstData.FreeGetCoinNumber);
            PlayerPrefs.SetString("TimeNumberUpperIndex", MyConstData.TimeNumberUpperIndex);
            PlayerPrefs.SetInt("PhoneDrawNumber", MyConstData.PhoneDrawNumber);
            PlayerPrefs.SetInt("SignNumberIndex", MyConstData.SignNumberIndex);
            PlayerPrefs.SetInt("BalloaIndexNumber", MyConstData.BalloaIndexNumber);
            PlayerPrefs.SetInt("LevelNumberWife", MyConstData.LevelNumberWife);
            PlayerPrefs.SetInt("PlayGameIndexNumber", MyConstData.PlayGameIndexNumber);
            PlayerPrefs.SetInt("TimeAddIndexCoinSave", MyConstData.TimeAddIndexCoinSave);
            PlayerPrefs.SetInt("RockNumber", MyConstData.RockNumber);
            PlayerPrefs.SetInt("RedLevelNumber", MyConstData.RedLevelNumber);
            PlayerPrefs.SetInt("GetPhoneSignNumber", MyConstData.GetPhoneSignNumber);
            PlayerPrefs.SetInt("AccumuTimeIndex", MyConstData.AccumuTimeIndex);
            PlayerPrefs.SetInt("GrandShareNumber", MyConstData.GrandShareNumber);
            PlayerPrefs.SetInt("GrandGetRedNumber", MyConstData.GrandGetRedNumber);
            PlayerPrefs.SetInt("DepositSignNumber", MyConstData.DepositSignNumber);
            PlayerPrefs.SetInt("FiveGetDebris", MyConstData.FiveGetDebris);
            PlayerPrefs.SetFloat("RedRainNumberIndex", MyConstData.RedRainNumberIndex);
            PlayerPrefs.SetFloat("StayRedNumberIndex", MyConstData.StayRedNumberIndex);
            PlayerPrefs.SetInt("FiveBeautyPeople", MyConstData.FiveBeautyPeople);
            PlayerPrefs.SetInt("FiveBeautyHeart", MyConstData.FiveBeautyHeart);
            PlayerPrefs.SetInt("FiveBeautySex", MyConstData.FiveBeautySex);
            PlayerPrefs.SetInt("FiveBeautyAllow", MyConstData.FiveBeautyAllow);
            PlayerPrefs.SetInt("FiveBeautyNature", MyConstData.FiveBeautyNature);
            PlayerPrefs.SetInt("OffLineTime", MyConstData.OffLineTime);
            PlayerPrefs.SetInt("DrawNumber", MyConstData.DrawNumber);
            PlayerPrefs.SetInt("PersonShareTask", MyConstData.PersonShareTask);
            PlayerPrefs.SetInt("PersonRedTask", MyConstData.PersonRedTask);
            PlayerPrefs.SetInt("PersonLevelTask", MyConstData.PersonLevelTask);
            // The time is stored as the DateTime.ToBinary value in decimal text, which
            // GetOfflineTimeToInt turns back with Convert.ToInt64 and DateTime.FromBinary. Any
            // other format here would break that parse.
            PlayerPrefs.SetString("LastTime", System.DateTime.Now.ToBinary().ToString());
            PlayerPrefs.SetInt("WifeNumberIndex", MyConstData.WifeNumberIndex);
            PlayerPrefsX.SetIntArray("WifeStatus", MyConstData.WifeStatus);
            PlayerPrefs.SetInt("LeveRedNumber", MyConstData.LeveRedNumber);
            PlayerPrefs.SetInt("LevelRedOnclickBtnNumber", MyConstData.LevelRedOnclickBtnNumber);
            PlayerPrefs.SetFloat("SharemoneyProgerss", MyConstData.SharemoneyProgerss);
            PlayerPrefs.SetInt("LoginNumber", MyConstData.LoginNumber);
            PlayerPrefs.SetInt("UserCoin", MyConstData.UserCoin);
            PlayerPrefs.SetInt("Level", MyConstData.Level);
            // Save writes the values to disk immediately, so they survive if the process is killed
            // while in the background.
            PlayerPrefs.Save();
            Debug.Log("退出保存的签到天数" + MyConstData.SignNumberIndex);
           
        }
    }
   
    /// <summary>
    /// Returns whole units since the last saved pause, truncated toward zero by the int cast. For
    /// example, 10 minutes 59 seconds returns 10, which fails Start's greater-than-10 test. A clock
    /// set back gives a negative count.
    /// </summary>
    public int GetOfflineTimeToInt(TimeType type = TimeType.Minute)
    {
        DateTime nowTime = DateTime.Now;
        // Convert.ToInt64 throws on text that is not a number, so the LastTime key must only ever
        // hold what OnApplicationPause writes.
        long lastTime = Convert.ToInt64(PlayerPrefs.GetString("LastTime", DateTime.Now.ToBinary().ToString()));
        DateTime lastDateTime = DateTime.FromBinary(lastTime);
        TimeSpan ts = nowTime.Subtract(lastDateTime);
        switch (type)
        {
            case TimeType.Hour:
                return (int)ts.TotalHours;
            case TimeType.Minute:
                return (int)ts.TotalMinutes;
            case TimeType.Second:
                return (int)ts.TotalSeconds;
            // Any other TimeType value falls back to minutes, the same as the default argument.
            default:
                return (int)ts.TotalMinutes;
        }
    }
}
