using System;
using UnityEngine;

/// <summary>
/// Int arrays kept in PlayerPrefs as comma-separated text; a missing key gives an empty array.
/// </summary>
public static class PlayerPrefsX
{
    public static bool SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", intArray));
        return true;
    }

    public static int[] GetIntArray(string key)
    {
        string value = PlayerPrefs.GetString(key, "");
        if (value == "")
        {
            return new int[0];
        }
        return Array.ConvertAll(value.Split(','), int.Parse);
    }
}
