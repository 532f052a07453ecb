/*
 * Loads choice lists, each a comma-separated string of choice ids, and expands a list into
 * ChooseItem objects on request. Ids are resolved through ChooseDataSystem only when the items are
 * asked for, not at load time.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class ChooseListDataSystem : Singleton<ChooseListDataSystem>
{

    public Dictionary<int, ChooseListItem> chooseListDatas = new Dictionary<int, ChooseListItem>();

    public void InitJsonData()
    {
        JsonData j_date = Singleton<JsonTools>.Instance.GetJsonItemList("tb_z_client_choose_list");
        for (int i = 0; i < j_date.Count; i++)
        {
            ChooseListItem chooseListItem = new ChooseListItem();
            chooseListItem.id = System.Convert.ToInt32(j_date[i]["id"].ToString());
            chooseListItem.type = System.Convert.ToInt32(j_date[i]["type"].ToString());
            chooseListItem.chooseDatas = j_date[i]["choose_data"].ToString();
            PutData(chooseListItem);
        }
    }

    public void PutData(ChooseListItem chooseListItem)
    {
        if (!chooseListDatas.ContainsKey(chooseListItem.id))
        {
            chooseListDatas.Add(chooseListItem.id, chooseListItem);
        }
    }

    public ChooseListItem GetDataById(int id)
    {
        if(chooseListDatas.TryGetValue(id,out ChooseListItem chooseListItem))
        {
            return chooseListItem;
        }
        Debug.Log("选项列id为" + id + "的数据未找到");
        return null;
    }

}

public class ChooseListItem
{
    public int id;
    public int type;
    public string chooseDatas;

    /// <summary>
    /// Counts every listed id, hidden or not. For "3,5,7" with choice 5 hidden, this returns 3
    /// while GetChooseItems returns two items.
    /// </summary>
    public int GetChooseNum()
    {
        return Singleton<ToolsManager>.Instance.GetStringSplit(chooseDatas, ",").Length;
    }

    public List<ChooseItem> GetChooseItems()
    {
        var items = new List<ChooseItem>();
        string[] splitArray = Singleton<ToolsManager>.Instance.GetStringSplit(chooseDatas, ",");
        foreach (var id in splitArray)
        {
            // Each listed id is expected to exist in ChooseDataSystem. The result keeps the order
            // of the string and leaves out hidden choices.
            var chooseItem = Singleton<ChooseDataSystem>.Instance.GetChooseItem(System.Convert.ToInt32(id));
            if(chooseItem.IsVisible())
            {
                items.Add(chooseItem);
            }
        }
        return items;
    }
}
