/*
 * Loads the choice table into a dictionary keyed by id and resolves single choices for other
 * systems. Each ChooseItem decides its own visibility through ConditionDataSystem, and whether it
 * was already picked through the current game data held by GameLogic.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 选项数据表
/// </summary>
public class ChooseDataSystem : Singleton<ChooseDataSystem>
{

    public Dictionary<int, ChooseItem> chooseDatas = new Dictionary<int, ChooseItem>();

    public void InitJsonData()
    {
        JsonData j_date = Singleton<JsonTools>.Instance.GetJsonItemList("tb_z_client_choose");
        for (int i = 0; i < j_date.Count; i++)
        {
            ChooseItem chooseItem = new ChooseItem();
            chooseItem.id = System.Convert.ToInt32(j_date[i]["id"].ToString());
            chooseItem.chooseContent = j_date[i]["choose_content"].ToString();
            chooseItem.talkId = System.Convert.ToInt32(j_date[i]["talk_id"].ToString());
            // Every row must carry a condition value. This assignment overwrites the field default
            // of -1, so an always-visible choice has to store -1 in the data.
            chooseItem.conditionId = System.Convert.ToInt32(j_date[i]["condition"].ToString());
            chooseItem.reduceScore = System.Convert.ToInt32(j_date[i]["reduce_score"].ToString());
            PutData(chooseItem);
        }
    }

    public void PutData(ChooseItem chooseItem)
    {
        if (!chooseDatas.ContainsKey(chooseItem.id))
        {
            chooseDatas.Add(chooseItem.id, chooseItem);
        }
    }


    public string GetChooseContent(int chooseId)
    {
        var chooseItem = GetChooseItem(chooseId);
        if (chooseItem != null)
        {
            return chooseItem.chooseContent;
        }
        // A missing id gives an empty string, so callers can show text without a null check.
        return "";
    }

    public ChooseItem GetChooseItem(int chooseId)
    {
        if (chooseDatas.TryGetValue(chooseId, out ChooseItem chooseItem))
        {
            return chooseItem;
        }
        Debug.Log("选项id为" + chooseId + "未找到");
        return null;
    }
}

public class ChooseItem
{
    public int id;
    public string chooseContent;
    public int talkId;
    public int reduceScore;
    //可见性条件
    public int conditionId = -1;


    public bool IsVisible()
    {
        // A value of -1 skips the lookup entirely. Any other id is evaluated against current
        // evidence and favorites each time this runs.
        if(conditionId == -1)
        {
            return true;
        }
        var conditionItem = Singleton<ConditionDataSystem>.Instance.GetDataById(conditionId);
        return conditionItem.IsMeetCondition();
    }

    public bool IsAlreadyChoose()
    {
        return Singleton<GameLogic>.Instance.curGameDataItem.alreadyChooseId.Contains(id);
    }
}
