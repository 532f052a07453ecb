/*
 * Settings panel for music and effect volume, play speed, dialogue box opacity and screen
 * resolution, built from NGUI widgets and DOTween animations. Awake calls Init, which finds each
 * child by a fixed path, wires the slider and button handlers, builds one entry per
 * ResolutionDataSystem record and then hides the resolution row. Each time the panel is shown,
 * ShowSubLogic loads the saved values into the controls. Each slider change is then applied
 * through AudioManager, saved through SaveGameTools, or both. The resolution list slides in and
 * out under a click-catching mask through SetSelectScreenPanel.
 */
using DG.Tweening;
using UnityEngine;


public class ViewSettingPanel : UIItem
{
    /// <summary>
    /// Set in Awake, so it points at the most recently woken panel.
    /// </summary>
    public static ViewSettingPanel instance;

    public Transform Bg;
    public Transform changeGroup;
    public GameObject changeScreenMask;

    #region 声音部分

    public UISlider mainAudioSlider;
    public UISlider effectAudioSlider;
    #endregion

    #region 游戏进度调整

    public UISlider playSpeedSlider;

    #endregion

    #region 文本框透明度部分

    public UISlider talkBgAlphaSlider;

    #endregion
    #region 切换分辨率部分

    public GameObject changeScreenBtn;
    public UILabel changeScreenLabel;
    public GameObject triangleSp;

    public GameObject changeScreenItem;
    public GameObject changeScreenPanel;
    public UISprite changeScreenBg;
    #endregion

    public GameObject btnBack;
    private void Awake()
    {
        instance = this;
        uiName = "ViewSettingPanel";
        // Runs once per panel object, because Awake runs once, so handlers and resolution entries
        // are added a single time.
        Init();
    }

    public void Init()
    {
        // Every lookup below uses a fixed child path; if a child is renamed or moved, Find returns
        // null and Init throws at the next member access.
        Bg = transform.Find("Bg");
        changeScreenMask = Bg.Find("changeScreenMask").gameObject;

        changeGroup = Bg.Find("changeGroup");

        mainAudioSlider = Bg.Find("changeGroup/changeMainAudio/slider").GetComponent<UISlider>();
        effectAudioSlider = Bg.Find("changeGroup/changeEffectAudio/slider").GetComponent<UISlider>();
        playSpeedSlider = Bg.Find("changeGroup/changePlaySpeed/slider").GetComponent<UISlider>();
        talkBgAlphaSlider = Bg.Find("changeGroup/changeTalkBgAlpha/slider").GetComponent<UISlider>();

        // These calls add handlers rather than replace them, so calling Init a second time would
        // register each handler twice.
        mainAudioSlider.onChange.Add(new EventDelegate(MainAudioChangeLogic));
        effectAudioSlider.onChange.Add(new EventDelegate(EffectAudioChangeLogic));
        playSpeedSlider.onChange.Add(new EventDelegate(RollPlaySpeedChangeLogic));
        talkBgAlphaSlider.onChange.Add(new EventDelegate(TalkBgAlphaChangeLogic));

        changeScreenBtn = Bg.Find("changeGroup/changeScreen/changeBtn").gameObject;
        triangleSp = changeScreenBtn.transform.Find("triangle").gameObject;
        changeScreenLabel = changeScreenBtn.transform.Find("Label").GetComponent<UILabel>();

        changeScreenItem = Bg.Find("changeGroup/changeScreen/changeItem").gameObject;
        changeScreenPanel = Bg.Find("changeGroup/changeScreen/Panel").gameObject;
        changeScreenBg = changeScreenPanel.transform.Find("changeScreenBg").GetComponent<UISprite>();

        btnBack = Bg.Find("btnBack").gameObject;
        // Clicking the mask around the open resolution list closes the list.
        ToolsManager.Instance.SetClick(changeScreenMask, () =>
        {
            SetSelectScreenPanel(false);
        });
        ToolsManager.Instance.SetClick(changeScreenBtn, ClickChangeScreenBtn);


        ToolsManager.Instance.SetOnHover(btnBack, null);

        ToolsManager.Instance.SetButton(btnBack, () =>
        {
            CloseThis();
        });

        InitChangeScreenData();

        // The resolution row is switched off only after InitChangeScreenData has built its
        // entries, so those entries exist but stay hidden with the row.
        Bg.Find("changeGroup/changeScreen").gameObject.SetActive(false);
        changeGroup.localPosition = new Vector3(0, 45, 0);
    }

