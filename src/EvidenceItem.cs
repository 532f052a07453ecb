/*
 * Holds one item row and derives its bag display size and its visibility from a condition looked
 * up in ConditionDataSystem.
 */
using System;
using LitJson;
using UnityEngine;

public class EvidenceItem
{
    public int id;             // 物品id
    public string name;        // 物品姓名
    public int type;           // 物品type 1为普通 2为证据 3为关键证据
    public string size;        // 大小
    public string desc;        // 描述
    public string icon;        // 图标
    public string bigTexture;  // 大图
    public int talkId;         // 开始对话
    public int conditionId;    // 可见条件
    public string detailTexture; // 调查细节贴图
    public string remindDesc;    // 检视提醒
    // 获取进入背包的显示尺寸
    public Vector2 GetViewItemSize()
    {
        // size must hold two integers separated by a comma, so "2,3" gives Vector2(2,3); fewer
        // parts or non-numeric text throws.
        string[] stringList = Singleton<ToolsManager>.Instance.GetStringSplit(this.size,",");
        Vector2 size = new Vector2(Convert.ToInt32(stringList[0]),Convert.ToInt32(stringList[1]));
        return size;
    }
    // 是否可见
    public bool IsVisble()
    {
        // -1 means no condition, so the item shows without a lookup.
        if(this.conditionId == -1)
        {
            return true;
        }
        ConditionItem condition = Singleton<ConditionDataSystem>.Instance.GetDataById(this.conditionId);
        // 如果找不到响应的条件就显示
        return (condition==null||condition.IsMeetCondition());
    }
}
