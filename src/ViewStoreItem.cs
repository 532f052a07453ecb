/*
 * One save-slot tile in the load/save screen, showing either an empty slot or the stored chapter,
 * scene, save time and play time for its FetchType slot. Init must run first to find the child
 * widgets by fixed path. SetData then records the slot and panel mode, reads the slot from
 * StoreSystem and styles the tile: white outlined text for the autosave slot, and black text with
 * a delete button for numbered slots. A click goes through ClickItemLogic to ReadStore or
 * SaveStore according to the panel mode. Both ask for confirmation in ViewBeSurePanel before
 * starting a game from the data or writing the current game into the slot, then have
 * ViewReadAndSavePanel refresh the tile.
 */
using UnityEngine;


public class ViewStoreItem : MonoBehaviour
{
    public Color autoColor = Color.white;
    public Color handColor = new Color(110f / 255f, 60f / 255f, 46f / 255);

    public UITexture mainBg;

    public GameObject bg;
    public UITexture sceneBg;
    public GameObject noneSave;
    /// <summary>
    /// 自动存档或者存档几
    /// </summary>
    public UILabel title;
    public UISprite titleBg;
    /// <summary>
    /// 第几章
    /// </summary>
    public UILabel chapterNum;
    /// <summary>
    /// 章名字
    /// </summary>
    public UILabel chapterName;
    /// <summary>
    /// 场景名字
    /// </summary>
    public UILabel sceneName;
    /// <summary>
    /// 存档时间
    /// </summary>
    public UILabel saveTime;
    /// <summary>
    /// 游戏时间
    /// </summary>
    public UILabel playTime;

    public UILabel saveTimeTitle;
    public UILabel playTimeTitle;
    public GameObject deleteBtn;


    /// <summary>
    /// Auto is the autosave, and Store_1 to Store_20 have enum values 1 to 20, which become the
    /// slot number shown in the title; for example, Store_3 is titled with 3.
    /// </summary>
    public FetchType fetchType;
    /// <summary>
    /// Read makes a click load; any other value makes it save.
    /// </summary>
    public ViewReadAndSavePanel.PanelType panelType;