    public override void ShowEffect()
    {
        // Drops the background from local y 2000 down to 0 over 0.2 seconds.
        Bg.transform.localPosition = new Vector3(0, 2000, 0);
        Bg.transform.DOLocalMoveY(0, 0.2f);
    }

    /// <summary>
    /// 背景音量调整
    /// </summary>
    public void MainAudioChangeLogic()
    {
        AudioManager.Instance.SetMainAudioVolume(mainAudioSlider.value);
    }

    /// <summary>
    /// 效果音量调整
    /// </summary>
    public void EffectAudioChangeLogic()
    {
        AudioManager.Instance.SetEffectAudioVolume(effectAudioSlider.value);
    }

    /// <summary>
    /// 游戏进度调整
    /// </summary>
    public void RollPlaySpeedChangeLogic()
    {
        // Saves the raw slider position under the same key that ShowSubLogic reads back, with 0.5
        // as the default.
        SaveGameTools.Instance.SetPlayerData(SaveConstant.ROLLPLAYSPEEDSLIDERVALUE, playSpeedSlider.value);
    }

    /// <summary>
    /// 文本框透明度调整
    /// </summary>
    public void TalkBgAlphaChangeLogic()
    {
        if (ViewMainUI.instance != null)
        {
            // Maps the slider's 0 to 1 range onto alpha 0.7 to 1.0; for example, 0.5 gives 0.7 +
            // 0.15 = 0.85. The live dialogue box changes only while the main UI exists, but the
            // value is saved either way.
            ViewMainUI.instance.talkBg.alpha = 0.7f + talkBgAlphaSlider.value * 0.3f;
        }
        SaveGameTools.Instance.SetPlayerData(SaveConstant.TALKBGALPHA, talkBgAlphaSlider.value);
    }

    /// <summary>
    /// Defaults are 0.5 for every slider and id 4 for the resolution, whose record name becomes the
    /// button label.
    /// </summary>
    public override void ShowSubLogic()
    {
        //初始化成员变量的值
        float mainAudioValue = SaveGameTools.Instance.GetPlayerFloatData(SaveConstant.MAINSOURCEVOLUME, 0.5f);
        mainAudioSlider.value = mainAudioValue;

        float effectAudioValue = SaveGameTools.Instance.GetPlayerFloatData(SaveConstant.EFFECTSOURCEVOLUME, 0.5f);
        effectAudioSlider.value = effectAudioValue;

        float rollPlayValue = SaveGameTools.Instance.GetPlayerFloatData(SaveConstant.ROLLPLAYSPEEDSLIDERVALUE, 0.5f);
        playSpeedSlider.value = rollPlayValue;

        float talkBgAlphaValue = SaveGameTools.Instance.GetPlayerFloatData(SaveConstant.TALKBGALPHA, 0.5f);
        talkBgAlphaSlider.value = talkBgAlphaValue;

        int id = SaveGameTools.Instance.GetPlayerIntData(SaveConstant.SCREENRESOLUTION, 4);
        ResolutionItem resolutionItem = ResolutionDataSystem.Instance.GetDataById(id);
        changeScreenLabel.text = resolutionItem.name;
    }


