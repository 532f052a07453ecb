/*
 * Loads character rows from tb_z_client_role into a dictionary keyed by id. It offers lookup by id
 * and a list of every loaded role. SceneItem resolves the roles in a scene through GetDataById, so
 * this must be loaded first.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

// 角色数据系统
public class RoleDataSystem:Singleton<RoleDataSystem>
{
    public Dictionary<int ,RoleItem> roleDatas = new Dictionary<int, RoleItem>();

    // 读取json数据的方法
    public void InitJsonData()
    {
        JsonData jsonObject = Singleton<JsonTools>.Instance.GetJsonItemList("tb_z_client_role");
        // 读取数据并初始化
        for (int i = 0; i < jsonObject.Count; i++)
        {
            RoleItem role =new RoleItem();
            role.id = Convert.ToInt32(jsonObject[i]["id"].ToString());
            role.roleName = jsonObject[i]["role_name"].ToString();
            role.roleDesc = jsonObject[i]["role_desc"].ToString();
            role.roleDescTexture = jsonObject[i]["role_desc_texture"].ToString();
            // default_favorite and role_type must be numeric text. role_data is kept as one
            // comma-separated string that RoleItem splits on demand.
            role.defaultfavorite = Convert.ToInt32(jsonObject[i]["default_favorite"].ToString());
            role.roleData = jsonObject[i]["role_data"].ToString();
            role.roleType = Convert.ToInt32(jsonObject[i]["role_type"].ToString());
            PutData(role);
        }
    }

    // 获取所有角色数据
    public List<RoleItem> GetAllDatas()
    {
        // Builds a fresh list on each call, so callers may change it without touching roleDatas;
        // order follows the dictionary's enumeration.
        List<RoleItem> allRole = new List<RoleItem>();
        foreach (var item in this.roleDatas)
        {
            allRole.Add(item.Value);
        }
        return allRole;
    }

    //放置新进的角色
    public void PutData(RoleItem roleItem)
    {
        // Duplicate ids keep the first row loaded.
        if(!roleDatas.ContainsKey(roleItem.id))
        {
            roleDatas.Add(roleItem.id,roleItem);
        }
    }

    //根据id获取对应的角色数据
    public RoleItem GetDataById(int id)
    {
        RoleItem data;
        if(roleDatas.TryGetValue(id,out data))
        {
            return data;
        }else{
         // Unknown ids log an error and return null; SceneItem.GetAllRoleData adds that null to
         // its list as it is.
         Debug.LogError("未找到id为"+id+"的人物");
         return null;
        }
    }
}
