/*
 * Records the wall-clock time in PlayerPrefs under "LastTime" when the app quits or pauses, and
 * reports the time since then in hours, minutes or seconds. Times are stored as DateTime.ToBinary
 * strings and read back with FromBinary. With no stored key, the default is the current time, so
 * the result is about zero. Instance finds the scene's component on first use.
 */
using System;
using UnityEngine;

public class OfflineTimeManager : MonoBehaviour
{
    private static OfflineTimeManager _instance;

    /// <summary>
    /// Searches the scene only while the cache is null; it returns null if no OfflineTimeManager
    /// exists.
    /// </summary>
    public static OfflineTimeManager Instance{
        get{
            if(_instance == null){
                _instance = FindObjectOfType<OfflineTimeManager>();
            }
            return _instance;
        }
    }
    

    void OnApplicationQuit(){  
        PlayerPrefs.SetString("LastTime",System.DateTime.Now.ToBinary().ToString());
    }

    void OnApplicationPause(bool isPause){  
        if(isPause)
        {
            PlayerPrefs.SetString("LastTime", System.DateTime.Now.ToBinary().ToString());
            // Save writes the value to disk right away on pause; on quit, Unity saves PlayerPrefs
            // itself.
            PlayerPrefs.Save();
        }
    }
    
    /// <summary>
    /// 获取离线时间，以分钟为单位（接受离线的类型）
    /// </summary>
    /// <param name="type">时间类型-枚举</param>
    /// <returns>double type</returns>
    public double GetOfflineTimeToDouble(TimeType type = TimeType.Minute){
        //获取当前时间
        System.DateTime nowTime = System.DateTime.Now;
        //获取上次退出游戏时间
        var lastTimeStr = PlayerPrefs.GetString("LastTime",System.DateTime.Now.ToBinary().ToString());
        // A stored value that is not an integer makes Convert.ToInt64 throw FormatException.
        var lastTimeBinary = Convert.ToInt64(lastTimeStr);
        DateTime lastTimeStamp = System.DateTime.FromBinary(lastTimeBinary);
        // Negative if the clock now reads earlier than the stored time. For example, leaving 90
        // seconds ago gives TotalMinutes 1.5.
        TimeSpan ts = nowTime.Subtract(lastTimeStamp);
        
        // A value outside the three cases falls back to minutes.
        switch (type){
            case TimeType.Hour : return ts.TotalHours;
            case TimeType.Minute : return ts.TotalMinutes;
            case TimeType.Second : return ts.TotalSeconds;
            default: return ts.TotalMinutes;
        }
    }

    /// <summary>
    /// 获取离线时间，以分钟为单位（接受离线的类型）
    /// </summary>
    /// <param name="type">时间类型-枚举</param>
    /// <returns>int type</returns>
    public int GetOfflineTimeToInt(TimeType type = TimeType.Minute)
    {
        System.DateTime nowTime = System.DateTime.Now;
        var lastTimeStr = PlayerPrefs.GetString("LastTime",System.DateTime.Now.ToBinary().ToString());
        var lastTimeBinary = Convert.ToInt64(lastTimeStr);
        DateTime lastTimeStamp = System.DateTime.FromBinary(lastTimeBinary);
        TimeSpan ts = nowTime.Subtract(lastTimeStamp);
        
        switch (type){
            // Casting truncates toward zero, so 1.5 minutes becomes 1 and -0.5 becomes 0.
            case TimeType.Hour : return (int)ts.TotalHours;
            case TimeType.Minute : return (int)ts.TotalMinutes;
            case TimeType.Second : return (int)ts.TotalSeconds;
            default: return (int)ts.TotalMinutes;
        }
    }
}
