/*
 * Loads decoration texture rows from tb_z_client_round_texture into a list, in table order.
 */
using System;
using System.Collections.Generic;
using LitJson;

// 装饰图片数据系统
public class RoundTextureDataSystem:Singleton<RoundTextureDataSystem>
{
    public List<RoundTextureItem> roundDatas = new List<RoundTextureItem>();

    // 读取json数据的方法
    public void InitJsonData()
    {
        JsonData jsonObject = Singleton<JsonTools>.Instance.GetJsonItemList("tb_z_client_round_texture");
        // 读取数据并初始化
        for (int i = 0; i < jsonObject.Count; i++)
        {
            RoundTextureItem roundTexture =new RoundTextureItem();
            roundTexture.id = Convert.ToInt32(jsonObject[i]["id"].ToString());
            roundTexture.texturePath = jsonObject[i]["texture"].ToString();

            PutData(roundTexture);
        }
    }

    //放置新进的装饰图片
    public void PutData(RoundTextureItem roundTextureItem)
    {
        // Unlike the id-keyed systems, there is no duplicate check, so calling InitJsonData twice
        // appends every row again.
        roundDatas.Add(roundTextureItem);
    }
}
