using UnityEngine;
using LitJson;

public class ChapterItem
{
    /// <summary>
    /// id
    /// </summary>
    public int id;
    public int index;
    /// <summary>
    /// 场景名称
    /// </summary>
    public string chapterName;
    /// <summary>
    /// 起始出现的角色
    /// </summary>
    public string startRole;
    /// <summary>
    /// 开启场景方式
    /// </summary>
    public int openType;
    /// <summary>
    /// 开场对话
    /// </summary>
    public int startTalkId;
    /// <summary>
    /// 开场气泡
    /// </summary>
    public string texturePath;
    /// <summary>
    /// 描述
    /// </summary>
    public string desc;
    /// <summary>
    /// 执行移动场景对话需要精力
    /// </summary>
    public int moveNeedPower;
    /// <summary>
    /// 执行对话需要精力
    /// </summary>
    public int talkNeedPower;
    /// <summary>
    /// 执行制造线索需要精力
    /// </summary>
    public int produceNeedPower;
    /// <summary>
    /// 执行问答需要精力
    /// </summary>
    public int questionNeedPower;
    /// <summary>
    /// Id of the chapter that follows this one.
    /// </summary>
    public int nextId;
    /// <summary>
    /// Whether this is the last chapter, stored as an int.
    /// </summary>
    public int isFinal;
    /// <summary>
    /// 线索总数量
    /// </summary>
    public int totalEvidence;
    /// <summary>
    /// 第一次进入奖励精力值
    /// </summary>
    public int addPowerNum;
}
