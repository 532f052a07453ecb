/*
 * Loads scene rows from tb_z_client_scene into the roleDatas dictionary, keyed by scene id, and
 * returns scenes by id. The packed strings for evidence, roles and talk are stored raw, and
 * SceneItem parses them when they are asked for.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

// 场景数据系统
public class SceneDataSystem:Singleton<SceneDataSystem>
{
    public Dictionary<int ,SceneItem> roleDatas = new Dictionary<int, SceneItem>();

    // 读取json数据的方法
    public void InitJsonData()
    {
        JsonData jsonObject = Singleton<JsonTools>.Instance.GetJsonItemList("tb_z_client_scene");
        // 读取数据并初始化
        for (int i = 0; i < jsonObject.Count; i++)
        {
            SceneItem scene =new SceneItem();
            scene.id = Convert.ToInt32(jsonObject[i]["id"].ToString());
            scene.type = Convert.ToInt32(jsonObject[i]["type"].ToString());
            scene.sceneName = jsonObject[i]["scene_name"].ToString();
            scene.sceneTexture = jsonObject[i]["scene_texture"].ToString();
            scene.scenePresent = jsonObject[i]["scene_present"].ToString();
            scene.sceneEvidence = jsonObject[i]["scene_evidence"].ToString();
            scene.sceneRoleData = jsonObject[i]["scene_role_data"].ToString();
            scene.sceneDesc = jsonObject[i]["scene_desc"].ToString();
            // condition_id must be numeric; SceneItem.IsVisble treats -1 as always visible.
            scene.conditionId = Convert.ToInt32(jsonObject[i]["condition_id"].ToString());
            // scene_talk_id is kept as a string, unlike condition_id.
            scene.sceneTalkId = jsonObject[i]["scene_talk_id"].ToString();
            
            PutData(scene);
        }
    }

    //放置新进的场景
    public void PutData(SceneItem sceneItem)
    {
        // Duplicate scene ids keep the first row.
        if(!roleDatas.ContainsKey(sceneItem.id))
        {
            roleDatas.Add(sceneItem.id,sceneItem);
        }
    }

    //根据id获取对应的场景数据
    public SceneItem GetDataById(int id)
    {
        SceneItem data;
        if(roleDatas.TryGetValue(id,out data))
        {
            return data;
        }
        else
        {
            // Unknown ids log an error and return null.
            Debug.LogError("未找到id为"+id+"的场景");
            return null;
        }
    }
}
