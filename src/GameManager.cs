/*
 * Runs the startup sequence and starts play sessions. InitGame loads asset bundles when
 * HotUpdate's update mode is on, sets the cursor, prepares the speed constants and loads the data
 * tables. It then switches to the Start scene with the ViewMainPanel prefab and initialises ads.
 * Starting a session first hands game data to GameLogic and only then loads the Main scene with
 * MainUI.
 */
using UnityEngine;

/// <summary>
/// 游戏管理器
/// </summary>
public class GameManager : Singleton<GameManager>
{

    public GameType curGameType;
    /// <summary>
    /// 初始化游戏
    /// </summary>

    public void InitGame()
    {
        if (MonoSingleton<HotUpdate>.Instance.useUpdateMode == true)
        {
            Packager.LoadAllAssetBundle();
        }
        MonoSingleton<CursorManager>.Instance.SetNormalCursor();
        AllSpeedConst.InitMainRollSpeed();
        InitJson();
        MonoSingleton<SceneChangeManager>.Instance.ChangeSceneAsync("Start", "ViewMainPanel");
        SingletonMonoBehaviour<AdManager>.Get().InitAd();
    }

    /// <summary>
    /// 绑定按键
    /// </summary>
    public void BindingKey()
    {

    }

    /// <summary>
    /// For the tables whose loaders appear here, loading only parses rows. Links between tables,
    /// such as a choice list's ids or a choice's condition, are resolved at query time, so their
    /// order in this list does not matter.
    /// </summary>
    private void InitJson()
    {
        //对话数据
        Singleton<TalkSystem>.Instance.InitJsonData();
        //章节数据
        Singleton<ChapterSystem>.Instance.InitJsonData();
        //选项数据
        Singleton<ChooseDataSystem>.Instance.InitJsonData();
        //选项列数据
        Singleton<ChooseListDataSystem>.Instance.InitJsonData();
        //角色数据
        Singleton<RoleDataSystem>.Instance.InitJsonData();
        //场景数据
        Singleton<SceneDataSystem>.Instance.InitJsonData();
        //条件数据
        Singleton<ConditionDataSystem>.Instance.InitJsonData();
        //角色贴图数据
        Singleton<RoleTextureDataSystem>.Instance.InitJsonData();
        //证物数据
        Singleton<EvidenceDataSystem>.Instance.InitJsonData();
        //分辨率数据
        Singleton<ResolutionDataSystem>.Instance.InitJsonData();
        //结局数据
        Singleton<EndDataSystem>.Instance.InitJsonData();
        //轮次头像数据
        Singleton<RoundTextureDataSystem>.Instance.InitJsonData();

    }

    /// <summary>
    /// 从某个入口开始游戏
    /// </summary>
    /// <param name="chapterId"></param>
    public void StartGameUseChapter(int chapterId)
    {
        GameItemData gameData = Singleton<GameLogic>.Instance.GetStartGameByChapterId(chapterId);
        StartGameUseGameData(gameData);
    }

    /// <summary>
    /// 传入游戏存档数据开始游戏
    /// </summary>
    /// <param name="gameDataItem"></param>
    public void StartGameUseGameData(GameItemData gameDataItem)
    {
        // The game data must be set before the scene change so that the Main scene sees the new
        // session.
        Singleton<GameLogic>.Instance.SetGameData(gameDataItem);
        MonoSingleton<SceneChangeManager>.Instance.ChangeSceneAsync("Main", "MainUI");
    }
}
