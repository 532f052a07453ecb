/*
 * Loads portrait rows from tb_z_client_role_texture into a dictionary keyed by each row's own id,
 * not by roleId, and returns them by that id. Each row links a role to its texture, face image,
 * face position string and facing value.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

// 人物立绘数据系统
public class RoleTextureDataSystem:Singleton<RoleTextureDataSystem>
{
    public Dictionary<int ,RoleTextureItem> roleTextureDatas = new Dictionary<int, RoleTextureItem>();

    // 读取json数据的方法
    public void InitJsonData()
    {
        JsonData jsonObject = Singleton<JsonTools>.Instance.GetJsonItemList("tb_z_client_role_texture");
        // 读取数据并初始化
        for (int i = 0; i < jsonObject.Count; i++)
        {
            RoleTextureItem roleTexture =new RoleTextureItem();
            roleTexture.id = Convert.ToInt32(jsonObject[i]["id"].ToString());
            roleTexture.roleId = Convert.ToInt32(jsonObject[i]["role_id"].ToString());
            roleTexture.roleTexture = jsonObject[i]["role_texture"].ToString();
            roleTexture.roleFace = jsonObject[i]["role_face"].ToString();
            // face_pos stays a raw string while towards is converted to int, so a non-numeric
            // towards throws during loading.
            roleTexture.facePos = jsonObject[i]["face_pos"].ToString();
            roleTexture.towards = Convert.ToInt32(jsonObject[i]["towards"].ToString());

            PutData(roleTexture);
        }
    }

    //放置新进的人物立绘
    public void PutData(RoleTextureItem roleTextureItem)
    {
        // Duplicate ids keep the first row loaded.
        if(!roleTextureDatas.ContainsKey(roleTextureItem.id))
        {
            roleTextureDatas.Add(roleTextureItem.id,roleTextureItem);
        }
    }

    //根据id获取对应的人物立绘数据
    public RoleTextureItem GetDataById(int roleTextureId)
    {
        // -1 means no portrait and returns null without logging. An unknown id returns null too,
        // but logs an error first.
        if(roleTextureId == -1)
        {
            return null;
        }
        RoleTextureItem data;
        if(roleTextureDatas.TryGetValue(roleTextureId,out data))
        {
            return data;
        }else{
         Debug.LogError("未找到id为"+roleTextureId+"的人物立绘");
         return null;
        }
    }
}
