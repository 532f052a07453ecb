/*
 * Chapter select screen that builds one left picture card and one right button per chapter from
 * ChapterSystem's data. Clicking a right button selects it: the button is highlighted, the left
 * column scrolls to its card and the background changes. Clicking the selected button again asks
 * for confirmation and then starts the game from that chapter. curSelectChapterIndex holds the
 * selected chapter id, with -1 meaning none.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ViewChapterPanel : UIItem
{
    public static ViewChapterPanel instance = null;

    public UITexture mainBg;                              //背景图
    public GameObject leftItemParent;                    //左侧父物体
    public GameObject leftShowItem;                      //左侧预制
    public UIPanel rightItemParent;                      //右侧父级
    public GameObject chapterItem;                       //章节按钮
    public GameObject closeBtn;                          //关闭按钮
    public int curSelectChapterIndex;                    //当前选择的章节index

    public GameObject mask;
    public List<ViewChapterItem> viewChapterItems = new List<ViewChapterItem>();

    public void Awake()
    {
        instance = this;
        uiName = "ViewChapterPanel";
        Init();
    }

    public void Init()
    {
        mainBg = transform.Find("Bg").GetComponent<UITexture>();
        leftItemParent = transform.Find("Bg/leftRoot/itemParent").gameObject;
        leftShowItem = transform.Find("Bg/leftShowItem").gameObject;
        rightItemParent = transform.Find("Bg/rightRoot").GetComponent<UIPanel>();
        chapterItem = transform.Find("Bg/chapterItem").gameObject;
        closeBtn = transform.Find("Bg/closeBtn").gameObject;
        mask = transform.Find("Bg/mask").gameObject;

        Singleton<ToolsManager>.Instance.SetButton(closeBtn, CloseThis);
        Singleton<ToolsManager>.Instance.SetOnHover(closeBtn);

        //创建左侧和右侧子物体
        Dictionary<int, ChapterItem> datas = Singleton<ChapterSystem>.Instance.chapterDatas;
        int index = 0;

        // Items follow the dictionary's enumeration order. Left cards are placed 810 apart going
        // down from 0, and right buttons 140 apart going down from 250, so index 2 gives left y
        // -1620 and right y -30.
        foreach (var item in datas)
        {
            ViewChapterItem viewChapterLeftItem = CreateLeftItem();
            viewChapterLeftItem.Init(true);
            viewChapterLeftItem.SetLeftData(item.Value);
            viewChapterLeftItem.SetPostion(380, -index * 810);

            // index is passed as an argument, so each click handler keeps its own copy instead of
            // sharing the loop counter.
            ViewChapterItem viewChapterRightItem = CreateRightItem(index);
            viewChapterRightItem.Init(false);
            viewChapterRightItem.SetRightData(item.Value);
            viewChapterRightItem.SetPostion(0, 250 - index * 140);

            viewChapterItems.Add(viewChapterRightItem);
            index++;
        }

        curSelectChapterIndex = -1;
    }

    public override void ShowSubLogic()
    {
        // Starts everything off screen: the mask 1200 up, the left column at x -2000 and the right
        // column at x 2000.
        mask.transform.localPosition = new Vector3(0, 1200, 0);
        leftItemParent.transform.localPosition = new Vector3(-2000, 0, 0);
        rightItemParent.transform.localPosition = new Vector3(2000, 0, 0);

        // The steps are chained: the mask slides down in 0.2 s, then the left column slides in
        // while a 0.2 s scale tween runs, and after that the right column slides to x 530.
        mask.transform.DOLocalMoveY(0, 0.2f).OnComplete(()=> {
            leftItemParent.transform.DOLocalMoveX(0, 0.4f);
            transform.DOScale(1f, 0.2f).OnComplete(() =>
            {
                rightItemParent.transform.DOLocalMoveX(530, 0.3f);
            });
                
        });

        // Selects the first button. Because the selection is -1 at this point, this does not open
        // the confirmation. It needs at least one chapter.
        ClickChapterItem(0);
    }

    public override void HideSubLogic()
    {
        // Resetting to -1 keeps the next show's automatic selection from being treated as a second
        // click.
        curSelectChapterIndex = -1;
        rightItemParent.clipOffset = Vector2.zero;
        rightItemParent.transform.localPosition = new Vector3(530, 0, 0);
    }

    public ViewChapterItem CreateLeftItem()
    {
        ViewChapterItem item = NGUITools.AddChild(leftItemParent, leftShowItem).GetComponent<ViewChapterItem>();
        item.gameObject.SetActive(true);
        return item;
    }

    public ViewChapterItem CreateRightItem(int index)
    {
        ViewChapterItem item = NGUITools.AddChild(rightItemParent.gameObject, chapterItem).GetComponent<ViewChapterItem>();
        item.gameObject.SetActive(true);
        Singleton<ToolsManager>.Instance.SetClick(item.gameObject, delegate ()
        {
            ClickChapterItem(index);
        });
        return item;
    }

    /// <summary>
    /// 点击章节按钮
    /// </summary>
    /// <param name="index"></param>
    public void ClickChapterItem(int index)
    {
        ViewChapterItem viewChapterItem = viewChapterItems[index];

        // The selection is compared by chapter id, not by list position.
        if (curSelectChapterIndex == viewChapterItem.chapterItem.id)
        {
            // Creates the dialog under the root only if none exists yet, then uses its static
            // instance.
            MonoSingleton<UIManage>.Instance.CreatePrefab("ViewBeSurePanel");

            ViewBeSurePanel.instance.ShowPanel("提示", "确定从此章节开始游戏吗？", () => {
                Singleton<GameManager>.Instance.StartGameUseChapter(curSelectChapterIndex);
            });
            return;
        }

        // Every button is reset to the idle sprite and normal scale before the chosen one is
        // highlighted.
        foreach (var item in viewChapterItems)
        {
            item.bg.spriteName = "chapterBtn_0";
            item.transform.localScale = Vector3.one;
        }

        // The left column then moves up by (id - 1) × 810, which lines up the card at y -(id - 1)
        // × 810 only when ids start at 1 and follow list order; for id 3 it moves to 1620.
        viewChapterItem.bg.spriteName = "chapterBtn_1";

        //左侧物体向上移动
        leftItemParent.transform.DOLocalMoveY(viewChapterItem.chapterItem.id * 810 - 810, 0.3f);
        curSelectChapterIndex = viewChapterItem.chapterItem.id;
        
        viewChapterItem.transform.DOScale(1.15f, 0.25f);
        mainBg.mainTexture = LoadResources.Load<Texture>(viewChapterItem.chapterItem.texturePath);
    }
}