    /// <summary>
    /// 初始化切换分辨率的数据
    /// </summary>
    public void InitChangeScreenData()
    {
        // Builds one clickable entry per resolution record, stacked downward 60 units apart from y
        // -35; for example, the third entry sits at -35 - 120 = -155.
        var screenPrama = ResolutionDataSystem.Instance.resulotionDatas;
        int count = 0;
        foreach (var item in screenPrama)
        {
            count++;
            GameObject g = NGUITools.AddChild(changeScreenBg.gameObject, changeScreenItem);
            g.SetActive(true);
            g.transform.localPosition = new Vector3(0, -35 - 60 * (count - 1), 0);
            UISprite screenBg = g.transform.Find("bg").GetComponent<UISprite>();
            // The resting look is white at 0.2 alpha; hovering tints the entry red at 0.6, and
            // leaving restores the resting look.
            screenBg.color = Color.white;
            screenBg.alpha = 0.2f;
            g.GetComponent<UILabel>().text = item.Value.name;

            ToolsManager.Instance.SetOnHoverNoScaleChange(screenBg.gameObject, (state) =>
            {
                if (state)
                {
                    screenBg.color = new Color(0.89411765f, 0.12156863f, 0.12156863f);
                    screenBg.alpha = 0.6f;
                }
                else
                {
                    screenBg.color = Color.white;
                    screenBg.alpha = 0.2f;
                }
            });

            // Choosing an entry applies the resolution at once, saves the record's key as the
            // resolution id, and closes the list.
            ToolsManager.Instance.SetClick(screenBg.gameObject, () =>
            {
                ToolsManager.Instance.PlayShortEffectAudio("knock");
                changeScreenLabel.text = item.Value.name;
                Screen.SetResolution(item.Value.width, item.Value.height, item.Value.GetIsFullScreen());
                SaveGameTools.Instance.SetPlayerData(SaveConstant.SCREENRESOLUTION, item.Key);
                SetSelectScreenPanel(false);
            });


        }

        // The list height is the number of entries times the template bg height, plus 10; for
        // example, 5 entries with a 60-high bg give 310, at a fixed width of 787.
        int size = count * changeScreenItem.transform.Find("bg").GetComponent<UISprite>().height + 10;
        changeScreenBg.SetDimensions(787, size);
    }

    public void ClickChangeScreenBtn()
    {
        // This only opens the list; clicking the button while the list is open does nothing, and
        // closing goes through the mask or HideSubLogic.
        if (!changeScreenPanel.activeSelf)
        {
            SetSelectScreenPanel(true);
        }
    }

    /// <summary>
    /// 设置选择屏幕的面板的状态
    /// </summary>
    /// <param name="yn"></param>
    public void SetSelectScreenPanel(bool yn)
    {

        // Opening places the list one list height plus 50 above its resting spot, slides it to y
        // -33 in 0.5 s and turns the arrow to 0 degrees; for example, a 310-high list starts at y
        // 360. Closing hides the mask at once and slides the list back up. The panel is
        // deactivated only when that slide ends, and the arrow turns to 180 degrees.
        if (yn)
        {
            changeScreenPanel.SetActive(true);
            changeScreenMask.SetActive(true);
            changeScreenBg.transform.localPosition = new Vector3(0, changeScreenBg.height + 50, 0);
            changeScreenBg.transform.DOLocalMove(new Vector3(0, -33), 0.5f, true).OnComplete(() =>
            {

            });
            triangleSp.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f);
        }
        else
        {
            changeScreenMask.SetActive(false);
            changeScreenBg.transform.DOLocalMove(new Vector3(0, changeScreenBg.height + 50), 0.5f, true).OnComplete(() =>
            {
                changeScreenPanel.SetActive(false);
            });
            triangleSp.transform.DOLocalRotate(new Vector3(0, 0, 180), 0.5f);
        }
    }

    /// <summary>
    /// Closes the resolution list whenever the panel is hidden, so the next show starts with the
    /// list closed.
    /// </summary>
    public override void HideSubLogic()
    {
        SetSelectScreenPanel(false);
    }


    public override void ShowOfBackSubLogic()
    {

    }
}
