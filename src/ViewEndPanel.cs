/*
 * Shows the end-of-chapter result screen. Awake caches the child widgets and wires the three
 * buttons. When the panel is shown, ShowSubLogic looks up the ending set earlier through
 * SetEndDataId, fills the title and description, plays a success or failure track and starts a
 * rolling text on a full-screen mask. After the roll finishes, a click on the mask fades the text
 * and then the mask. For a passable, non-final chapter it then either saves the next chapter as
 * unlocked or disables the next-chapter button. The grade, progress and accuracy labels are filled
 * as soon as the roll starts.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ViewEndPanel : UIItem
{
    //唯一实例
    public static ViewEndPanel instance;
    //标题
    public UILabel endTitle;
    //描述文本
    public UILabel endDesc;
    //评级图片
    public UITexture gradeTexture;
    //评分文本
    public UILabel scoreLabel;
    //进度
    public UILabel processLabel;
    //准确度
    public UILabel accuracyLabel;
    //查看按钮
    public GameObject btnRead;
    //返回按钮
    public GameObject btnBack;
    //下一章按钮
    public GameObject btnToNext;
    //mask层
    public UISprite mask;
    public UIRollLabel maskLabel;
    /// <summary>
    /// Must be set through SetEndDataId before the panel is shown, because ShowSubLogic looks the
    /// ending up by this id.
    /// </summary>
    public int endId = 0;

    void Awake()
    {
        instance = this;
        canClose = false;
        uiName = "ViewEndPanel";
        openNextType = OpenNextType.OpenNextHideThis;
        // Paths are relative to this panel. If a child is missing, Find returns null and the
        // GetComponent call throws.
        endTitle = transform.Find("Bg/title").GetComponent<UILabel>();
        endDesc = transform.Find("Bg/desc").GetComponent<UILabel>();
        gradeTexture = transform.Find("Bg/gradeTexture").GetComponent<UITexture>();
        scoreLabel = transform.Find("Bg/score").GetComponent<UILabel>();
        processLabel = transform.Find("Bg/process").GetComponent<UILabel>();
        accuracyLabel = transform.Find("Bg/accuracy").GetComponent<UILabel>();
        btnRead = transform.Find("btnRead").gameObject;
        btnBack= transform.Find("btnBack").gameObject;
        btnToNext = transform.Find("btnToNextChapter").gameObject;
        mask = transform.Find("mask").GetComponent<UISprite>();
        maskLabel = mask.transform.Find("Label").GetComponent<UIRollLabel>();

        //悬停
        Singleton<ToolsManager>.Instance.SetOnHover(btnRead, null);
        Singleton<ToolsManager>.Instance.SetOnHover(btnBack, null);
        Singleton<ToolsManager>.Instance.SetOnHover(btnToNext, null);

        //设置按钮
        Singleton<ToolsManager>.Instance.SetButton(btnRead, OpenReadSavePanel);
        Singleton<ToolsManager>.Instance.SetButton(btnBack, BackLogic);
        Singleton<ToolsManager>.Instance.SetButton(btnToNext, ToNextChapterLogic);

    }

    //设置id
    public void SetEndDataId(int id)
    {
        endId = id;
    }

    //打开查看画面
    public void OpenReadSavePanel()
    {
        MonoSingleton<UIManage>.Instance.CreatePrefab("ViewReadAndSavePanel");
        // The prefab is created first so that ViewReadAndSavePanel.instance exists before it is
        // switched to Read mode and opened.
        ViewReadAndSavePanel.instance.SetPanelType(ViewReadAndSavePanel.PanelType.Read);
        OpenNewUI(ViewReadAndSavePanel.instance);
    }

    //返回按钮
    public void BackLogic()
    {
        MonoSingleton<UIManage>.Instance.CreatePrefab("ViewBeSurePanel");
        // The scene change to Start runs only from the confirm callback, so cancelling leaves this
        // panel as it is.
        ViewBeSurePanel.instance.ShowPanel("提示", "确定返回主界面吗？", () =>
        {
            MonoSingleton<SceneChangeManager>.Instance.ChangeSceneAsync("Start", "ViewMainPanel");
        });
    }
    /// <summary>
    /// 下一章逻辑
    /// </summary>
    public void ToNextChapterLogic()
    {
        // This button is only active when the ending allows going on, and it may be disabled after
        // the mask fades. So this just takes nextId from the current chapter and starts it.
        int nextChapterId = Singleton<GameLogic>.Instance.curGameDataItem.GetChapter().nextId;

        Singleton<GameManager>.Instance.StartGameUseChapter(nextChapterId);
    }

    /// <summary>
    /// 显示自身
    /// </summary>
    public override void ShowSubLogic()
    {
        // The label is cleared before the mask is shown so that text from a previous showing does
        // not flash before the roll begins.
        maskLabel.text = "";
        //mask
        mask.gameObject.SetActive(true);
        mask.alpha = 1f;
        maskLabel.alpha = 1f;
        EndItem endItem = Singleton<EndDataSystem>.Instance.GetDataById(endId);
        // The same IsCanToNext result picks the music and text colour here, sets the button layout
        // below and gates the unlock step after the fade.
        if (endItem.IsCanToNext())
        {
            Singleton<ToolsManager>.Instance.PlayMainAudio("bg_success");
            maskLabel.color = Color.white;
        }
        else
        {
            maskLabel.color = Color.red;
            Singleton<ToolsManager>.Instance.PlayMainAudio("bg_end");
        }
        endTitle.text = "[b]【" + endItem.title + "】";
        endDesc.text = endItem.desc;
        // The callback is registered before RunRoll so it is in place when the roll ends. Until
        // then the mask cannot be clicked away.
        maskLabel.SetCompleteFun(() =>
        {
            //绑定点击，打开上次淡出时关闭的碰撞
            mask.GetComponent<BoxCollider>().enabled = true;
            // The collider is turned off again as soon as the click starts, so a second click
            // during the fade cannot start a second tween chain.
            Singleton<ToolsManager>.Instance.SetClick(mask.gameObject,()=>
            {
                //开始淡出
                float tempValue = 1f;
                //关闭碰撞
                mask.GetComponent<BoxCollider>().enabled = false;
                //文字淡出
                DOTween.To(() =>
                {
                    // DOTween reads the start value once, so the tween runs from 1 to 0 over 2.5
                    // seconds and writes each step into the label alpha.
                    return tempValue;
                }, (float alpha) =>
                {
                    maskLabel.alpha = alpha;
                }
                , 0f, 2.5f).OnComplete(()=> 
                {
                    // The mask fade starts only after the text fade completes, taking 0.5 seconds,
                    // and then the mask is deactivated.
                    float tempV = 1f;
                    //遮罩淡出
                    DOTween.To(() =>
                    {
                        return tempV;
                    }, (float alpha) =>
                    {
                        mask.alpha = alpha;
                    }
                    , 0f, 0.5f).OnComplete(()=> 
                    {
                        mask.gameObject.SetActive(false);
                        // A final chapter (isFinal 1) skips unlocking and leaves the buttons as
                        // they are.
                        if (endItem.IsCanToNext() && Singleton<GameLogic>.Instance.curGameDataItem.GetChapter().isFinal != 1)
                        {
                            int nextId = Singleton<GameLogic>.Instance.curGameDataItem.GetChapter().nextId;
                            ChapterItem nextChapterItem = Singleton<ChapterSystem>.Instance.GetChapterDataById(nextId);
                            if (nextChapterItem!=null)
                            {
                                // Only openType 1 adds the id to the saved unlock list. Any other
                                // openType, or a missing chapter record, disables the next-chapter
                                // button instead, even though it is shown.
                                if (nextChapterItem.openType==1)
                                {
                                    //直接添加以便打开主页面后可以解锁下一关
                                    string haveChapterString = Singleton<SaveGameTools>.Instance.GetPlayerStringData(SaveConstant.ALREADYDEBLOCKINGCHAPTER, "1");
                                    // Unlocked chapters are kept as one string of chapter ids
                                    // joined by ",", starting from "1". The id is added only when
                                    // it is not in that list yet.
                                    if (Array.IndexOf(haveChapterString.Split(','), nextId.ToString()) < 0)
                                    {
                                        //首次进入解锁章节
                                        haveChapterString += "," + nextId.ToString();
                                        //存储解锁的章节
                                        Singleton<SaveGameTools>.Instance.SetPlayerData(SaveConstant.ALREADYDEBLOCKINGCHAPTER, haveChapterString);
                                    }
                                }
                                else
                                {
                                    Singleton<ToolsManager>.Instance.SetButtonEnable(btnToNext, false);
                                }
                            }
                            else
                            {
                                Singleton<ToolsManager>.Instance.SetButtonEnable(btnToNext, false);
                            }
                        }
                    });
                });
            });
        });
        // Starts rolling the description, and when the roll ends the completion callback
        // registered above fires.
        maskLabel.RunRoll(endItem.desc, 0.1f, false);
        ShowToNextBtn(endItem.IsCanToNext());
        CalculateScore();
        CalculateProcess();
        CalculateAccuracy();
    }

    //显示下一步按钮
    public void ShowToNextBtn(bool yn)
    {
        // With three buttons they sit 500 apart around the centre. With two, back and read move to
        // ±300 to stay centred.
        btnToNext.SetActive(yn);
        if (yn)
        {
            btnBack.transform.localPosition = new Vector3(-500f, -400f);
            btnRead.transform.localPosition = new Vector3(0f, -400f);
            btnToNext.transform.localPosition = new Vector3(500f, -400f);
        }
        else
        {
            btnBack.transform.localPosition = new Vector3(-300f, -400f);
            btnRead.transform.localPosition = new Vector3(300f, -400f);
        }
    }

    //计算准确度
    public void CalculateAccuracy()
    {
        // Always shows a fixed 100%, whatever the play.
        accuracyLabel.text = "100%";
    }
    //计算进度
    public void CalculateProcess()
    {
        ChapterItem curChapter=Singleton<GameLogic>.Instance.GetCurChapterItem();
        // Collected evidence over the chapter total, for example 3 of 4 gives 0.75. Collecting
        // more than the total is clamped to 1.
        float process = Singleton<GameLogic>.Instance.curGameDataItem.haveEvidence.Count * 1f / curChapter.totalEvidence*1f;
        if (process>1f)
        {
            process = 1f;
        }
        // Floor truncates rather than rounds, for example 2 of 3 gives 66.67 and shows "66%".
        processLabel.text = Math.Floor(process * 100f) + "%";
    }
    //计算评分
    public void CalculateScore()
    {
        // Bands are: below 60 D, 60–79 C, 80–89 B, 90–99 A, and 100 or more S. For example, a
        // score of 85 fails the first two checks and loads the B texture.
        if (Singleton<GameLogic>.Instance.curGameDataItem.score < 60)
        {
            gradeTexture.mainTexture = LoadResources.Load<Texture>("Texture/_D");
        }
        else if (Singleton<GameLogic>.Instance.curGameDataItem.score < 80)
        {
            gradeTexture.mainTexture = LoadResources.Load<Texture>("Texture/_C");
        }
        else if (Singleton<GameLogic>.Instance.curGameDataItem.score < 90)
        {
            gradeTexture.mainTexture = LoadResources.Load<Texture>("Texture/_B");
        }
        else if (Singleton<GameLogic>.Instance.curGameDataItem.score < 100)
        {
            gradeTexture.mainTexture = LoadResources.Load<Texture>("Texture/_A");
        }
        else
        {
            gradeTexture.mainTexture = LoadResources.Load<Texture>("Texture/_S");
        }
    }
}
