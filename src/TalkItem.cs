using UnityEngine;

public class TalkItem
{
    /// <summary>
    /// 对话id
    /// group_id
    /// </summary>
    public int id = -1;
    /// <summary>
    /// 场景id
    /// </summary>
    public int sceneId = -1;
    /// <summary>
    /// 显示场景的形式（1，全显示 2，右蒙版 3，左蒙版）
    /// </summary>
    public int showScenePresent = -1;
    /// <summary>
    /// 调用场景类型（0，两种方式调用 1，只被剧情调用）
    /// </summary>
    public int sceneShowType = -1;
    /// <summary>
    /// 角色id
    /// </summary>
    public int roleId = -1;
    /// <summary>
    /// 角色图片
    /// </summary>
    public string showTexture;

    /// <summary>
    /// 第一个角色贴图id
    /// </summary>
    public int role_1_TextureId = -1;

    /// <summary>
    /// 第二个角色贴图id
    /// </summary>
    public int role_2_TextureId = -1;

    /// <summary>
    /// 对话内容
    /// </summary>
    public string content = "";
    /// <summary>
    /// 文字中间化（0，左对齐 1，中间对齐）
    /// </summary>
    public int textCenterType = -1;
    /// <summary>
    /// 是否有文字配音
    /// </summary>
    public int haveTextAudio = -1;
    /// <summary>
    /// 背景音乐
    /// </summary>
    public string music;
    /// <summary>
    /// 音效音乐
    /// </summary>
    public string effectMusic;
    /// <summary>
    /// （0，正常 -1游戏结束）
    /// </summary>
    public int blackType = -1;
    /// <summary>
    /// 显示物品
    /// </summary>
    public string showItem = "-1";
    /// <summary>
    /// 舞台类型
    /// </summary>
    public string stageType;
    /// <summary>
    /// 对话类型
    /// </summary>
    public int type = -1;
    /// <summary>
    /// 抖动
    /// </summary>
    public int shake = -1;

    /// <summary>
    /// 选项
    /// </summary>
    public int chooseId = -1;
    /// <summary>
    /// 线索
    /// </summary>
    public int getEvidence = -1;
    public int deleteEvidence = -1;
    /// <summary>
    /// 是否强制制作
    /// </summary>
    public int isForceProduce = -1;
    /// <summary>
    /// 最小的联动
    /// </summary>
    public string favorite;
    /// <summary>
    /// 问答对话
    /// </summary>
    public int questionTargetId;
    /// <summary>
    /// 制作线索
    /// </summary>
    public string produceTargetData;
    public int isMemory = -1;

    /// <summary>
    /// Either "-1", a single talk id, or "conditionId#talkIfMet#talkOtherwise".
    /// </summary>
    public string nextTalkId;
    public int lastTalkId = -1;

    public int end = -1;

    /// <summary>
    /// Looked up on first use and cached; a null result is looked up again on every call.
    /// </summary>
    RoleTextureItem role_1_TextureItem;
    RoleTextureItem role_2_TextureItem;

    /// <summary>
    /// A role is shown dark when it is not the speaker of this talk; with no texture there is
    /// nothing to darken.
    /// </summary>
    public bool IsRole_1Dark()
    {
        RoleTextureItem roleTextureItem = GetRole_1TextureItem();
        if (roleTextureItem == null)
        {
            return false;
        }
        if (roleTextureItem.roleId == roleId)
        {
            return false;
        }
        return true;
    }

    public bool IsRole_2Dark()
    {
        RoleTextureItem roleTextureItem = GetRole_2TextureItem();
        if (roleTextureItem == null)
        {
            return false;
        }
        if (roleTextureItem.roleId == roleId)
        {
            return false;
        }
        return true;
    }

    public RoleTextureItem GetRole_1TextureItem()
    {
        if (role_1_TextureItem == null)
        {
            role_1_TextureItem = Singleton<RoleTextureDataSystem>.Instance.GetDataById(role_1_TextureId);
        }
        return role_1_TextureItem;
    }

    public RoleTextureItem GetRole_2TextureItem()
    {
        if (role_2_TextureItem == null)
        {
            role_2_TextureItem = Singleton<RoleTextureDataSystem>.Instance.GetDataById(role_2_TextureId);
        }
        return role_2_TextureItem;
    }

    public Vector3 GetRole_1_Rotate()
    {
        RoleTextureItem roleTextureItem = GetRole_1TextureItem();
        if (roleTextureItem == null)
        {
            return Vector3.zero;
        }
        // Towards 0 flips the first role by 180 degrees but leaves the second unflipped, so the
        // two slots face opposite ways.
        if (roleTextureItem.towards == 0)
        {
            return new Vector3(0f, 180f, 0f);
        }
        return Vector3.zero;
    }

    public Vector3 GetRole_2_Rotate()
    {
        RoleTextureItem roleTextureItem = GetRole_2TextureItem();
        if (roleTextureItem == null)
        {
            return Vector3.zero;
        }
        if (roleTextureItem.towards == 0)
        {
            return Vector3.zero;
        }
        return new Vector3(0f, 180f, 0f);
    }
}
