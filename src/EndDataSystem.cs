/*
 * Loads the ending table into a dictionary keyed by id and answers lookups, logging an error and
 * returning null for unknown ids. Each EndItem carries a title, a description and a type code.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 结局数据表
/// </summary>
public class EndDataSystem : Singleton<EndDataSystem>
{

    public Dictionary<int, EndItem> endDatas = new Dictionary<int, EndItem>();

    public void InitJsonData()
    {
        JsonData j_date = Singleton<JsonTools>.Instance.GetJsonItemList("tb_z_client_end");
        for (int i = 0; i < j_date.Count; i++)
        {
            EndItem endItem = new EndItem();
            endItem.id = System.Convert.ToInt32(j_date[i]["id"].ToString());
            endItem.title = j_date[i]["title"].ToString();
            endItem.desc = j_date[i]["desc"].ToString();
            // The type must be an integer string, or Convert.ToInt32 throws and the load stops.
            endItem.type = System.Convert.ToInt32(j_date[i]["type"].ToString());
            PutData(endItem);
        }
    }

    public void PutData(EndItem endItem)
    {
        // Duplicate ids keep the first row.
        if (!endDatas.ContainsKey(endItem.id))
        {
            endDatas.Add(endItem.id, endItem);
        }
    }

    public EndItem GetDataById(int id)
    {
        if (endDatas.TryGetValue(id, out EndItem endItem))
        {
            return endItem;
        }
        Debug.LogError("未找到id为" + id + "的结局数据");
        return null;
    }

}

public class EndItem
{
    public int id;
    public string title;
    public string desc;
    public int type;

    /// <summary>
    /// Only type 1 allows moving on; every other value, including 0 and negatives, returns false.
    /// </summary>
    public bool IsCanToNext()
    {
        return type == 1;
    }
}
