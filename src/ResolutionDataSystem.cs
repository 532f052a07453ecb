/*
 * Loads resolution rows from the tb_z_client_resolution table into a dictionary keyed by id and
 * serves lookups by id. InitJsonData must run before GetDataById, since lookups only read the
 * dictionary.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

// 分辨率数据系统
public class ResolutionDataSystem:Singleton<ResolutionDataSystem>
{
    public Dictionary<int ,ResolutionItem> resulotionDatas = new Dictionary<int, ResolutionItem>();

    // 读取json数据的方法
    public void InitJsonData()
    {
        JsonData jsonObject = Singleton<JsonTools>.Instance.GetJsonItemList("tb_z_client_resolution");
        // 读取数据并初始化
        for (int i = 0; i < jsonObject.Count; i++)
        {
            ResolutionItem resulotion =new ResolutionItem();
            // Each field is read with ToString and then converted, so a missing column or
            // non-numeric value throws and stops loading the remaining rows.
            resulotion.id = Convert.ToInt32(jsonObject[i]["id"].ToString());
            resulotion.name = jsonObject[i]["name"].ToString();
            resulotion.width = Convert.ToInt32(jsonObject[i]["width"].ToString());
            resulotion.height = Convert.ToInt32(jsonObject[i]["height"].ToString());
            resulotion.isFullScreen = Convert.ToInt32(jsonObject[i]["is_full_screen"].ToString());

            PutData(resulotion);
        }
    }

    //放置新进的分辨率数据
    public void PutData(ResolutionItem resulotionItem)
    {
        // The first row for an id wins; later rows with the same id are ignored without notice.
        if(!resulotionDatas.ContainsKey(resulotionItem.id))
        {
            resulotionDatas.Add(resulotionItem.id,resulotionItem);
        }
    }

    //根据id获取对应的分辨率数据
    public ResolutionItem GetDataById(int id)
    {
        ResolutionItem data;
        if(resulotionDatas.TryGetValue(id,out data))
        {
            return data;
        }else{
         // A missing id is logged and returns null, so callers must check the result.
         Debug.LogError("未找到id为"+id+"的分辨率数据");
         return null;
        }
    }
}