    /// <summary>
    /// Must run before SetData, which uses every field filled in here.
    /// </summary>
    public void Init()
    {
        mainBg = transform.GetComponent<UITexture>();
        bg = transform.Find("bg").gameObject;
        sceneBg = transform.Find("bg/sceneTitle").GetComponent<UITexture>();
        noneSave = transform.Find("noneSave").gameObject;
        title = transform.Find("title/Label").GetComponent<UILabel>();
        titleBg = transform.Find("title").GetComponent<UISprite>();
        chapterNum = transform.Find("bg/chapter").GetComponent<UILabel>();
        chapterName = transform.Find("bg/name").GetComponent<UILabel>();
        sceneName = transform.Find("bg/sceneName").GetComponent<UILabel>();
        saveTimeTitle = transform.Find("bg/saveTime").GetComponent<UILabel>();
        saveTime = transform.Find("bg/saveTime/Label").GetComponent<UILabel>();
        playTimeTitle = transform.Find("bg/playTime").GetComponent<UILabel>();
        playTime = transform.Find("bg/playTime/Label").GetComponent<UILabel>();
        deleteBtn = transform.Find("bg/delete").gameObject;
    }
    public void SetData(ViewReadAndSavePanel.PanelType panelType, FetchType fetchType)
    {
        this.fetchType = fetchType;
        this.panelType = panelType;
        // A null result means the slot holds no save.
        GameItemData storeData = StoreSystem.Instance.GetGameDataByFetch(fetchType);

        ToolsManager.Instance.SetClick(gameObject, ClickItemLogic);
        if (storeData == null)
        {
            // An empty slot shows only its title and the no-save marker; the details group is
            // hidden.
            if (fetchType == FetchType.Auto)
            {
                mainBg.mainTexture = LoadResources.Load<Texture>("Texture/autoSave_Bg");
                title.gameObject.SetActive(true);
                title.text = "自动保存";
                titleBg.spriteName = "autoSaveTitle";
            }
            else
            {
                mainBg.mainTexture = LoadResources.Load<Texture>("Texture/handSave_Bg");
                title.gameObject.SetActive(true);
                title.text = "存档" + (int)fetchType;
                titleBg.spriteName = "autoSaveTitle";
            }
            noneSave.SetActive(true);
            bg.SetActive(false);
        }
        else
        {
            noneSave.SetActive(false);
            bg.SetActive(true);
            // The autosave slot gets white text with a black outline, no delete button and no play
            // time, and its save time label moves to x 300.
            if (fetchType == FetchType.Auto)
            {
                mainBg.mainTexture = LoadResources.Load<Texture>("Texture/autoSave_Bg");
                title.gameObject.SetActive(true);
                title.text = "自动保存";
                titleBg.spriteName = "autoSaveTitle";
                deleteBtn.SetActive(false);
                ToolsManager.Instance.SetFontColor(this.sceneName, Color.white);
                ToolsManager.Instance.SetFontColor(this.saveTime, Color.white);
                ToolsManager.Instance.SetFontEffect(this.sceneName, UILabel.Effect.Outline8, Color.black, 2, 2);
                ToolsManager.Instance.SetFontEffect(this.saveTime, UILabel.Effect.Outline8, Color.black, 2, 2);
                ToolsManager.Instance.SetFontColor(saveTime.parent.GetComponent<UILabel>(), Color.white);
                ToolsManager.Instance.SetFontEffect(saveTime.parent.GetComponent<UILabel>(), UILabel.Effect.Outline8, Color.black, 2, 2);
                playTimeTitle.gameObject.SetActive(false);
                saveTimeTitle.transform.localPosition = new Vector3(300, -35, 0);
            }
            else
            {
                // Numbered slots use black text with a white outline, show the delete button and
                // the play time, and put the save time label at x 35.
                mainBg.mainTexture = LoadResources.Load<Texture>("Texture/handSave_Bg");
                title.gameObject.SetActive(true);
                title.text = "存档" + (int)fetchType;
                titleBg.spriteName = "autoSaveTitle";
                deleteBtn.SetActive(true);
                ToolsManager.Instance.SetFontColor(this.chapterNum, Color.black);
                ToolsManager.Instance.SetFontColor(this.chapterName, Color.black);
                ToolsManager.Instance.SetFontColor(this.sceneName, Color.black);
                ToolsManager.Instance.SetFontColor(this.saveTime, Color.black);
                ToolsManager.Instance.SetFontColor(this.playTime, Color.black);
                ToolsManager.Instance.SetFontEffect(this.sceneName, UILabel.Effect.Outline8, Color.white, 2, 2);
                ToolsManager.Instance.SetFontEffect(this.saveTime, UILabel.Effect.Outline8, Color.white, 2, 2);
                ToolsManager.Instance.SetFontEffect(this.playTime, UILabel.Effect.Outline8, Color.white, 2, 2);
                ToolsManager.Instance.SetFontColor(this.saveTimeTitle, Color.black);
                ToolsManager.Instance.SetFontColor(this.playTimeTitle, Color.black);
                ToolsManager.Instance.SetFontEffect(this.saveTimeTitle, UILabel.Effect.Outline8, Color.white, 2, 2);
                ToolsManager.Instance.SetFontEffect(this.playTimeTitle, UILabel.Effect.Outline8, Color.white, 2, 2);
                playTimeTitle.gameObject.SetActive(true);
                saveTimeTitle.transform.localPosition = new Vector3(35, -35, 0);

                ToolsManager.Instance.SetButton(deleteBtn, () =>
                {
                    // ViewBeSurePanel is created through UIManage before its instance is used. On
                    // confirmation, the slot is deleted and the read/save panel redraws this tile,
                    // which then shows the empty state.
                    MonoSingleton<UIManage>.Instance.CreatePrefab("ViewBeSurePanel");
                    ViewBeSurePanel.instance.ShowPanel("提示", "是否[ff3d48]删除[-]这个存档？", () =>
                    {
                        StoreSystem.Instance.DeleteGameData(fetchType);
                        ViewReadAndSavePanel.instance.RefreshViewStoreItem(fetchType);
                    });
                });
            }

            // Chapter and scene data are looked up from the ids stored in the save, and the
            // chapter id goes through ChineseWord to build the chapter label.
            ChapterItem chapter = ChapterSystem.Instance.GetChapterDataById(storeData.chapterId);
            SceneItem sceneData = storeData.GetSceneItem();
            this.chapterNum.text = "第" + ChineseWord.GetChineseWordByNum(storeData.chapterId) + "章";
            this.chapterName.text = chapter.chapterName;
            this.sceneName.text = sceneData.sceneName;
            this.saveTime.text = storeData.saveTime;

            //设置时分秒
            string time = TimeTools.GetLongTimeStringByFileTime((long)storeData.alreadyPlayTime, "HH:mm:ss");
            playTime.text = time;
        }
    }

