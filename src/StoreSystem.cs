/*
 * Saves and loads one GameItemData per FetchType as a SaveData file under
 * persistentDataPath/savedata/, named after the fetch type. After each save it stores the file's
 * MD5 in PlayerPrefs. AutoSave writes the current game data from GameLogic to the Auto slot.
 */
using FullSerializer;
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 存储系统
/// </summary>
public class StoreSystem : Singleton<StoreSystem>
{
    private string savePath
    {
        get
        {
            return Application.persistentDataPath + "/savedata/";
        }
    }

    /// <summary>
    /// 自动保存
    /// </summary>
    public void AutoSave()
    {
        GameItemData gameData = Singleton<GameLogic>.Instance.GetGameDataRefreshTime();
        SaveGameData(FetchType.Auto, gameData);
    }

    public void SaveGameData(FetchType fetchType, GameItemData gameData)
    {
        //若文件夹不存在
        if (!Directory.Exists(savePath))
        {
            Directory.CreateDirectory(savePath);
        }
        // The date is set before saving so it is written into the file, and it holds the day only.
        gameData.saveTime = System.DateTime.Now.ToString("yyyy年MM月dd日");

        SaveData saveData = new SaveData();

        saveData["gameData"] = gameData;

        //保存在固定路径文件中
        saveData.Save(savePath + fetchType.ToString() + "_player_info.uml");

        //本地保存存档的MD5码
        string md5 = Packager.GetMD5file(savePath + fetchType.ToString() + "_player_info.uml");
        // For FetchType.Auto, the file is Auto_player_info.uml and the key is SAVEDATAMED5Auto,
        // giving one hash per slot.
        Singleton<SaveGameTools>.Instance.SetPlayerData(SaveConstant.SAVEDATAMED5 + fetchType.ToString(),md5);
    }

    public GameItemData GetGameDataByFetch(FetchType fetchType)
    {
        try
        {
            SaveData saveData = SaveData.Load(savePath + fetchType.ToString() + "_player_info.uml");
            if (saveData != null)
            {
                return saveData.GetValue<GameItemData>("gameData");
            }
            return null;
        }
        catch (Exception)
        {
            // A missing file and a failed read both come back as null.
            return null;
        }

    }

    /// <summary>
    /// 删除单个游戏数据
    /// </summary>
    /// <param name="fetchType"></param>
    public void DeleteGameData(FetchType fetchType)
    {
        try
        {
            // Only the file is removed; the slot's MD5 entry stays in PlayerPrefs.
            File.Delete(savePath + fetchType.ToString() + "_player_info.uml");
        }
        catch (Exception e)
        {
            Debug.LogError("文件删除失败：" + e);
        }
    }


}
