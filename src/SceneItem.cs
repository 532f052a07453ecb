/*
 * Parses a scene's packed strings on demand. sceneEvidence becomes item ids with screen positions,
 * and sceneRoleData becomes roles, per-role talk ids and per-role completion conditions. Roles are
 * resolved through RoleDataSystem and conditions through ConditionDataSystem, so those systems
 * must be loaded first. Nothing is cached, and each call splits the strings again.
 */
using System.Collections.Generic;
using UnityEngine;

// 场景数据
public class SceneItem
{
    public int id;
    public int type;             // 1剧情 2调查
    public string sceneName;     // 场景名
    public string sceneTexture;  // 背景图片文件地址
    public string scenePresent;  // 场景角色立绘
    public string sceneEvidence; // 场景可点击证物 '2:920,400|1:1000,200'证物1坐标1000,200
    public string sceneRoleData; // 场景人物及对话 '2:2:2004|1:2:2002'代表2号角色与2号对话存储到2004，1号角色与2号对话存储到2002
    public string sceneDesc;     // 简介
    public int conditionId;      // 显示条件
    public string sceneTalkId;   // 场景对话id

    // 获取该场景所有可点击的物体及对应显示坐标
    public Dictionary<int ,Vector3> GetAllEvidence()
    {
        Dictionary<int ,Vector3> returnDictionary = new Dictionary<int, Vector3>();
        // "-1" marks a scene with no evidence and yields an empty dictionary.
        if(this.sceneEvidence != "-1"){
            // 分割处理
            string[] everyEvidence = Singleton<ToolsManager>.Instance.GetStringSplit(this.sceneEvidence,"|");
            foreach(string tempEvidence in everyEvidence){
                string[] everyEvidenceData = Singleton<ToolsManager>.Instance.GetStringSplit(tempEvidence,":");
                // An entry without a colon is logged and parsing stops, returning only the entries
                // before it.
                if(everyEvidenceData.Length<=1)
                {
                    UnityEngine.Debug.LogError("检测到无法解析的字段，请检查场景"+this.sceneName+"(id"+this.id+")的线索");
                    break;
                }
                // 将坐标字符串切割
                string[] pos = Singleton<ToolsManager>.Instance.GetStringSplit(everyEvidenceData[1],",");
                // For "2:920,400|1:1000,200" the result maps 2 to (920,400,0) and 1 to
                // (1000,200,0). A repeated id makes Dictionary.Add throw.
                returnDictionary.Add(System.Convert.ToInt32(everyEvidenceData[0]),new Vector3(System.Convert.ToInt32(pos[0]),System.Convert.ToInt32(pos[1] ),0));
            }
        }
        return returnDictionary;
    }

    // 获取该场景所有可交互的人物列表
    public List<RoleItem> GetAllRoleData()
    {
        List<RoleItem> roleItemList=new List<RoleItem>();
        // "-1" means no roles. Only the first field of each entry, the role id, is used here, and
        // an unknown id adds null to the list.
        if(this.sceneRoleData != "-1"){
            // 将完整角色数据集合切割
            string[] everyRole = Singleton<ToolsManager>.Instance.GetStringSplit(this.sceneRoleData,"|");
            foreach (string item in everyRole)
            {
                // 将单个角色数据结合切割
                string[] roleData = item.Split(':');
                // 添加人物
                RoleItem tempRoleItem = Singleton<RoleDataSystem>.Instance.GetDataById(int.Parse(roleData[0]));
                roleItemList.Add(tempRoleItem);
            }
        }
        return roleItemList;
    }
    
    // 根据人物id获取该场景内的对应对话
    public int GetRoleTalkId(int roleId)
    {
        // 将完整角色数据集合切割
        string[] everyRole = Singleton<ToolsManager>.Instance.GetStringSplit(this.sceneRoleData,"|");
        // There is no "-1" check here, unlike GetAllRoleData. For "2:2:2004|1:2:2002", roleId 1
        // returns 2, and an absent role logs an error and returns -1.
        foreach (string item in everyRole)
        {
            // 将单个角色数据结合切割
            string[] roleData = item.Split(':');
            if(roleId ==int.Parse(roleData[0]))
            {
                return int.Parse(roleData[1]);
            }
        }
        Debug.LogError("场景"+this.sceneName+"中未找到人物"+roleId+"的数据");
        return -1;
    }

    // 获取该角色的对话是否已经彻底完成（是否可以彻底点击其他）
    public bool GetRoleTalkComplete(int roleId)
    {
        // 将完整角色数据集合切割
        string[] everyRole = Singleton<ToolsManager>.Instance.GetStringSplit(this.sceneRoleData,"|");
        foreach (string item in everyRole)
        {
            // 将单个角色数据结合切割
            string[] roleData = item.Split(':');
            if(roleId ==int.Parse(roleData[0]))
            {
                // The third field is a condition id, so for roleId 2 in the example above it
                // checks condition 2004.
                return Singleton<ConditionDataSystem>.Instance.GetDataById(int.Parse(roleData[2])).IsMeetCondition();
            }
        }
        // A role not listed in the scene counts as not complete.
        return false;
    }

    // 场景是否可见
    public bool IsVisble()
    {
        // -1 means always visible; otherwise the scene shows only when its condition is met.
        if(this.conditionId == -1 ){
            return true;
        }
        return Singleton<ConditionDataSystem>.Instance.GetDataById(this.conditionId).IsMeetCondition();
    }
}
