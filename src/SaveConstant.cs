using UnityEngine;

/// <summary>
/// 存储常量字典
/// </summary>
public class SaveConstant
{
    /// <summary>
    /// 主音量大小
    /// </summary>
    public const string MAINSOURCEVOLUME = "MAINSOURCEVOLUME";

    /// <summary>
    /// 音效音量大小
    /// </summary>
    public const string EFFECTSOURCEVOLUME = "EFFECTSOURCEVOLUME";

    /// <summary>
    /// 是否静音主音频
    /// </summary>
    public const string MAINSOURCEMUTE = "MAINSOURCEMUTE";

    /// <summary>
    /// 是否静音音效音频
    /// </summary>
    public const string EFFECTSOURCEMUTE = "EFFECTSOURCEMUTE";

    /// <summary>
    /// 滚动速度
    /// </summary>
    public const string ROLLPLAYSPEEDSLIDERVALUE = "ROLLPLAYSPEEDSLIDERVALUE";

    /// <summary>
    /// 对话框背景透明度
    /// </summary>
    public const string TALKBGALPHA = "TALKBGALPHA";
    /// <summary>
    /// 屏幕分辨率
    /// </summary>
    public const string SCREENRESOLUTION = "SCREENRESOLUTION";

    /// <summary>
    /// 已解锁章节
    /// </summary>
    public const string ALREADYDEBLOCKINGCHAPTER = "ALREADYDEBLOCKINGCHAPTER";

    /// <summary>
    /// 是否第一次开游戏
    /// </summary>
    public const string ISFIRSTOPEN = "ISFIRSTOPEN";

    /// <summary>
    /// 上一次的游戏版本号
    /// </summary>
    public const string LASTVERSION = "LASTVERSION";

    /// <summary>
    /// 上一次保存存档的服务器时间
    /// </summary>
    public const string LASTSAVESERVERTIME = "LASTSAVESERVERTIME";

    /// <summary>
    /// 用户体力值
    /// </summary>
    public const string POWERVALUE = "POWERVALUE";

    /// <summary>
    /// 存档数据的MD5码
    /// </summary>
    public const string SAVEDATAMED5 = "SAVEDATAMED5";
}
