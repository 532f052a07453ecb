/*
 * Wraps PlayerPrefs for int, string and float values, using -99999 defaults to mark a missing key,
 * and tracks whether the game has run before.
 */
using UnityEngine;

/// <summary>
/// 本地存储工具类
/// </summary>
public class SaveGameTools : Singleton<SaveGameTools>
{
    public void SetPlayerData(string key,int value)
    {
        PlayerPrefs.SetInt(key, value);
    }
    public int GetPlayerIntData(string key, int defult = -99999)
    {
        return PlayerPrefs.GetInt(key, defult);
    }
    public void SetPlayerData(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
    public string GetPlayerStringData(string key, string defult = "-99999")
    {
        return PlayerPrefs.GetString(key, defult);
    }
    public void SetPlayerData(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }
    public float GetPlayerFloatData(string key, float defult = -99999f)
    {
        return PlayerPrefs.GetFloat(key, defult);
    }

    public void DeletePlayerData(string key)
    {
        // Checking first lets a missing key pass quietly.
        if(PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.DeleteKey(key);
        }
    }

    public bool IsFirstRun()
    {
        // The flag is set on the first call, so this returns true once and false afterwards, even
        // within the same session.
        if(GetPlayerIntData(SaveConstant.ISFIRSTOPEN) != 1)
        {
            SetPlayerData(SaveConstant.ISFIRSTOPEN, 1);
            return true;
        }
        return false;
    }


}