    public void SetPosition(float x, float y)
    {
        gameObject.transform.localPosition = new Vector3(x, y, 0);
    }

    public void ClickItemLogic()
    {
        if (panelType == ViewReadAndSavePanel.PanelType.Read)
        {
            ReadStore();
        }
        else
        {
            SaveStore();
        }
    }

    public void ReadStore()
    {
        // The slot is read again at click time instead of being taken from SetData, so it reflects
        // any save or delete since the tile was drawn.
        GameItemData item = StoreSystem.Instance.GetGameDataByFetch(fetchType);
        MonoSingleton<UIManage>.Instance.CreatePrefab("ViewBeSurePanel");
        if (item == null)
        {
            // An empty slot only shows a notice, with the confirm buttons hidden.
            ViewBeSurePanel.instance.ShowPanel("提示", "该存档为空");
            ViewBeSurePanel.instance.HideButton();
        }
        else
        {
            // During a running game the prompt warns that unsaved progress is lost, and on the
            // start screen a plainer prompt is used. In the Stop state, neither prompt is shown.
            if (GameManager.Instance.curGameType == GameType.Run)
            {
                ViewBeSurePanel.instance.ShowPanel("提示", "是否从这个记录开始玩？所有未保存的记录都会消失。", () =>
                {
                    if (item == null)
                    {
                        ViewReadAndSavePanel.instance.RefreshViewStoreItem(fetchType);
                    }
                    else
                    {
                        GameManager.Instance.StartGameUseGameData(item);
                    }
                });
            }
            else if (GameManager.Instance.curGameType == GameType.Start)
            {
                ViewBeSurePanel.instance.ShowPanel("提示", "从这个存档开始游戏吗？", () =>
                {
                    if (item == null)
                    {
                        ViewReadAndSavePanel.instance.RefreshViewStoreItem(fetchType);
                    }
                    else
                    {
                        GameManager.Instance.StartGameUseGameData(item);
                    }
                });
            }

        }
    }




    public void SaveStore()
    {
        MonoSingleton<UIManage>.Instance.CreatePrefab("ViewBeSurePanel");

        // The autosave slot cannot be written from this screen; only a notice is shown, with no
        // confirm button.
        if (fetchType == FetchType.Auto)
        {
            ViewBeSurePanel.instance.ShowPanel("提示", "自动存档不能被覆盖");
            ViewBeSurePanel.instance.HideButton();
        }
        else
        {
            // Both branches save the same way and differ only in the prompt: an empty slot asks
            // whether to save, and a filled one asks whether to overwrite.
            GameItemData item = StoreSystem.Instance.GetGameDataByFetch(fetchType);
            if (item == null)
            {
                ViewBeSurePanel.instance.ShowPanel("存档", "是否存档？", () =>
                {

                    // The current game is captured through GetGameDataRefreshTime when the player
                    // confirms, not when the prompt opens. The same ViewBeSurePanel then reports
                    // success with its buttons hidden, and the tile is redrawn.
                    item = GameLogic.Instance.GetGameDataRefreshTime();
                    StoreSystem.Instance.SaveGameData(fetchType, item);
                    ViewBeSurePanel.instance.ShowPanel("提示", "存档成功");
                    ViewBeSurePanel.instance.HideButton();
                    ViewReadAndSavePanel.instance.RefreshViewStoreItem(fetchType);
                });
            }
            else
            {
                ViewBeSurePanel.instance.ShowPanel("存档", "是否[ff3d48]覆盖[-]当前存档？", () =>
                {
                    // Overwriting replaces the stored data with a fresh capture in the same way as
                    // a first save.
                    item = GameLogic.Instance.GetGameDataRefreshTime();
                    StoreSystem.Instance.SaveGameData(fetchType, item);
                    ViewBeSurePanel.instance.ShowPanel("提示", "存档成功");
                    ViewBeSurePanel.instance.HideButton();
                    ViewReadAndSavePanel.instance.RefreshViewStoreItem(fetchType);
                });
            }
        }

    }


}
