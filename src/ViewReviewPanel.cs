/*
 * Dialogue-history panel. When shown, it lays out one ViewReviewItem per id in
 * GameLogic.reviewTalkIds, reusing pooled items, removing surplus ones, and scrolling to the end
 * when the list is long.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ViewReviewPanel : UIItem
{
    public static ViewReviewPanel instance;
    public Transform bg;
    public GameObject reviewItem;
    public UIScrollBar reviewBar;
    public UIPanel itemRoot;
    public GameObject backBtn;

    public GameObjectBuffer objectBuffer = new GameObjectBuffer();
    public IEnumerator coroutineItem;

    void Awake()
    {
        instance = this;
        bg = transform.Find("Bg");
        reviewItem = transform.Find("Bg/reviewitem").gameObject;
        reviewBar = transform.Find("Bg/barBg").GetComponent<UIScrollBar>();
        // Starts scrolled to the beginning.
        reviewBar.value = 0f;
        itemRoot = transform.Find("Bg/itemroot").GetComponent<UIPanel>();
        backBtn = transform.Find("Bg/reviewBackBtn").gameObject;
        Singleton<ToolsManager>.Instance.SetOnHover(backBtn, null);
        Singleton<ToolsManager>.Instance.SetButton(backBtn, () =>
        {
            CloseThis();
        });

        objectBuffer.SetCreateFun(CreateFun);
    }

    public override void ShowSubLogic()
    {
        InitReivewList();
    }

    public override void ShowEffect()
    {
        // Grows from one tenth size to full, width over 0.2 s and height over 0.15 s.
        bg.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        bg.transform.DOScaleX(1f, 0.2f);
        bg.transform.DOScaleY(1f, 0.15f);
    }

    public override void HideSubLogic()
    {
        
    }

    public void InitReivewList()
    {
        ViewReviewItem item;
        List<int> list = Singleton<GameLogic>.Instance.reviewTalkIds;
        int curCount = objectBuffer.GetCurListSize();
        int showCount = 0;
        for (int i = 0; i < list.Count; i++)
        {
            showCount++;
            if (i < curCount)
            {
                item = objectBuffer.GetGoOfIndex(i).GetComponent<ViewReviewItem>();
            }
            else
            {
                item = objectBuffer.CreateNewItem().GetComponent<ViewReviewItem>();
            }
            item.Init();
            // Names are 1-based because showCount is incremented first, so the first entry is
            // reviewItem1.
            item.name = "reviewItem" + showCount;
            item.SetData(list[i]);
            // Entries sit 145 units apart from y = 308: index 0 is at 308 and index 2 at 18.
            item.SetPosition(0, 308 - 145 * i);
            item.gameObject.SetActive(true);
        }

        if (showCount < curCount)
        {
            for (int i = showCount; i < curCount; i++)
            {
                objectBuffer.RemoveGoOfIndex(showCount);
            }
        }
        // With six or more entries, the bar is animated to 1 in 0.1 s, bringing the end of the
        // list into view; shorter lists keep their scroll position.
        if (showCount >= 6)
        {
            float x = reviewBar.value;
            DOTween.To(() => x, v => reviewBar.value = v, 1f, .1f);
        }
    }

    public GameObject CreateFun()
    {
        return NGUITools.AddChild(itemRoot.gameObject, reviewItem);
    }

}
