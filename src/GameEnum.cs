public enum ChooseType
{
    //普通的
    Normal,
    //循环型
    Foreach
}

public enum ShakeType
{
	Rock,
	Vibrate
}   

public enum DiscoveryType
{
    None,
    //找到证据
    FindEvidence,
    //角色对话发现
    SceneRoleTalk,
    //场景自己对话发现
    SceneTalk,
    //证据对话发现
    EvidenceTalk
}

/// <summary>
/// 用于筛选物品的抖动方式
/// </summary>
public enum ItemTagType
{
    Evidence,
    Scene,
    Role,
}

/// <summary>
/// Auto is 0 and the numbered slots Store_1..Store_20 equal their numbers, which the slot titles
/// rely on; End marks the end of the list.
/// </summary>
public enum FetchType
{
    Auto,
    Store_1,
    Store_2,
    Store_3,
    Store_4,
    Store_5,
    Store_6,
    Store_7,
    Store_8,
    Store_9,
    Store_10,
    Store_11,
    Store_12,
    Store_13,
    Store_14,
    Store_15,
    Store_16,
    Store_17,
    Store_18,
    Store_19,
    Store_20,
    End
}


public enum GameType
{
    //开始界面
    Start,
    //游戏当中
    Run,
    //停止状态
    Stop
}

public enum MaoType
{
    //自适应覆盖整个屏
    FULL_SCREEN,
    //左上
    TOP_LEFT,
    //右上
    TOP_RIGHT,
    //左下 left bottom
    BOTTOM_LEFT,
    //右下 right bottom 
    BOTTOM_RIGHT,
    //顶部 整个屏幕
    TOP_FULL,
    //整个屏幕 底部
    BOTTOM_FULL,
    //整个屏幕 左侧
    LEFT,
    //整个屏幕 右侧
    RIGHT,
    //整个屏幕 左侧 覆盖整个屏
    LEFT_FULL,
    //整个屏幕 右侧 覆盖整个屏
    RIGHT_FULL,
    //整个视窗都适应(图片整个画面一定能完整地显示在视窗中，可能会会存在锁边)
    COLLIDER_FULL,
    //顶部锁边
    TOP,
    //底部锁边
    BOTTOM,
    //图片自适应 完整显示在视窗中
    FIT
}

public enum Mao_LeftRight
{
    LEFT,
    RIGHT,
}

public enum Mao_TopBottom
{
    TOP,
    BOTTOM,
}

public enum StageType
{
    //普通阶段 
    Normal,
    //自由阶段
    Freedom,
    //审问阶段
    Interrogate
}

public enum EvidenceType
{
    //隐藏
    Hide,
    //显示
    Show
}

public enum ConditionType
{
    //证据已经被获得
    HaveEvidence,
    //未被获得
    NotHaveEvidence,
    //高于亲近
    OvertopFavorite,
    //低于亲近
    LowerFavorite,
}

public enum ChannelType
{
    /// <summary>
    /// Explicit values; Nothing is -1 and the channels start at 1, so 0 is not a channel.
    /// </summary>
    ChannelType_Nothing = -1,
	ChannelType_Oppo = 1,
    ChannelType_Vivo = 2,
    ChannelType_Mi=3,
}

/// <summary>
/// Normal is 0, Pay 1, Close 2.
/// </summary>
public enum OpenType {
    Normal=0,
    Pay,
    Close
}

public enum TalkType
{
    None,
    Lead,
    Other,
    Aside,
    Unknow
}

public enum ShakeEffectType
{
    None,
    OnlyRole_1,
    OnlyRole_2,
    BothOfRole,
    BothOfAll
}

public enum TextCenter
{
    Left,
    Center
}

public enum BlackType
{
    None,
    ShortBlack,
    LongBlack
}

public enum ShowEvidencePanelType
{
    Normal,
    ProduceEvidence
}
