/*
 * Runs the main story screen built on NGUI widgets. Awake first resolves every widget by child
 * path and wires the buttons, then ReadData pulls the current talk line from GameLogic.
 * ReadTalkData lays out the screen for the stage type: story, free investigation, or any other
 * stage as testimony. MultiplexFunction and ReadyShowLogic then draw the line and choose what the
 * next background click does by swapping mainBgClickFun. Auto and fast play share one coroutine
 * that calls that same action, while FixedUpdate and CalculatePowerValue regain energy during and
 * between sessions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class ViewMainUI : MonoBehaviour
{
    /// <summary>
    /// Set in Init, so ViewMainUI.instance refers to whichever screen ran Awake most recently.
    /// </summary>
    public static ViewMainUI instance;

    /// <summary>
    /// Init overwrites every widget reference below by a Transform.Find on a fixed child path,
    /// replacing any Inspector value; renaming a child in the prefab makes Init throw on the
    /// matching GetComponent or gameObject access.
    /// </summary>
    public UITexture mainBg;
    public UITexture showTexture;
    public GameObject bgMask;
    public BoxCollider mainBgCollider;

    public GameObject talkParent;
    public UITexture talkBg;

    public GameObject roleParent;
    public UIRollLabel talkLabel;
    public UILabel roleName;

    #region normalBtnPanel
    public GameObject normalBtnPanel;
    //调查结束
    public GameObject closeCaseBtn;
    //线索
    public GameObject evidenceBtn;
    //菜单
    public GameObject menuBtn;
    #endregion

    //剧情的线索小图片
    public UISprite smallEvidenceSprite;

    //左右角色对象        
    public UITexture role_1;
    public UISprite role_1_face;
    public UITexture role_1_mask;

    public UITexture role_2;
    public UISprite role_2_face;
    public UITexture role_2_mask;

    #region btnChoose
    public GameObject notChoose;
    public GameObject btnChoose;
    public GameObject chooseMask;
    /// <summary>
    /// Init fills this in order chooseBtn1 to chooseBtn4, so index i holds button i+1; SetBtnChoose
    /// and CheckBtnChooseNum only use indices 0 to 3.
    /// </summary>
    public List<GameObject> chooseList = new List<GameObject>();
    #endregion
    public GameObject btnAuto;
    public GameObject btnFast;
    public GameObject autoSelect;
    public GameObject fastSelect;
    public GameObject btnReview;
    public GameObject btnShowEvidence;
    public GameObject btnBackSelectRole;
    public GameObject btnQuestion;

    public UITexture rolePresentMask;
    public UITexture scenePresentMask;

    public UISprite gradualChangeMask;

    /// <summary>
    /// isAuto is true in both auto and fast play because StartFast sets both flags; isFast alone
    /// tells them apart. StopFast clears both, so through these methods the pair is only
    /// (false,false), (true,false) or (true,true).
    /// </summary>
    public bool isAuto = false;
    public bool isFast = false;

    /// <summary>
    /// The action that a background click or an auto step runs. ReadyShowLogic resets it to
    /// NormalClickNext for each line and may replace it with the ending fade, the forced evidence
    /// panel or the character card; closing the card puts NormalClickNext back.
    /// </summary>
    public System.Action mainBgClickFun;
    /// <summary>
    /// Handle of the running AutoLogic coroutine, kept so StartFast and StopFast can stop it by
    /// reference; it is null when no auto or fast play runs.
    /// </summary>
    public IEnumerator curAutoLogic;

    #region 调查玩法
    public GameObject beginDiscovery;
    public GameObject stageEffect;
    public GameObject lefttopCorner;
    public GameObject rightbottomCorner;
    public UITexture effectSceneTexture;
    public UITexture stageMask;
    public GameObject stageTitle;
    public UITexture leftTitleTexture;
    public UITexture rightTitleTexture;

    public GameObject discoveryBtn;
    public GameObject moveBtn;
    public GameObject selectRoleBtn;

    public GameObject discoveryPanel;
    public GameObject evidenceParent;
    public GameObject backDiscoveryBtn;

    /// <summary>
    /// Cursor images for the investigation view, loaded in Init: alreadyCheck over an owned
    /// evidence item, canCheck over one not yet owned, and noCheck over the bare investigation
    /// panel.
    /// </summary>
    public Texture alreadyCheck;
    public Texture canCheck;
    public Texture noCheck;

    /// <summary>
    /// 精力条脚本
    /// </summary>
    public GameObject powerObject;//精力条的对象
    public UILabel powerDescLabel;//精力条的描述文字
    public GameObject remindBtn;//线索提示按钮

    #endregion

    //查看上一句话按钮
    public GameObject viewLastBtn;
    //查看下一句话按钮
    public GameObject viewNextBtn;

    //免费领取体力按钮
    public GameObject addPower;

    /// <summary>
    /// Init must run before ReadData, because the drawing path reads the widget fields that Init
    /// resolves; ReadData draws the line GameLogic currently points at without advancing it.
    /// </summary>
    private void Awake()
    {
        Init();
        ReadData();
    }

    /// <summary>
    /// Default click action: advances GameLogic one line, then ReadData moves curTalkItem into
    /// lastTalkItem and redraws.
    /// </summary>
    public void NormalClickNext()
    {
        Singleton<GameLogic>.Instance.OnNext();
        ReadData();
    }

    /// <summary>
    /// Resolves widgets, binds all button, click and hover handlers, seeds energy, and sets
    /// GameManager's curGameType to Run. Handlers bound here read fields such as the cursor
    /// textures only when they fire, so those fields can be loaded later in this method.
    /// </summary>
    public void Init()
    {
        instance = this;

        mainBgClickFun = () =>
        {
            NormalClickNext();
        };

        mainBg = transform.Find("Bg").GetComponent<UITexture>();
        showTexture = mainBg.transform.Find("showTexture").GetComponent<UITexture>();
        bgMask = mainBg.transform.Find("bgMask").gameObject;

        notChoose = transform.Find("notChoose").gameObject;

        talkParent = transform.Find("notChoose/talk").gameObject;
        // talkBg's opacity is set from the saved float v as 0.7 + v × 0.3, so the default v = 0.5
        // gives 0.85 and any v from 0 to 1 keeps it between 0.7 and 1.
        talkBg = transform.Find("notChoose/talk/bg").GetComponent<UITexture>();
        // The kept box opacity, mapped as the settings panel maps it.
        talkBg.alpha = 0.7f + Singleton<SaveGameTools>.Instance.GetPlayerFloatData(SaveConstant.TALKBGALPHA, 0.5f) * 0.3f;

        Singleton<GameManager>.Instance.curGameType = GameType.Run;

        normalBtnPanel = transform.Find("normalBtn").gameObject;
        closeCaseBtn = transform.Find("normalBtn/closeCaseBtn").gameObject;
        evidenceBtn = transform.Find("normalBtn/evidenceBtn").gameObject;
        menuBtn = transform.Find("normalBtn/menuBtn").gameObject;

        Singleton<ToolsManager>.Instance.SetOnHover(closeCaseBtn);
        Singleton<ToolsManager>.Instance.SetOnHover(evidenceBtn);
        Singleton<ToolsManager>.Instance.SetOnHover(menuBtn);

        Singleton<ToolsManager>.Instance.SetButton(menuBtn, OpenMenuPanelLogic);
        Singleton<ToolsManager>.Instance.SetButton(evidenceBtn, OpenViewEvidencePanel);

        // curPower is loaded from the save, defaulting to 100, before the label and slider are
        // bound. CalculatePowerValue then adds regain for the time away, so RefreshSlider's first
        // drawing already includes it.
        Singleton<PowerSystem>.Instance.curPower = Singleton<SaveGameTools>.Instance.GetPlayerIntData(SaveConstant.POWERVALUE, 100);
        Singleton<PowerSystem>.Instance.changeLabel = transform.Find("powerSlider/powerSlider/Label").GetComponent<UILabel>();
        Singleton<PowerSystem>.Instance.changeSlider = transform.Find("powerSlider/powerSlider/slider").GetComponent<UISprite>();
        CalculatePowerValue();
        Singleton<PowerSystem>.Instance.RefreshSlider();

        roleParent = transform.Find("notChoose/role").gameObject;

        talkLabel = talkParent.transform.Find("Label").GetComponent<UIRollLabel>();
        roleName = transform.Find("notChoose/talk/roleName").GetComponent<UILabel>();

        role_1 = transform.Find("notChoose/role/shakeParent_1/role_1").GetComponent<UITexture>();
        role_2 = transform.Find("notChoose/role/shakeParent_2/role_2").GetComponent<UITexture>();
        role_1_mask = role_1.transform.Find("rolemask").GetComponent<UITexture>();
        role_2_mask = role_2.transform.Find("rolemask").GetComponent<UITexture>();

        role_1_face = role_1.transform.Find("face").GetComponent<UISprite>();
        role_2_face = role_2.transform.Find("face").GetComponent<UISprite>();

        // btnChoose is the moving parent of the four choice buttons, not a button itself;
        // SetChooseShow slides it in and out.
        btnChoose = transform.Find("btnChoose/moveParent").gameObject;
        chooseMask = transform.Find("btnChoose/mask").gameObject;

        // Registers hover scaling on the four choice buttons and collects them. Their click
        // handlers are bound later, once per choice set, in SetBtnChoose.
        for (int i = 1; i <= 4; i++)
        {
            GameObject chooseBtn = transform.Find("btnChoose/moveParent/chooseBtn" + i).gameObject;
            Singleton<ToolsManager>.Instance.SetOnHover(chooseBtn);
            chooseList.Add(chooseBtn);
        }

        smallEvidenceSprite = transform.Find("notChoose/smallEvidenceSp").GetComponent<UISprite>();
        btnAuto = transform.Find("notChoose/talk/btnAuto").gameObject;
        btnFast = transform.Find("notChoose/talk/btnFast").gameObject;
        btnReview = transform.Find("notChoose/talk/btnReview").gameObject;
        autoSelect = btnAuto.transform.Find("select").gameObject;
        fastSelect = btnFast.transform.Find("select").gameObject;

        btnShowEvidence = transform.Find("notChoose/talk/btnShowEvidence").gameObject;

        btnQuestion = transform.Find("notChoose/talk/btnQuestion").gameObject;

        btnBackSelectRole = transform.Find("notChoose/talk/btnBackSelectRole").gameObject;

        Singleton<ToolsManager>.Instance.SetOnHover(btnShowEvidence);
        Singleton<ToolsManager>.Instance.SetOnHover(btnQuestion);
        Singleton<ToolsManager>.Instance.SetOnHover(btnBackSelectRole);

        // Opens the evidence panel in ProduceEvidence mode. MultiplexFunction shows this button
        // only on lines whose produceTargetData is not "-1".
        Singleton<ToolsManager>.Instance.SetButton(btnShowEvidence, () =>
        {
            ShowEvidenceLogic(ShowEvidencePanelType.ProduceEvidence);//显示证言界面
        });

        Singleton<ToolsManager>.Instance.SetButton(btnQuestion, QuestionCurTalk);//对当前对话进行质询（证言），质询错误则扣除血量，血量为0则GameOver

        // ReadTalkData shows this button only during a scene role talk with a pending choice, and
        // it reopens role selection.
        Singleton<ToolsManager>.Instance.SetButton(btnBackSelectRole, OpenSelectRoleTalkPanel);

        rolePresentMask = transform.Find("rolePresentMask").GetComponent<UITexture>();
        scenePresentMask = transform.Find("scenePresentMask").GetComponent<UITexture>();

        gradualChangeMask = transform.Find("GradualChangeMask").GetComponent<UISprite>();

        // All three overlays start hidden. MultiplexFunction and ReadyShowLogic show the two
        // present masks, and GradualChangeEffect or an ending shows the fade mask.
        rolePresentMask.gameObject.SetActive(false);
        scenePresentMask.gameObject.SetActive(false);

        gradualChangeMask.gameObject.SetActive(false);

        beginDiscovery = transform.Find("beginDiscovery").gameObject;
        stageEffect = transform.Find("stageEffect").gameObject;
        lefttopCorner = transform.Find("stageEffect/lefttop").gameObject;
        rightbottomCorner = transform.Find("stageEffect/rightbottom").gameObject;
        effectSceneTexture = transform.Find("stageEffect/sceneTexture").GetComponent<UITexture>();
        stageMask = transform.Find("stageEffect/mask").GetComponent<UITexture>();
        stageTitle = transform.Find("stageEffect/title").gameObject;
        leftTitleTexture = transform.Find("stageEffect/title/leftTexture").GetComponent<UITexture>();
        rightTitleTexture = transform.Find("stageEffect/title/rightTexture").GetComponent<UITexture>();

        discoveryBtn = beginDiscovery.transform.Find("discoveryBtn").gameObject;
        moveBtn = beginDiscovery.transform.Find("moveBtn").gameObject;
        selectRoleBtn = beginDiscovery.transform.Find("talkBtn").gameObject;

        discoveryPanel = transform.Find("discoveryPanel").gameObject;
        evidenceParent = discoveryPanel.transform.Find("evidenceParent").gameObject;
        backDiscoveryBtn = discoveryPanel.transform.Find("backDiscoveryBtn").gameObject;

        // A click on the investigation panel itself, outside any evidence item, shows a notice
        // without buttons. Evidence items are drawn one depth higher in CreateClickEvidence, so
        // their clicks reach them rather than this handler.
        Singleton<ToolsManager>.Instance.SetClick(discoveryPanel, () =>
        {
            MonoSingleton<UIManage>.Instance.CreatePrefab("ViewBeSurePanel");
            ViewBeSurePanel.instance.ShowPanel("提示", "未找到任何线索");
            ViewBeSurePanel.instance.HideButton();
        });

        // Hovering the bare panel shows the noCheck cursor and leaving it restores the normal
        // cursor; evidence items switch to their own cursor on hover.
        Singleton<ToolsManager>.Instance.SetOnHoverNoScaleChange(discoveryPanel, (state) =>
        {
            if (state)
            {
                MonoSingleton<CursorManager>.Instance.SetCursorTexture(noCheck);
            }
            else
            {
                MonoSingleton<CursorManager>.Instance.SetNormalCursor();
            }
        });
        Singleton<ToolsManager>.Instance.SetOnHover(backDiscoveryBtn);
        // Leaving the evidence search sets discoveryType back to None and redraws through
        // ReadTalkData rather than ReadData, so the story does not advance; the Freedom branch
        // then shows the investigation menu again.
        Singleton<ToolsManager>.Instance.SetButton(backDiscoveryBtn, () =>
        {
            Singleton<GameLogic>.Instance.curGameDataItem.discoveryType = (int)DiscoveryType.None;
            ReadTalkData();
        });

        // These load after the hover handlers that use them, which works because those handlers
        // read the fields only when a hover happens.
        alreadyCheck = LoadResources.Load<Texture>("Texture/cursor/alreadyCheck");
        canCheck = LoadResources.Load<Texture>("Texture/cursor/canCheck");
        noCheck = LoadResources.Load<Texture>("Texture/cursor/noCheck");

        //玩家可点击的背景
        mainBgCollider = mainBg.gameObject.GetComponent<BoxCollider>();

        #region 精力条及精力恢复时间设置
        // Energy bar setup: the label uses NGUI colour markup, so the interval from
        // PowerSystem.GetTimeStr appears in red inside [ff0000]...[-]. The hint button runs
        // RemindEvidence.
        powerObject = transform.Find("powerSlider").gameObject;
        powerDescLabel = transform.Find("powerSlider/powerSlider/descLabel").GetComponent<UILabel>();
        powerDescLabel.text = "每[ff0000]" + (Singleton<PowerSystem>.Instance.GetTimeStr()) + "[-]恢复1点精力";
        remindBtn = powerObject.transform.Find("remindBtn").gameObject;
        Singleton<ToolsManager>.Instance.SetClick(remindBtn, RemindEvidence);
        #endregion

        viewLastBtn = transform.Find("notChoose/talk/lastBtn").gameObject;
        viewNextBtn = transform.Find("notChoose/talk/nextBtn").gameObject;

        // ReadTalkData shows the previous and next arrows only on testimony lines. Each arrow
        // steps GameLogic, then ReadData redraws, so lastTalkItem becomes the line just left.
        Singleton<ToolsManager>.Instance.SetButton(viewLastBtn, () =>
        {
            Singleton<GameLogic>.Instance.OnLast();
            ReadData();
        });

        Singleton<ToolsManager>.Instance.SetButton(viewNextBtn, () =>
        {
            Singleton<GameLogic>.Instance.OnNext();
            ReadData();
        });

        // Opening the move panel hides the investigation menu but does not redraw this screen.
        Singleton<ToolsManager>.Instance.SetButton(moveBtn, () =>//前往区域的按钮结束
        {
            MonoSingleton<UIManage>.Instance.CreatePrefab("ViewMoveScenePanel");
            ViewMoveScenePanel.instance.BeginShow();
            beginDiscovery.SetActive(false);//区域开始界面被关闭
        });

        Singleton<ToolsManager>.Instance.SetButton(selectRoleBtn, OpenSelectRoleTalkPanel);//选择角色开始

        // Starting the search sets discoveryType to FindEvidence and redraws the current line, so
        // ReadTalkData shows the investigation panel and builds the clickable evidence.
        Singleton<ToolsManager>.Instance.SetButton(discoveryBtn, () =>
        {
            Singleton<GameLogic>.Instance.curGameDataItem.discoveryType = (int)DiscoveryType.FindEvidence;
            ReadTalkData();
        });

        Singleton<ToolsManager>.Instance.SetClick(mainBg.gameObject, () =>//点击背景的操作
        {
            ClickBgLogic();
        });

        // Clicking the character card fades it out, then restores the plain advance action that
        // ReadyShowLogic had replaced with the card display, so the next click moves on.
        Singleton<ToolsManager>.Instance.SetClick(rolePresentMask.gameObject, () =>//对人物介绍功能的点击响应
        {
            SetRolePresentActive(false, () =>
            {
                mainBgClickFun = () =>
                {
                    NormalClickNext();
                };
            });
        });

        // Closing the scene card sets scenePresentClosed before rerunning MultiplexFunction. The
        // flag sends that call to the line drawing branch instead of showing the card again, and
        // that branch clears the flag for the next line.
        Singleton<ToolsManager>.Instance.SetClick(scenePresentMask.gameObject, () =>
        {
            SetScenePresentActive(false, () =>
            {
                notChoose.SetActive(true);
                scenePresentClosed = true;
                MultiplexFunction();//抽出调查阶段的复用功能
            });
        });

        Singleton<ToolsManager>.Instance.SetOnHover(btnAuto);
        Singleton<ToolsManager>.Instance.SetOnHover(btnFast);
        Singleton<ToolsManager>.Instance.SetOnHover(btnReview);

        Singleton<ToolsManager>.Instance.SetButton(btnReview, () =>
        {
            ShowReviewPanel();
        });

        Singleton<ToolsManager>.Instance.SetButton(btnAuto, () =>
        {
            ClickAutoLogic();
        });
        Singleton<ToolsManager>.Instance.SetButton(btnFast, () =>
        {
            ClickFastLogic();
        });

        addPower = transform.Find("addpower").gameObject;
        // The free energy button plays a rewarded video and grants 30 energy only from the video's
        // callback.
        Singleton<ToolsManager>.Instance.SetButton(addPower, () =>
        {
            SingletonMonoBehaviour<AdManager>.Get().PlayRewardVideo(() =>
            {
                Singleton<PowerSystem>.Instance.AddPower(30);
            });
        });

        // Must run after mainBg and talkBg are resolved, so the rest positions are recorded before
        // any shake can move them.
        InitResetPos();
    }

    //设置4个需要位置回归的对象在Init里使用
    public void InitResetPos()
    {
        // Stores the rest positions of both portrait shake parents, the background and the talk
        // box. ShakeEffect passes these to the shake helper so each object settles back where the
        // layout placed it.
        ShakeResetPosition.role_1Pos = transform.Find("notChoose/role/shakeParent_1").localPosition;
        ShakeResetPosition.role_2Pos = transform.Find("notChoose/role/shakeParent_2").localPosition;
        ShakeResetPosition.mainBgPos = mainBg.transform.localPosition;
        ShakeResetPosition.talkPos = talkBg.transform.localPosition;
    }

    #region 点击背景的行为

    //点击背景的行为
    public void ClickBgLogic()
    {
        // A background click first cancels auto or fast play. If the line is still rolling, the
        // click only stops the roll; once it has stopped, a click runs the current mainBgClickFun.
        StopAuto();
        if (talkLabel.isRun())
        {
            talkLabel.StopRoll();
        }
        else
        {
            ClickNext();
        }
    }

    #endregion

    //选择框弹出动画，缓缓弹出
    public void SetChooseShow(bool yn)
    {
        // Showing enables the mask behind the choices and slides the button group to the origin
        // over 0.5 s. Hiding drops the mask and moves the group to y = 2000 in 0.1 s while the
        // buttons stay active.
        if (yn)
        {
            chooseMask.SetActive(true);
            btnChoose.transform.DOLocalMove(new Vector3(0, 0, 0), 0.5f);
        }
        else
        {
            chooseMask.SetActive(false);
            btnChoose.transform.DOLocalMove(new Vector3(0, 2000, 0), 0.1f);
        }
    }

    #region 阶段改变效果
    /// <summary>
    /// Plays the stage title intro. A stageType of 1 takes its picture from the current
    /// investigation scene, and any other value from the current line's scene. The chain is a mask
    /// fade (0.5 s), corners sliding back (0.5 s), titles sliding in (0.4 s), a title shake (0.5
    /// s), a 1.5 s hold, then the title growing during a 0.6 s hold, about 4 s in all.
    /// </summary>
    public void PlayEffect()
    {
        SceneItem sceneItem = null;
        if (Singleton<GameLogic>.Instance.curGameDataItem.stageType == 1)
        {
            leftTitleTexture.mainTexture = LoadResources.Load<Texture>("Texture/left_Discovery");
            sceneItem = Singleton<SceneDataSystem>.Instance.GetDataById(Singleton<GameLogic>.Instance.curGameDataItem.curDiscoverySceneId);
        }
        else
        {
            leftTitleTexture.mainTexture = LoadResources.Load<Texture>("Texture/left_interrogate");
            sceneItem = Singleton<SceneDataSystem>.Instance.GetDataById(Singleton<GameLogic>.Instance.curGameDataItem.GetCurTalkItem().sceneId);
        }
        if (sceneItem != null)
        {
            stageEffect.SetActive(true);
            effectSceneTexture.mainTexture = LoadResources.Load<Texture>("Texture/scene/" + sceneItem.sceneTexture);
            // Rest positions are captured before the corners are pushed out to double their
            // offset, and later tweens return them to these values; for example a corner at (-800,
            // 450) starts the intro at (-1600, 900).
            Vector3 lefttopPos = lefttopCorner.transform.localPosition;
            Vector3 rightbottomPos = rightbottomCorner.transform.localPosition;
            lefttopCorner.transform.localPosition = new Vector3(lefttopPos.x * 2, lefttopPos.y * 2, 0);
            rightbottomCorner.transform.localPosition = new Vector3(rightbottomPos.x * 2, rightbottomPos.y * 2, 0);
            // Resets the title to scale 1, because the end of the previous intro left it scaled to
            // 12.
            stageTitle.transform.localScale = Vector3.one;//重置治理
            Vector3 resetTitlePos = stageTitle.transform.localPosition;

            Vector3 leftTitlePos = leftTitleTexture.transform.localPosition;
            Vector3 rightTitlePos = rightTitleTexture.transform.localPosition;
            leftTitleTexture.transform.localPosition = new Vector3(-2000, 0);
            rightTitleTexture.transform.localPosition = new Vector3(2000, 0);
            // DOTween.To's getter returns the local totalTime (0) as the start value, and its
            // setter writes each step into stageMask.alpha, so the mask fades from 0 to 1 over 0.5
            // s.
            stageMask.alpha = 0;
            float totalTime = 0;
            DOTween.To(() =>
            {
                return totalTime;
            }, (alpha) =>
            {
                stageMask.alpha = alpha;
            }, 1, 0.5f).OnComplete(() =>
            {
                Singleton<ToolsManager>.Instance.PlayLongEffectAudio("effect_hit_heavy");
                lefttopCorner.transform.DOLocalMove(lefttopPos, 0.5f);
                rightbottomCorner.transform.DOLocalMove(rightbottomPos, 0.5f).OnComplete(() =>
                {
                    leftTitleTexture.transform.DOLocalMove(leftTitlePos, 0.4f, true);
                    rightTitleTexture.transform.DOLocalMove(rightTitlePos, 0.4f, true).OnComplete(() =>
                    {
                        Singleton<ToolsManager>.Instance.PlayLongEffectAudio("effect_hit_1");
                        Singleton<ToolsManager>.Instance.ShakeEffect(stageTitle, 0.5f, resetTitlePos, () =>
                        {
                            // A tween's OnComplete fires after its duration even when the scale is
                            // already 1, so this scale to 1 acts as a 1.5 s wait before the
                            // whoosh; the later 0.6 s scale works the same way.
                            transform.DOScale(1, 1.5f).OnComplete(() =>
                            {
                                Singleton<ToolsManager>.Instance.PlayLongEffectAudio("effect_whoosh");
                                stageTitle.transform.DOScale(12, 0.7f);
                                transform.DOScale(1, 0.6f).OnComplete(() =>
                                {
                                    stageEffect.SetActive(false);
                                    // Only the Interrogate stage draws the line when the intro
                                    // ends; other stages draw nothing here.
                                    if (Singleton<GameLogic>.Instance.curGameDataItem.GetStageType() == StageType.Interrogate)
                                    {
                                        MultiplexFunction();
                                    }
                                });
                            });
                        });
                    });
                });
            });
        }
        else
        {
            Debug.Log("调查开始时未找到调查的场景，未知场景id" + Singleton<GameLogic>.Instance.curGameDataItem.curDiscoverySceneId);
        }
    }
    #endregion

    #region 自动模式
    /// <summary>
    /// Pressing fast during fast play stops all auto play; otherwise StartFast replaces whatever
    /// auto play is running.
    /// </summary>
    public void ClickFastLogic()
    {
        if (isFast)
        {
            StopAuto();
        }
        else
        {
            StartFast();
        }
    }

    /// <summary>
    /// isAuto is also true during fast play, so pressing auto while fast switches to plain auto,
    /// and pressing it during plain auto stops it.
    /// </summary>
    public void ClickAutoLogic()
    {
        if (isAuto)
        {
            if (isFast)
            {
                StopFast();
                StartAuto();//当前为普通对话导航，进入自动播放模式，则停止普通对话导航，启动自动播放
            }
            else
            {
                StopAuto();
            }

        }
        else
        {
            StartAuto();
        }
    }

    /// <summary>
    /// Both the player's background click and AutoLogic go through this call, so auto play follows
    /// whatever mainBgClickFun holds at the time.
    /// </summary>
    public void ClickNext()
    {
        mainBgClickFun();
    }

    /// <summary>
    /// Neither auto nor fast starts on a line whose end is not -1. StopFast runs first, so any fast
    /// coroutine is stopped before the flag is raised and a fresh AutoLogic starts.
    /// </summary>
    public void StartAuto()
    {
        //是群组末尾的情况下则不开启自动模式
        if (curTalkItem.end != -1)
            return;
        StopFast();
        isAuto = true;
        autoSelect.SetActive(true);
        curAutoLogic = AutoLogic();
        StartCoroutine(curAutoLogic);
    }

    /// <summary>
    /// StopFast clears both flags, hides the fast mark and stops the coroutine; this method also
    /// hides the auto mark.
    /// </summary>
    public void StopAuto()
    {
        StopFast();
        autoSelect.SetActive(false);
    }

    /// <summary>
    /// Stops the text roll and any existing coroutine before starting a new AutoLogic with both
    /// flags set, so only one coroutine is left running.
    /// </summary>
    public void StartFast()
    {
        //是群组末尾的情况下则不开启自动模式
        if (curTalkItem.end != -1)
            return;
        autoSelect.SetActive(false);
        talkLabel.StopRoll();
        if (curAutoLogic != null)
        {
            StopCoroutine(curAutoLogic);
            curAutoLogic = null;
        }
        isAuto = true;
        isFast = true;
        fastSelect.SetActive(true);
        curAutoLogic = AutoLogic();
        StartCoroutine(curAutoLogic);
    }

    /// <summary>
    /// Clears both flags, not just isFast, so it also ends plain auto; StartAuto relies on this to
    /// reset before it starts.
    /// </summary>
    public void StopFast()
    {
        isAuto = false;
        isFast = false;
        fastSelect.SetActive(false);
        if (curAutoLogic != null)
        {
            StopCoroutine(curAutoLogic);
            curAutoLogic = null;
        }
    }

    /// <summary>
    /// Fast mode calls ClickNext every textWaitFast seconds without waiting for the text. Normal
    /// mode calls it only once the label has stopped rolling, then waits textWaitNormal plus the
    /// label's needTime. Real-time waits ignore Time.timeScale. The loop ends when isAuto turns
    /// false, though StopFast also stops the coroutine directly.
    /// </summary>
    IEnumerator AutoLogic()
    {
        while (isAuto)
        {
            if (isFast)
            {
                ClickNext();
                yield return new WaitForSecondsRealtime(AllSpeedConst.textWaitFast);
            }
            else
            {
                if (!talkLabel.isRun())
                {
                    ClickNext();
                }
                // The wait grows with the label's needTime, so a line that takes longer to roll
                // gets more time before the next check.
                waitTime = AllSpeedConst.textWaitNormal + talkLabel.needTime;
                yield return new WaitForSecondsRealtime(waitTime);
            }
        }
    }

    #endregion

    /// <summary>
    /// Current and previous lines. Both start as empty TalkItems so the first ReadData has a
    /// non-null previous line to compare when choosing music, the evidence icon and portrait
    /// movement.
    /// </summary>
    public TalkItem curTalkItem = new TalkItem();
    public TalkItem lastTalkItem = new TalkItem();
    public float waitTime = AllSpeedConst.textWaitNormal;

    #region 数据处理
    //通过GameLogic读取数据
    public void ReadData()
    {
        // The shift runs before the fetch, so lastTalkItem holds the line drawn before this one;
        // redrawing through ReadTalkData alone leaves both unchanged.
        lastTalkItem = curTalkItem;
        curTalkItem = Singleton<GameLogic>.Instance.GetCurTalkItem();
        //阶段变化数据呈现
        ReadTalkData();
    }

    /// <summary>
    /// First resets every element: dialog, investigation panels and choices hidden, power bar and
    /// standard buttons shown. The branch for the stage type then enables what it needs. Normal
    /// draws the line over its own scene, and Freedom draws the investigation scene and branches on
    /// discoveryType. Any other stage type gets the testimony arrows and loses the auto, fast and
    /// review buttons. Freedom with None or FindEvidence never calls MultiplexFunction, so no line
    /// is drawn in those cases.
    /// </summary>
    public void ReadTalkData()
    {
        //背景音乐播放
        PlayBgMusic();

        notChoose.SetActive(false);

        discoveryPanel.SetActive(false);
        beginDiscovery.SetActive(false);

        SetChooseShow(false);

        btnBackSelectRole.SetActive(false);

        powerObject.SetActive(true);
        normalBtnPanel.SetActive(true);
        remindBtn.SetActive(false);

        viewLastBtn.SetActive(false);
        viewNextBtn.SetActive(false);

        btnFast.SetActive(true);
        btnAuto.SetActive(true);
        btnReview.SetActive(true);

        // The extra picture starts hidden on every redraw and is shown again only for a line that
        // has showTexture set.
        showTexture.gameObject.SetActive(false);

        if (Singleton<GameLogic>.Instance.curGameDataItem.GetStageType() == StageType.Normal)
        {
            notChoose.SetActive(true);
            string sceneTexture = Singleton<SceneDataSystem>.Instance.GetDataById(curTalkItem.sceneId).sceneTexture;
            mainBg.mainTexture = LoadResources.Load<Texture>("Texture/scene/" + sceneTexture);

            MultiplexFunction();
        }
        else if (Singleton<GameLogic>.Instance.curGameDataItem.GetStageType() == StageType.Freedom)
        {
            remindBtn.SetActive(true);
            string sceneTexture = Singleton<SceneDataSystem>.Instance.GetDataById(Singleton<GameLogic>.Instance.curGameDataItem.curDiscoverySceneId).sceneTexture;
            mainBg.mainTexture = LoadResources.Load<Texture>("Texture/scene/" + sceneTexture);

            // None shows the investigation menu with background clicks disabled and auto play
            // stopped.
            if (Singleton<GameLogic>.Instance.curGameDataItem.discoveryType == (int)DiscoveryType.None)
            {
                ShowBeginDiscovery();

                MonoSingleton<CursorManager>.Instance.SetNormalCursor();
                mainBgCollider.enabled = false;

                StopAuto();
            }
            else if (Singleton<GameLogic>.Instance.curGameDataItem.discoveryType == (int)DiscoveryType.SceneRoleTalk)
            {
                notChoose.SetActive(true);
                // During a scene role talk with a pending choice, the back button appears and the
                // energy bar is hidden.
                if (Singleton<GameLogic>.Instance.IsChoose())
                {
                    btnBackSelectRole.SetActive(true);
                    powerObject.SetActive(false);
                }

                MultiplexFunction();
            }
            else if (Singleton<GameLogic>.Instance.curGameDataItem.discoveryType == (int)DiscoveryType.SceneTalk)
            {
                notChoose.SetActive(true);

                MultiplexFunction();
            }
            else if (Singleton<GameLogic>.Instance.curGameDataItem.discoveryType == (int)DiscoveryType.EvidenceTalk)
            {
                notChoose.SetActive(true);

                MultiplexFunction();
            }
            else if (Singleton<GameLogic>.Instance.curGameDataItem.discoveryType == (int)DiscoveryType.FindEvidence)
            {
                // Evidence search stops auto play, hides the normal buttons and turns off the
                // background collider, so only the evidence items and the panel take clicks.
                StopAuto();
                discoveryPanel.SetActive(true);
                normalBtnPanel.SetActive(false);

                CreateClickEvidence();

                mainBgCollider.enabled = false;
            }
        }
        else
        {
            StopAuto();
            // The previous arrow needs a testimony line whose lastTalkId is not -1; the next arrow
            // needs only a testimony line.
            if (IsTestimony())
            {
                if (curTalkItem.lastTalkId != -1)
                {
                    viewLastBtn.SetActive(true);
                }
            }
            if (IsTestimony())
            {
                viewNextBtn.SetActive(true);
            }

            btnFast.SetActive(false);
            btnAuto.SetActive(false);
            btnReview.SetActive(false);
            notChoose.SetActive(true);
            string sceneTexture = Singleton<SceneDataSystem>.Instance.GetDataById(curTalkItem.sceneId).sceneTexture;
            mainBg.mainTexture = LoadResources.Load<Texture>("Texture/scene/" + sceneTexture);

            MultiplexFunction();
        }
    }

    /// <summary>
    /// With no characters in the scene, search and move sit at x = -500 and 500. With characters,
    /// search, move and talk sit at -500, 0 and 500, and every button sits at y = -320.
    /// </summary>
    public void ShowBeginDiscovery()
    {
        beginDiscovery.SetActive(true);
        if (Singleton<GameLogic>.Instance.curGameDataItem.GetSceneItem().GetAllRoleData().Count == 0)
        {
            selectRoleBtn.SetActive(false);
            discoveryBtn.transform.localPosition = new Vector3(-500, -320, 0);
            moveBtn.transform.localPosition = new Vector3(500, -320, 0);
        }
        else
        {
            selectRoleBtn.SetActive(true);
            discoveryBtn.transform.localPosition = new Vector3(-500, -320, 0);
            moveBtn.transform.localPosition = new Vector3(0, -320, 0);
            selectRoleBtn.transform.localPosition = new Vector3(500, -320, 0);
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so children keep their indexes while the loop
    /// walks them. The scale is reset because CreateClickEvidence rescales the parent after adding
    /// items.
    /// </summary>
    public void DeleteAllEvidence()
    {
        int childCount = evidenceParent.transform.childCount;
        for (int i = 0; i <= childCount - 1; ++i)
        {
            Destroy(evidenceParent.transform.GetChild(i).gameObject);
        }
        evidenceParent.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Rebuilds one clickable item, named by its evidence id, for each visible evidence of the
    /// current investigation scene, placed at its stored position. Items sit one depth above the
    /// panel so they take clicks first. Hover picks alreadyCheck or canCheck depending on whether
    /// the evidence is owned, and a click records it through FindEvidence and redraws through
    /// ReadData.
    /// </summary>
    public void CreateClickEvidence()
    {
        Dictionary<int, Vector3> evidenceIdToPosOnScene = Singleton<SceneDataSystem>.Instance.GetDataById(Singleton<GameLogic>.Instance.curGameDataItem.curDiscoverySceneId).GetAllEvidence();
        DeleteAllEvidence();
        foreach (KeyValuePair<int, Vector3> item in evidenceIdToPosOnScene)
        {
            EvidenceItem evidenceItem = Singleton<EvidenceDataSystem>.Instance.GetDataById(item.Key);
            if (evidenceItem.IsVisble())
            {
                GameObject obj = LoadResources.Load<GameObject>("Prefab/evidenceItem");
                obj = NGUITools.AddChild(evidenceParent, obj);
                obj.name = item.Key.ToString();
                obj.SetActive(true);
                obj.GetComponent<UIWidget>().depth = discoveryPanel.GetComponent<UIWidget>().depth + 1;//调查界面层级+1
                obj.GetComponent<UIWidget>().SetDimensions((int)evidenceItem.GetViewItemSize().x, (int)evidenceItem.GetViewItemSize().y);
                obj.transform.localPosition = item.Value;
                Singleton<ToolsManager>.Instance.SetOnHoverNoScaleChange(obj, (state) =>
                {
                    if (state)
                    {
                        if (Singleton<GameLogic>.Instance.IsHaveEvidence(item.Key))
                        {
                            MonoSingleton<CursorManager>.Instance.SetCursorTexture(alreadyCheck);
                        }
                        else
                        {
                            MonoSingleton<CursorManager>.Instance.SetCursorTexture(canCheck);
                        }
                    }
                    else
                    {
                        MonoSingleton<CursorManager>.Instance.SetNormalCursor();
                    }
                });
                Singleton<ToolsManager>.Instance.SetClick(obj, () =>
                {
                    Singleton<GameLogic>.Instance.FindEvidence(item.Key);
                    ReadData();
                });
            }
        }
        //由于生成证物的时候统一做找中心处理，所以需要考虑屏幕尺寸差异问题，运行时缩放证物显示【放大】
        print(Screen.width);

        // Positions are laid out for 1920×1080, so the parent is scaled by the background's actual
        // size; a 2400×1080 background gives scale (1.25, 1), moving an item at x = 400 to x =
        // 500.
        float xScale = mainBg.width / 1920f;
        float yScale = mainBg.height / 1080f;
        evidenceParent.transform.localScale = new Vector3(xScale, yScale , 1);
    }

    /// <summary>
    /// One-shot flag: closing the scene card sets it so the next MultiplexFunction draws the line,
    /// and that call clears it straight away.
    /// </summary>
    private bool scenePresentClosed = false;

    /// <summary>
    /// Shared drawing for story, investigation talk and testimony. It either shows the scene card,
    /// stopping auto play and hiding the dialog, or runs ReadyShowLogic and draws the line. Drawing
    /// covers the evidence icon, mask, memory tint, text, speaker name, alignment, question and
    /// evidence buttons, picture, portraits, shakes and favorite change. The line is then recorded
    /// for the review panel.
    /// </summary>
    public void MultiplexFunction()//调查阶段和对话阶段的复用功能
    {
        beginDiscovery.SetActive(false);

        MonoSingleton<CursorManager>.Instance.SetNormalCursor();

        Singleton<GameLogic>.Instance.PutOpenScene(curTalkItem.sceneId);//将场景设为已开启场景

        // Once the player closes the scene card, the line itself plays instead of the card.
        if (curTalkItem.showScenePresent == 1 && !scenePresentClosed)
        {
            // Auto play stops because the card waits for a click; that click reruns this method
            // with scenePresentClosed set.
            StopAuto();
            print("显示场景" + curTalkItem.sceneId + "介绍");
            string sceneTexture = Singleton<SceneDataSystem>.Instance.GetDataById(curTalkItem.sceneId).scenePresent;
            scenePresentMask.mainTexture = LoadResources.Load<Texture>("Texture/scene/" + sceneTexture);
            SetScenePresentActive(true);
            notChoose.SetActive(false);
        }
        else
        {
            scenePresentClosed = false;
            // ReadyShowLogic runs before the line is drawn because it sets mainBgClickFun and may
            // open this line's choice buttons or evidence popup.
            ReadyShowLogic();
            // showItem has the form "id:x,y", so "12:300,-40" puts evidence 12's icon at (300,
            // -40). If the previous line also had an icon it simply stays full size; otherwise it
            // pops from 0 to 1 in 0.2 s with a sound. With no icon now, the previous line's icon
            // shrinks away in 0.3 s, and if there was none it stays hidden.
            if (curTalkItem.showItem != "-1")
            {
                string[] showItem = Singleton<ToolsManager>.Instance.GetStringSplit(curTalkItem.showItem, ":");
                EvidenceItem evidenceData = Singleton<EvidenceDataSystem>.Instance.GetDataById(int.Parse(showItem[0]));
                smallEvidenceSprite.spriteName = evidenceData.icon;
                string[] pos = Singleton<ToolsManager>.Instance.GetStringSplit(showItem[1], ",");
                smallEvidenceSprite.transform.localPosition = new Vector3(System.Convert.ToInt32(pos[0]), System.Convert.ToInt32(pos[1]), 0);

                if (lastTalkItem.showItem != "-1")
                {
                    smallEvidenceSprite.transform.localScale = Vector3.one;
                }
                else
                {
                    Singleton<ToolsManager>.Instance.PlayLongEffectAudio("show_item");
                    smallEvidenceSprite.transform.localScale = Vector3.zero;
                    smallEvidenceSprite.transform.DOScale(1, 0.2f);
                }


            }
            else if (lastTalkItem.showItem != "-1")
            {
                smallEvidenceSprite.transform.DOScale(0, 0.3f);
            }
            else
            {
                smallEvidenceSprite.transform.localScale = Vector3.zero;
            }
            //	遮罩

            if (curTalkItem.sceneShowType == 0){
                // sceneShowType 0 turns the background mask on, and any other value turns it off.
                bgMask.SetActive(true);
            }else{
                bgMask.SetActive(false);
            }


            //回忆颜色
            if (curTalkItem.isMemory == 1)
            {
                // A memory line tints the background, both portraits and both faces one dark red;
                // any other line resets all five to white.
                mainBg.color = new Color(0.5058824f, 0f, 0f);
                role_1.color = new Color(0.5058824f, 0f, 0f);
                role_1_face.color = new Color(0.5058824f, 0f, 0f);
                role_2.color = new Color(0.5058824f, 0f, 0f);
                role_2_face.color = new Color(0.5058824f, 0f, 0f);
            }
            else
            {
                mainBg.color = Color.white;
                role_1.color = Color.white;
                role_2.color = Color.white;
                role_1_face.color = Color.white;
                role_2_face.color = Color.white;
            }


            //判断快速过滤结束
            if (isFast)
            {
                // In fast play the whole text is set at once with no fade or roll, so AutoLogic
                // can move on after its short wait.
                talkLabel.text = curTalkItem.content;

            }
            else
            {

                // Otherwise the text is cleared, the line's blackType transition plays, and the
                // roll starts only in its callback. Lines without text audio roll at the speed
                // looked up from the saved roll speed setting (default 0.5); lines with text audio
                // use specialRollText and the extra true argument.
                talkLabel.text = "";
                GradualChangeEffect((BlackType)curTalkItem.blackType, () =>
                {
                    if (curTalkItem.haveTextAudio == 0)
                    {
                        float nowSelect = Singleton<SaveGameTools>.Instance.GetPlayerFloatData(SaveConstant.ROLLPLAYSPEEDSLIDERVALUE, 0.5f);

                        talkLabel.RunRoll(curTalkItem.content, AllSpeedConst.mainRollTextSpeed[nowSelect]);
                    }
                    else
                    {
                        talkLabel.RunRoll(curTalkItem.content, AllSpeedConst.specialRollText, true);
                    }
                });//黑屏的过度效果
            }


            //对话方名字
            if (curTalkItem.type == (int)TalkType.Lead)
            {
                // A Lead line hides the dialog area and stops the roll. Aside and Other get fixed
                // names, and any other type shows the name for roleId.
                notChoose.SetActive(false);
                talkLabel.StopRoll();
            }
            else if (curTalkItem.type == (int)TalkType.Aside)
            {
                roleName.text = "旁白";
            }
            else if (curTalkItem.type == (int)TalkType.Other)
            {
                roleName.text = "？？？";
            }
            else
            {
                roleName.text = Singleton<GameLogic>.Instance.GetRoleName(curTalkItem.roleId);
            }



            // Null or empty content hides only the text box; portraits and effects are still
            // drawn.
            if (curTalkItem.content == "" || curTalkItem.content == null)
            {
                talkParent.SetActive(false);
            }
            else
            {
                talkParent.SetActive(true);
            }

            //文字对齐方式
            if (curTalkItem.textCenterType == 0)
            {
                talkLabel.alignment = NGUIText.Alignment.Left;
            }
            else
            {
                talkLabel.alignment = NGUIText.Alignment.Center;
            }

            //是否展示质询按钮（只要是最后一句话有质询的话，都呈现）
            #region 展示质询按钮
            if (curTalkItem.questionTargetId != -1 && Singleton<GameLogic>.Instance.curGameDataItem.GetStageType() == StageType.Interrogate)
            {
                // The question button needs both a questionTargetId other than -1 and the
                // Interrogate stage, while the evidence button below needs only produceTargetData.
                btnQuestion.SetActive(true);
            }
            else
            {
                btnQuestion.SetActive(false);
            }
            #endregion

            //判断是否展示证言按钮
            #region 判断是否展示证言按钮
            if (curTalkItem.produceTargetData != "-1")
            {
                btnShowEvidence.SetActive(true);
            }
            else
            {
                btnShowEvidence.SetActive(false);
            }
            #endregion

            #region 显示图片分支
            // showTexture has the form "path:w,h:x,y", so "path:400,300:0,100" loads that texture,
            // sizes it 400×300, places it at (0, 100) and pops it from 0 to 1 in 0.3 s.
            if (curTalkItem.showTexture != "-1")
            {
                string[] sp = curTalkItem.showTexture.Split(':');
                showTexture.mainTexture = LoadResources.Load<Texture>(sp[0]);
                string[] dimFrom = sp[1].Split(',');
                showTexture.SetDimensions(int.Parse(dimFrom[0]), int.Parse(dimFrom[1]));
                string[] posFrom = sp[2].Split(',');
                showTexture.transform.localPosition = new Vector3(int.Parse(posFrom[0]), int.Parse(posFrom[1]), 0);

                showTexture.gameObject.SetActive(true);
                showTexture.transform.localScale = Vector3.zero;
                showTexture.transform.DOScale(1, 0.3f);
            }
            #endregion

            //角色1
            #region 角色1
            RoleTextureItem role_1_textureItem = curTalkItem.GetRole_1TextureItem();
            // Each portrait and its dark mask share one texture from Texture/role, and a face
            // other than "-1" is a sprite placed by facePos "x,y". A null texture item clears that
            // portrait and hides its face. Each mask shows only when the line marks that side
            // dark.
            RoleTextureItem role_2_textureItem = curTalkItem.GetRole_2TextureItem();
            if (role_1_textureItem != null)
            {
                role_1.mainTexture = LoadResources.Load<Texture>("Texture/role/" + role_1_textureItem.roleTexture);
                role_1_mask.mainTexture = LoadResources.Load<Texture>("Texture/role/" + role_1_textureItem.roleTexture);
                if (role_1_textureItem.roleFace != "-1")
                {
                    role_1_face.gameObject.SetActive(true);
                    role_1_face.spriteName = role_1_textureItem.roleFace;

                    string[] pos = role_1_textureItem.facePos.Split(',');
                    role_1_face.transform.localPosition = new Vector3(int.Parse(pos[0]), int.Parse(pos[1]), 0);
                }
                else
                {
                    role_1_face.gameObject.SetActive(false);
                }
            }
            else
            {
                role_1_face.gameObject.SetActive(false);
                role_1.mainTexture = null;
            }

            //角色2
            if (role_2_textureItem != null)
            {
                role_2.mainTexture = LoadResources.Load<Texture>("Texture/role/" + role_2_textureItem.roleTexture);
                role_2_mask.mainTexture = LoadResources.Load<Texture>("Texture/role/" + role_2_textureItem.roleTexture);
                if (role_2_textureItem.roleFace != "-1")
                {
                    role_2_face.gameObject.SetActive(true);
                    role_2_face.spriteName = role_2_textureItem.roleFace;

                    string[] pos = role_2_textureItem.facePos.Split(',');
                    role_2_face.transform.localPosition = new Vector3(int.Parse(pos[0]), int.Parse(pos[1]), 0);
                }
                else
                {
                    role_2_face.gameObject.SetActive(false);
                }
            }
            else
            {
                role_2.mainTexture = null;
                role_2_face.gameObject.SetActive(false);
            }

            role_1_mask.gameObject.SetActive(curTalkItem.IsRole_1Dark());
            role_2_mask.gameObject.SetActive(curTalkItem.IsRole_2Dark());

            role_1.transform.localEulerAngles = curTalkItem.GetRole_1_Rotate();
            role_2.transform.localEulerAngles = curTalkItem.GetRole_2_Rotate();

            // Movement runs after the textures are set, so the new portraits are the ones that
            // slide in.
            RoleShowEffect();

            #endregion

            ShakeEffect();

            SetRoleFavorite();

            // The line is stored for review only after full drawing; while the scene card is up
            // this step waits until the card is closed.
            Singleton<GameLogic>.Instance.SetReviewTalkItem(curTalkItem);
        }
    }

    /// <summary>
    /// A testimony line both accepts evidence (produceTargetData) and can be questioned
    /// (questionTargetId); ReadTalkData shows the arrows only for such lines.
    /// </summary>
    public bool IsTestimony()
    {
        return (curTalkItem.produceTargetData != "-1" && curTalkItem.questionTargetId != -1);
    }

    /// <summary>
    /// Decides what the next click does for this line. It starts from plain advance, and later
    /// rules override earlier ones, so the character card replaces the forced evidence panel when
    /// both apply. An ending line (end not -1) returns right after setting up the 4 s fade to the
    /// end panel, so choices, cards and evidence changes are skipped for it.
    /// </summary>
    public void ReadyShowLogic()
    {
        mainBgClickFun = () =>
        {
            NormalClickNext();
        };
        if (curTalkItem.end != -1)
        {
            // In auto play the fade waits for the text roll to complete through the label's
            // complete callback; otherwise the next click starts it.
            if (isAuto)
            {
                StopAuto();

                talkLabel.SetCompleteFun(() =>
                {
                    gradualChangeMask.gameObject.SetActive(true);
                    // The fade starts at 0.01 rather than 0 and reaches full black over 4 s, then
                    // the end panel opens with this line's end id.
                    gradualChangeMask.alpha = 0.01f;
                    float playerAlpha = 0.01f;
                    DOTween.To(() =>
                        {
                            return playerAlpha;
                        }, (alpha) =>
                        {
                            gradualChangeMask.alpha = alpha;
                        }, 1, 4f).OnComplete(() =>
                        {
                            MonoSingleton<UIManage>.Instance.CreatePrefab("ViewEndPanel");
                            ViewEndPanel.instance.SetEndDataId(curTalkItem.end);
                            ViewEndPanel.instance.BeginShow();
                        });
                });
            }
            else
            {
                mainBgClickFun = () =>
                {
                    gradualChangeMask.gameObject.SetActive(true);
                    gradualChangeMask.alpha = 0.01f;
                    float playerAlpha = 0.01f;
                    DOTween.To(() =>
                        {
                            return playerAlpha;
                        }, (alpha) =>
                        {
                            gradualChangeMask.alpha = alpha;
                        }, 1, 4f).OnComplete(() =>
                        {
                            MonoSingleton<UIManage>.Instance.CreatePrefab("ViewEndPanel");
                            ViewEndPanel.instance.SetEndDataId(curTalkItem.end);
                            ViewEndPanel.instance.BeginShow();
                        });
                };
            }
            return;
        }

        //检测是否强制产生证言
        if (curTalkItem.isForceProduce == 1)
        {
            // Forced evidence stops auto and fast play, hides both buttons, and makes the click
            // open the evidence panel instead of advancing.
            StopAuto();
            btnFast.SetActive(false);
            btnAuto.SetActive(false);
            mainBgClickFun = () =>
            {
                ShowEvidenceLogic(ShowEvidencePanelType.ProduceEvidence);
            };
        }

        //是否有选择
        if (Singleton<GameLogic>.Instance.IsChoose())
        {
            // A pending choice disables the background collider so only the choice buttons
            // respond; every line without a choice turns the collider back on.
            mainBgCollider.enabled = false;

            btnFast.SetActive(false);
            btnAuto.SetActive(false);
            StopAuto();

            CheckBtnChooseNum(Singleton<GameLogic>.Instance.curGameDataItem.GetChooseListItem().GetChooseNum());
            SetBtnChoose(); //展示选择按钮
            SetChooseShow(true);
        }
        else
        {
            mainBgCollider.enabled = true;
        }

        //是否展示人物介绍
        if (Singleton<GameLogic>.Instance.IsShowRolePresent(curTalkItem.roleId))
        {
            // In auto play the character card opens once the text completes, otherwise on the next
            // click; Init's close handler restores plain advance.
            if (isAuto)
            {
                StopAuto();
                talkLabel.SetCompleteFun(() =>
                {
                    print("显示人物" + curTalkItem.roleId + "介绍");
                    string sceneTexture = Singleton<RoleDataSystem>.Instance.GetDataById(curTalkItem.roleId).roleDescTexture;
                    rolePresentMask.mainTexture = LoadResources.Load<Texture>("Texture/role/" + sceneTexture);
                    SetRolePresentActive(true);
                });
            }
            else
            {
                mainBgClickFun = () =>
                {
                    print("显示人物" + curTalkItem.roleId + "介绍");
                    string sceneTexture = Singleton<RoleDataSystem>.Instance.GetDataById(curTalkItem.roleId).roleDescTexture;
                    rolePresentMask.mainTexture = LoadResources.Load<Texture>("Texture/role/" + sceneTexture);
                    SetRolePresentActive(true);
                };
            }
        }

        //是否删除证物
        if (curTalkItem.deleteEvidence != -1)
        {
            // Removal runs before the gain check, so a line that deletes and gives the same
            // evidence gains it again.
            Singleton<GameLogic>.Instance.curGameDataItem.haveEvidence.Remove(curTalkItem.deleteEvidence);
        }

        //是否获得证物
        if (curTalkItem.getEvidence != -1 && !Singleton<GameLogic>.Instance.curGameDataItem.haveEvidence.Contains(curTalkItem.getEvidence))
        {
            // Only evidence of type 1 stops auto play and shows the popup, titled as an update
            // when the line also deletes evidence. Every gained evidence not already owned is
            // recorded with PutFindClue.
            if (Singleton<EvidenceDataSystem>.Instance.GetDataById(curTalkItem.getEvidence).type == 1)
            {
                StopAuto();

                MonoSingleton<UIManage>.Instance.CreatePrefab("ViewGetEvidencePanel");
                ViewGetEvidencePanel.instance.SetEvidenceId(curTalkItem.getEvidence);
                if (curTalkItem.deleteEvidence == -1)
                {
                    ViewGetEvidencePanel.instance.SetTitle("获得新线索");
                }
                else
                {
                    ViewGetEvidencePanel.instance.SetTitle("更新线索");
                }
                ViewGetEvidencePanel.instance.BeginShow();
            }

            Singleton<GameLogic>.Instance.PutFindClue(curTalkItem.getEvidence);
        }
    }

    /// <summary>
    /// 设置角色好感度
    /// </summary>
    public void SetRoleFavorite()
    {
        // favorite has the form "roleId,addType,addNum", where addType 0 subtracts and any other
        // value adds; "3,0,5" with role 3 at 20 stores 15.
        if (curTalkItem.favorite != "-1")//更改角色好感度
        {
            string[] intro = Singleton<ToolsManager>.Instance.GetStringSplit(curTalkItem.favorite, ",");

            int roleId = System.Convert.ToInt32(intro[0]);
            int addType = System.Convert.ToInt32(intro[1]);
            int addNum = System.Convert.ToInt32(intro[2]);
            int roleFavorite = Singleton<GameLogic>.Instance.curGameDataItem.GetRoleFavoriteById(roleId);
            if (addType == 0)
            {
                roleFavorite -= addNum;
            }
            else
            {
                roleFavorite += addNum;
            }
            Singleton<GameLogic>.Instance.SetRoleFavorite(roleId, roleFavorite);
        }
    }

    public void PlayBgMusic()
    {
        // Main music restarts only when the track differs from the previous line's, so lines
        // sharing a track keep it playing. The effect sound plays on every line whose effectMusic
        // is not "-1".
        if (curTalkItem.music != lastTalkItem.music)
        {
            Singleton<ToolsManager>.Instance.PlayMainAudio(curTalkItem.music);
        }
        if (curTalkItem.effectMusic != "-1")
        {
            Singleton<ToolsManager>.Instance.PlayLongEffectAudio(curTalkItem.effectMusic);
        }
    }

    /// <summary>
    /// 震动效果指令执行
    /// </summary>
    public void ShakeEffect()
    {
        // shake 1 shakes the left portrait, 2 the right, 3 both, and 4 both plus the background
        // and talk box, each for 1 s back to its stored rest position; other values do nothing.
        switch (curTalkItem.shake)
        {
            case 1:
                Singleton<ToolsManager>.Instance.ShakeEffect(transform.Find("notChoose/role/shakeParent_1").gameObject, 1f, ShakeResetPosition.role_1Pos);
                break;
            case 2:
                Singleton<ToolsManager>.Instance.ShakeEffect(transform.Find("notChoose/role/shakeParent_2").gameObject, 1f, ShakeResetPosition.role_2Pos);
                break;
            case 3:
                Singleton<ToolsManager>.Instance.ShakeEffect(transform.Find("notChoose/role/shakeParent_1").gameObject, 1f, ShakeResetPosition.role_1Pos);
                Singleton<ToolsManager>.Instance.ShakeEffect(transform.Find("notChoose/role/shakeParent_2").gameObject, 1f, ShakeResetPosition.role_2Pos);
                break;
            case 4:
                Singleton<ToolsManager>.Instance.ShakeEffect(transform.Find("notChoose/role/shakeParent_1").gameObject, 1f, ShakeResetPosition.role_1Pos);
                Singleton<ToolsManager>.Instance.ShakeEffect(transform.Find("notChoose/role/shakeParent_2").gameObject, 1f, ShakeResetPosition.role_2Pos);
                Singleton<ToolsManager>.Instance.ShakeEffect(mainBg.gameObject, 1f, ShakeResetPosition.mainBgPos);
                Singleton<ToolsManager>.Instance.ShakeEffect(talkBg.gameObject, 1f, ShakeResetPosition.talkPos);
                break;
        }
    }

    /// <summary>
    /// 人物出现动画
    /// </summary>
    public void RoleShowEffect()
    {
        //如果两个角色都没有，则结束该方法
        if (curTalkItem.role_1_TextureId == -1 && curTalkItem.role_2_TextureId == -1)
            return;

        //角色2为-1的情况
        if (curTalkItem.role_2_TextureId == -1)
        {
            // Nothing moves when both sides are -1. A single left role sits at the centre
            // (Vector3.zero), and two roles sit at role_1_pos and role_2_pos. A side slides in
            // from its hide position when its character (roleId, not texture) is new, while a
            // character who stays or changes slot slides from its old slot. After an empty line
            // the left role enters from hiding.
            if(lastTalkItem.role_1_TextureId == -1 && lastTalkItem.role_2_TextureId == -1)
            {
                //角色1从隐藏位置向显示位置移动2
                Singleton<ToolsManager>.Instance.MoveGameObject(role_1.gameObject, RolePosition.role_1_hidepos, Vector3.zero, AllSpeedConst.moveRole);    
            }
            else if(lastTalkItem.role_2_TextureId == -1)
            {
                //角色1皮肤id发生改变的话（改变皮肤可通过位置差知道），则处理
                if (lastTalkItem.GetRole_1TextureItem().roleId != curTalkItem.GetRole_1TextureItem().roleId)
                {
                    //角色1从隐藏位置向显示位置移动3
                    Singleton<ToolsManager>.Instance.MoveGameObject(role_1.gameObject, RolePosition.role_1_hidepos, Vector3.zero, AllSpeedConst.moveRole);
                }
                else
                {
                    //角色1的position回归3
                    role_1.transform.localPosition = Vector3.zero;
                }
            }
            else
            {
                //角色1皮肤id发生改变的话（改变皮肤可通过位置差知道），则处理
                if (lastTalkItem.GetRole_1TextureItem().roleId != curTalkItem.GetRole_1TextureItem().roleId)
                {
                    // Going from two roles to one: if the new centre character was on the right,
                    // it slides from role_2_pos to the centre.
                    if (lastTalkItem.GetRole_2TextureItem().roleId == curTalkItem.GetRole_1TextureItem().roleId)
                    {
                        //角色1从角色2的位置向显示位置移动3
                        Singleton<ToolsManager>.Instance.MoveGameObject(role_1.gameObject, RolePosition.role_2_pos, Vector3.zero, AllSpeedConst.moveRole);
                    }
                    else
                    {
                        //角色1从隐藏位置向显示位置移动3
                        Singleton<ToolsManager>.Instance.MoveGameObject(role_1.gameObject, RolePosition.role_1_hidepos, Vector3.zero, AllSpeedConst.moveRole);
                    }
                }
                else
                {
                    //角色1从原位置向显示位置移动4
                    Singleton<ToolsManager>.Instance.MoveGameObject(role_1.gameObject, RolePosition.role_1_pos, Vector3.zero, AllSpeedConst.moveRole);
                }
            }

        }
        else//角色2不为-1的情况
        {
            // Two roles after an empty line: both enter from their hide positions.
            if(lastTalkItem.role_1_TextureId == -1 && lastTalkItem.role_2_TextureId == -1)
            {
                //角色1从隐藏位置向显示位置移动
                Singleton<ToolsManager>.Instance.MoveGameObject(role_1.gameObject, RolePosition.role_1_hidepos, RolePosition.role_1_pos, AllSpeedConst.moveRole);
                //角色2从隐藏位置向显示位置移动
                Singleton<ToolsManager>.Instance.MoveGameObject(role_2.gameObject, RolePosition.role_2_hidepos, RolePosition.role_2_pos, AllSpeedConst.moveRole);
            }
            else if(lastTalkItem.role_2_TextureId == -1)
            {
                //角色1皮肤id发生改变的话（改变皮肤可通过位置差知道），则处理
                if (lastTalkItem.GetRole_1TextureItem().roleId != curTalkItem.GetRole_1TextureItem().roleId)
                {
                    // After a centred single role: if that character is now on the right, role_2
                    // starts at role_1_pos while the new left character enters from hiding. If the
                    // left character is unchanged, it moves from the centre to role_1_pos and the
                    // right one enters from hiding.
                    if (lastTalkItem.GetRole_1TextureItem().roleId == curTalkItem.GetRole_2TextureItem().roleId)
                    {
                        //角色1从隐藏位置向显示位置移动
                        Singleton<ToolsManager>.Instance.MoveGameObject(role_1.gameObject, RolePosition.role_1_hidepos, RolePosition.role_1_pos, AllSpeedConst.moveRole);
                        //角色2从角色1的位置向显示位置移动
                        Singleton<ToolsManager>.Instance.MoveGameObject(role_2.gameObject, RolePosition.role_1_pos, RolePosition.role_2_pos, AllSpeedConst.moveRole);
                    }
                    else
                    {
                        //角色1从隐藏位置向显示位置移动
                        Singleton<ToolsManager>.Instance.MoveGameObject(role_1.gameObject, RolePosition.role_1_hidepos, RolePosition.role_1_pos, AllSpeedConst.moveRole);
                        //角色2从隐藏位置向显示位置移动
                        Singleton<ToolsManager>.Instance.MoveGameObject(role_2.gameObject, RolePosition.role_2_hidepos, RolePosition.role_2_pos, AllSpeedConst.moveRole);
                    }
                }
                else
                {
                    //角色1皮肤没变化的情况下
                    //角色1回归
                    Singleton<ToolsManager>.Instance.MoveGameObject(role_1.gameObject, Vector3.zero, RolePosition.role_1_pos, AllSpeedConst.moveRole);
                    //角色2隐藏到显示
                    Singleton<ToolsManager>.Instance.MoveGameObject(role_2.gameObject, RolePosition.role_2_hidepos, RolePosition.role_2_pos, AllSpeedConst.moveRole);
                }
            }
            else
            {
                //角色1皮肤id发生改变的话（改变皮肤可通过位置差知道），则处理
                if (lastTalkItem.GetRole_1TextureItem().roleId != curTalkItem.GetRole_1TextureItem().roleId)
                {
                    //角色2皮肤id发生改变的话（改变皮肤可通过位置差知道），则处理
                    if (lastTalkItem.GetRole_2TextureItem().roleId != curTalkItem.GetRole_2TextureItem().roleId)
                    {
                        //如果角色1的上一句为角色2，且角色2皮肤id发生改变为角色1的情况下，则处理精力对调人物位置
                        if (lastTalkItem.GetRole_1TextureItem().roleId == curTalkItem.GetRole_2TextureItem().roleId
                        && lastTalkItem.GetRole_2TextureItem().roleId == curTalkItem.GetRole_1TextureItem().roleId)
                        {
                            // Both sides changed by swapping: role_2 starts at role_1_pos and
                            // role_1 at role_2_pos, so the two characters trade places over
                            // moveRole.
                            Singleton<ToolsManager>.Instance.MoveGameObject(role_2.gameObject, RolePosition.role_1_pos, RolePosition.role_2_pos, AllSpeedConst.moveRole);
                            Singleton<ToolsManager>.Instance.MoveGameObject(role_1.gameObject, RolePosition.role_2_pos, RolePosition.role_1_pos, AllSpeedConst.moveRole);
                        }
                        else
                        {
                            //角色1从隐藏位置向显示位置移动
                            Singleton<ToolsManager>.Instance.MoveGameObject(role_1.gameObject, RolePosition.role_1_hidepos, RolePosition.role_1_pos, AllSpeedConst.moveRole);
                            //角色2从隐藏位置向显示位置移动
                            Singleton<ToolsManager>.Instance.MoveGameObject(role_2.gameObject, RolePosition.role_2_hidepos, RolePosition.role_2_pos, AllSpeedConst.moveRole);
                        }
                    }
                    else
                    {
                        //角色1从隐藏位置向显示位置移动
                        Singleton<ToolsManager>.Instance.MoveGameObject(role_1.gameObject, RolePosition.role_1_hidepos, RolePosition.role_1_pos, AllSpeedConst.moveRole);
                    }
                }
                //角色1皮肤没发生变化的话
                else
                {
                    //角色2皮肤id发生改变的话（改变皮肤可通过位置差知道），则处理
                    if (lastTalkItem.GetRole_2TextureItem().roleId != curTalkItem.GetRole_2TextureItem().roleId)
                    {
                        //角色2从隐藏位置向显示位置移动
                        Singleton<ToolsManager>.Instance.MoveGameObject(role_2.gameObject, RolePosition.role_2_hidepos, RolePosition.role_2_pos, AllSpeedConst.moveRole);
                    }
                    else
                    {
                        //角色2的position回归
                        role_2.transform.localPosition = RolePosition.role_2_pos;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps Lead, Aside and Other to sprite names spelled the same; any other type returns an empty
    /// string.
    /// </summary>
    public string GetTalkSpriteByType(TalkType type)
    {
        switch (type)
        {
            case TalkType.Lead:
                return "Lead";
            case TalkType.Aside:
                return "Aside";
            case TalkType.Other:
                return "Other";
        }
        return "";
    }

    #endregion

    #region 选择框逻辑
    //选择框的重新赋值
    public void SetBtnChoose()
    {
        // Shows up to four choices, dropping any extra, with the check mark on choices whose id is
        // in alreadyChooseId. temp copies i so each handler keeps its own index. Picking a choice
        // passes it to GameLogic, hides the group and redraws.
        HideAllChoose();
        List<ChooseItem> chooses = Singleton<GameLogic>.Instance.curGameDataItem.GetChooseListItem().GetChooseItems();
        for (int i = 0; i < chooses.Count; i++)
        {
            if (i > 3) { break; }
            chooseList[i].SetActive(true);
            chooseList[i].transform.Find("Label").GetComponent<UILabel>().text = chooses[i].chooseContent;
            if (Singleton<GameLogic>.Instance.curGameDataItem.alreadyChooseId.Contains(chooses[i].id))
            {
                chooseList[i].transform.Find("gou").gameObject.SetActive(true);
            }
            else
            {
                chooseList[i].transform.Find("gou").gameObject.SetActive(false);
            }
            int temp = i;
            Singleton<ToolsManager>.Instance.SetButton(chooseList[temp], () =>
            {
                Singleton<GameLogic>.Instance.SelectChoose(chooses[temp]);
                SetChooseShow(false);
                ReadData();
            });
        }
    }

    public void HideAllChoose()
    {
        foreach (GameObject obj in chooseList)
        {
            obj.SetActive(false);
        }
    }
    #endregion

    #region 黑屏设置逻辑
    /// <summary>
    /// Black cut between lines: the mask turns fully opaque at once, holds, then fades to clear.
    /// ShortBlack holds 0.3 s and fades 0.5 s (0.8 s), while any other type except None holds 1 s
    /// and fades 0.6 s (1.6 s). None calls the callback at once. The DOScale to Vector3.one works
    /// only as the hold timer, since OnComplete fires after its duration.
    /// </summary>
    public void GradualChangeEffect(BlackType blackType, System.Action completeCallBack = null)
    {
        if (blackType == BlackType.None)
        {
            if (completeCallBack != null)
            {
                completeCallBack();
            }
            return;
        }
        float needTime;
        float gradualTime;
        if (blackType == BlackType.ShortBlack)
        {
            needTime = 0.3f;
            gradualTime = 0.5f;
        }
        else
        {
            needTime = 1f;
            gradualTime = 0.6f;
        }
        gradualChangeMask.gameObject.SetActive(true);
        gradualChangeMask.alpha = 1;
        transform.DOScale(Vector3.one, needTime).OnComplete(() =>
        {
            float playerAlpha = 1;
            DOTween.To(() =>
                {
                    return playerAlpha;
                }, (alpha) =>
                {
                    gradualChangeMask.alpha = alpha;
                }, 0, gradualTime).OnComplete(() =>
                {
                    gradualChangeMask.gameObject.SetActive(false);
                    if (completeCallBack != null)
                    {
                        completeCallBack();
                    }
                });
        });
    }
    #endregion

    #region 遮蔽罩设置逻辑
    //设置人物介绍遮罩是否激活
    public void SetRolePresentActive(bool yn, System.Action completeCallBack = null)
    {
        // The collider is switched first: showing makes the card clickable at once, and hiding
        // disables clicks before the 0.5 s fade starts. The callback runs only after the fade ends
        // and the card is deactivated.
        rolePresentMask.GetComponent<BoxCollider>().enabled = yn;
        if (yn)
        {
            rolePresentMask.gameObject.SetActive(true);
            rolePresentMask.alpha = 1;
        }
        else
        {
            float playerAlpha = 1;
            DOTween.To(() =>
                {
                    return playerAlpha;
                }, (alpha) =>
                {
                    rolePresentMask.alpha = alpha;
                }, 0, 0.5f).OnComplete(() =>
                {
                    rolePresentMask.gameObject.SetActive(false);
                    if (completeCallBack != null)
                    {
                        completeCallBack();
                    }
                });
        }
    }

    //设置场景介绍遮罩是否激活
    public void SetScenePresentActive(bool yn, System.Action completeCallBack = null)
    {
        // Same pattern for the scene card; Init's close handler uses the callback to show the
        // dialog and draw the line only after the fade has finished.
        scenePresentMask.GetComponent<BoxCollider>().enabled = yn;
        if (yn)
        {
            scenePresentMask.gameObject.SetActive(true);
            scenePresentMask.alpha = 1;
        }
        else
        {
            float playerAlpha = 1;
            DOTween.To(() =>
                {
                    return playerAlpha;
                }, (alpha) =>
                {
                    scenePresentMask.alpha = alpha;
                }, 0, 0.5f).OnComplete(() =>
                {
                    scenePresentMask.gameObject.SetActive(false);
                    if (completeCallBack != null)
                    {
                        completeCallBack();
                    }
                });
        }
    }
    #endregion

    #region 设置选择情况
    /// <summary>
    /// Places the first num choice buttons 150 apart on the y axis: 4 or more use 320, 170, 20 and
    /// -130; 3 use 270, 120 and -30; 2 use 240 and 90; 1 uses 150. Zero or a negative value changes
    /// nothing, and SetBtnChoose hides the buttons beyond num.
    /// </summary>
    public void CheckBtnChooseNum(int num)
    {
        if (num > 4)
        {
            chooseList[0].transform.localPosition = new Vector3(0, 320, 0);
            chooseList[1].transform.localPosition = new Vector3(0, 170, 0);
            chooseList[2].transform.localPosition = new Vector3(0, 20, 0);
            chooseList[3].transform.localPosition = new Vector3(0, -130, 0);
        }
        else
        {
            switch (num)
            {
                case 4:
                    chooseList[0].transform.localPosition = new Vector3(0, 320, 0);
                    chooseList[1].transform.localPosition = new Vector3(0, 170, 0);
                    chooseList[2].transform.localPosition = new Vector3(0, 20, 0);
                    chooseList[3].transform.localPosition = new Vector3(0, -130, 0);
                    return;
                case 3:
                    chooseList[0].transform.localPosition = new Vector3(0, 270, 0);
                    chooseList[1].transform.localPosition = new Vector3(0, 120, 0);
                    chooseList[2].transform.localPosition = new Vector3(0, -30, 0);
                    return;
                case 2:
                    chooseList[0].transform.localPosition = new Vector3(0, 240, 0);
                    chooseList[1].transform.localPosition = new Vector3(0, 90, 0);
                    return;
                case 1:
                    chooseList[0].transform.localPosition = new Vector3(0, 150, 0);
                    return;
            }
        }
    }
    #endregion

    #region 回顾逻辑
    /// <summary>
    /// Each panel here is created by name through UIManage and then reached through its static
    /// instance, so the create call must come first.
    /// </summary>
    public void ShowReviewPanel()
    {
        MonoSingleton<UIManage>.Instance.CreatePrefab("ViewReviewPanel");
        ViewReviewPanel.instance.BeginShow();
    }
    #endregion

    #region 证言逻辑

    /// <summary>
    /// 开启查看证言的面板
    /// </summary>
    public void ShowEvidenceLogic(ShowEvidencePanelType showType)
    {
        // The type is passed on unchanged: Normal comes from the evidence button, and
        // ProduceEvidence comes from the present button and forced lines.
        MonoSingleton<UIManage>.Instance.CreatePrefab("ViewEvidencePanel");
        ViewEvidencePanel.instance.SetShowType(showType);
        ViewEvidencePanel.instance.BeginShow();
    }

    /// <summary>
    /// 质询本句话
    /// </summary>
    public void QuestionCurTalk()
    {
        //每章每次质询需要的精力
        int needPower = Singleton<GameLogic>.Instance.GetCurChapterItem().questionNeedPower;
        // Charges the chapter's questionNeedPower first. Only when ReducePower succeeds is the
        // line challenged and the screen redrawn from GameLogic's current line; a failed charge
        // leaves the screen as it is.
        if (Singleton<PowerSystem>.Instance.ReducePower(needPower, 4))
        {
            Singleton<GameLogic>.Instance.ChallengeCurTalk();
            ReadData();//如果质询成功时重新刷新数据
        }
    }
    #endregion

    #region 特殊功能界面开启
    /// <summary>
    /// Hides the choices, dialog and investigation menu before opening role selection, and shows
    /// the energy bar that a pending choice may have hidden.
    /// </summary>
    public void OpenSelectRoleTalkPanel()
    {
        SetChooseShow(false);
        notChoose.SetActive(false);
        MonoSingleton<UIManage>.Instance.CreatePrefab("ViewSelectRolePanel");
        ViewSelectRolePanel.instance.BeginShow();

        beginDiscovery.SetActive(false);
        powerObject.SetActive(true);
    }

    public void OpenMenuPanelLogic()
    {
        // An ad call runs before the menu opens, and the evidence button below does the same.
        SingletonMonoBehaviour<AdManager>.Get().PlayNative1();

        MonoSingleton<UIManage>.Instance.CreatePrefab("MainMenuPanel");
        MainMenuPanel.instance.BeginShow();
    }

    public void OpenViewEvidencePanel()
    {
        SingletonMonoBehaviour<AdManager>.Get().PlayNative1();
        // With no evidence owned, a notice without buttons appears instead of the panel.
        if (!Singleton<GameLogic>.Instance.IsHaveEvidence())
        {
            MonoSingleton<UIManage>.Instance.CreatePrefab("ViewBeSurePanel");
            ViewBeSurePanel.instance.ShowPanel("提示", "没有任何线索");
            ViewBeSurePanel.instance.HideButton();
        }
        else
        {
            ShowEvidenceLogic(ShowEvidencePanelType.Normal);
        }
    }
    #endregion

    /// <summary>
    /// 线索提示业务逻辑
    /// </summary>
    public void RemindEvidence()
    {
        #region 线索提示功能
        //首先展示未获得的线索有哪些，然后检测精力是否足够
        MonoSingleton<UIManage>.Instance.CreatePrefab("ViewBeSurePanel");
        // Offers only the first hint evidence not yet owned: the panel asks to spend remindNeed
        // energy, and on confirm, if ReducePower succeeds, shows that evidence's remindDesc in the
        // same panel. When every hint evidence is owned, the finished message appears instead.
        foreach (int id in Singleton<GameLogic>.Instance.curGameDataItem.remindEvidence)
        {
            if (!Singleton<GameLogic>.Instance.curGameDataItem.haveEvidence.Contains(id))
            {
                ViewBeSurePanel.instance.ShowPanel("提示", "线索提示需要消耗" + Singleton<PowerSystem>.Instance.remindNeed + "点精力值，是否继续？", () =>
                {
                    if (Singleton<PowerSystem>.Instance.ReducePower(Singleton<PowerSystem>.Instance.remindNeed, 5))
                    {
                        EvidenceItem evidenceItem = Singleton<EvidenceDataSystem>.Instance.GetDataById(System.Convert.ToInt32(id));
                        ViewBeSurePanel.instance.ShowPanel("提示", evidenceItem.remindDesc);
                    }
                });
                return;
            }
        }
        ViewBeSurePanel.instance.ShowPanel("提示", "线索已收集完毕");

        #endregion
    }

    #region 精力值计算和计时
    /// <summary>
    /// Seconds of play since the last regained point; CalculatePowerValue also seeds it with the
    /// leftover offline seconds.
    /// </summary>
    float timeMeter = 0;
    /// <summary>
    /// While NeedGrowing is true, fixed steps add up, and each time they reach secondNeed one point
    /// is added and the meter restarts at 0; with secondNeed = 300 that is one point per 300 s of
    /// play.
    /// </summary>
    public void FixedUpdate()
    {
        if (Singleton<PowerSystem>.Instance.NeedGrowing())
        {
            timeMeter += Time.fixedDeltaTime;
            if (timeMeter >= Singleton<PowerSystem>.Instance.secondNeed)
            {
                timeMeter = 0;
                Singleton<PowerSystem>.Instance.AddPower(1);
            }
        }
    }

    #endregion

    #region 动静态数据存储
    /// <summary>
    /// Saves through StoreSystem whenever this screen is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        Singleton<StoreSystem>.Instance.AutoSave();
    }

    //当应用程序暂停或恢复时发送给所有游戏对象（在 Pro 授权下）。在Android和IPhone上，取消锁定或锁定设备时会调用此方法。
    private void OnApplicationPause(bool pause)
    {
        // Going to the background saves and, when a network is reachable, stores the current
        // server time through TimeTools; coming back runs CalculatePowerValue to add the regain
        // for the time away.
        if (pause)
        {
            Singleton<StoreSystem>.Instance.AutoSave();
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                TimeTools.SaveCurServerTime();
            }
        }
        else
        {
            CalculatePowerValue();
        }
    }

    //应用被退出
    private void OnApplicationQuit()
    {
        // On quit only the server time is stored, and only with a reachable network; the progress
        // save happens in OnDestroy, which Unity also calls on quit.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            TimeTools.SaveCurServerTime();
        }
    }

    /// <summary>
    /// Grants energy for the time the game was not running. It reads the last saved time stamp,
    /// converts the gap to seconds, and adds one point per full secondNeed. The leftover seconds
    /// carry into timeMeter. For example, with secondNeed = 300 and a 1000 s gap, it adds 3 points
    /// and sets timeMeter to 100. It runs only while the energy is still growing.
    /// Like the regain during play, it stops at totalPower.
    /// </summary>
    public void CalculatePowerValue()
    {
        // The gap between GetCurrentTimeMillis and the saved stamp is divided by 1000 before the
        // secondNeed division, so both are treated as milliseconds.
        if (Singleton<PowerSystem>.Instance.NeedGrowing())
        {
            //通过序列化拿到最后一次的保存时间
            string lastTime = Singleton<SaveGameTools>.Instance.GetPlayerStringData(SaveConstant.LASTSAVESERVERTIME, "-99999");
            //计算出时间差
            long deviceTimeOffset = (TimeTools.GetCurrentTimeMillis() - long.Parse(lastTime)) / 1000;
            //根据时间差计算需要恢复天数得到行动力
            int getPowerValue = (int)(deviceTimeOffset / Singleton<PowerSystem>.Instance.secondNeed);
            int lastSecondTime = (int)(deviceTimeOffset % Singleton<PowerSystem>.Instance.secondNeed);
            // The shortfall caps the grant: with totalPower 100, curPower 98 and 3 points earned,
            // only 2 are added.
            if (getPowerValue > Singleton<PowerSystem>.Instance.totalPower - Singleton<PowerSystem>.Instance.curPower)
            {
                getPowerValue = Singleton<PowerSystem>.Instance.totalPower - Singleton<PowerSystem>.Instance.curPower;
            }
            //赋值行动力给玩家
            Singleton<PowerSystem>.Instance.AddPower(getPowerValue);
            timeMeter = lastSecondTime;
        }
    }
    #endregion


}
