/*
 * Full-screen save/load list. The caller sets Save or Read with SetPanelType; showing the panel
 * then picks the title sprite and fills 21 ViewStoreItem slots from a pooled list, one per
 * FetchType value 0 to 20. RefreshViewStoreItem later updates a single slot after its data
 * changes.
 */
using DG.Tweening;
using UnityEngine;

public class ViewReadAndSavePanel : UIItem
{
    public enum PanelType { Save, Read }
    public static ViewReadAndSavePanel instance;
    public Transform bg;
    public UISprite titleName;
    public GameObject btnBack;
    public UIPanel itemRoot;
    public UIScrollBar scrollBar;
    public GameObject storeItem;
    /// <summary>
    /// Must be set before ShowSubLogic runs, since it chooses the title and is passed to every
    /// slot.
    /// </summary>
    public ViewReadAndSavePanel.PanelType thisPanelType;
 
    public GameObjectBuffer objectBuffer = new GameObjectBuffer();
    void Awake()
    {
        instance = this;
        uiName = "ViewReadAndSavePanel";
        Init();
    }
    
    public void Init()
    {
        bg = transform.Find("Bg");
        titleName = transform.Find("topleft/title").GetComponent<UISprite>();
        btnBack = bg.Find("btnBack").gameObject;
        itemRoot = bg.Find("uiItemRoot").GetComponent<UIPanel>();
        scrollBar = bg.Find("barBg").GetComponent<UIScrollBar>();
        storeItem = bg.Find("storeItem").gameObject;
        objectBuffer.SetCreateFun(CreateFun);

        Singleton<ToolsManager>.Instance.SetOnHover(btnBack, null);
        Singleton<ToolsManager>.Instance.SetButton(btnBack, () =>
        {
            CloseThis();
        });
    }

    public override void ShowEffect()
    {
        // Slides the panel in from 2000 units above to its resting place in 0.3 s.
        bg.transform.localPosition = new Vector3(0, 2000, 0);
        bg.transform.DOLocalMoveY(0, 0.3f, false);
    }

    public void SetPanelType(ViewReadAndSavePanel.PanelType panelType)
    {
        thisPanelType = panelType;
    }

    public override void ShowSubLogic()
    {
        switch (thisPanelType)
        {
            case PanelType.Save:
                titleName.spriteName = "save_title";
                break;
            case PanelType.Read:
                titleName.spriteName = "read_title";
                break;
        }
        InitSaveList();
    }
    
    public GameObject CreateFun()
    {
        // New slots are clones of the storeItem template under the scrolling root, activated on
        // creation.
        GameObject go = NGUITools.AddChild(itemRoot.gameObject, storeItem);
        go.SetActive(true);
        return go;
    }

    public void ClearFun(GameObject gameObject)
    {
        gameObject.SetActive(false);
    }

    public void InitSaveList()
    {
        ViewStoreItem item;
        int curCount = objectBuffer.GetCurListSize();
        int showCount = 0;
        // The slot count is fixed at 21, and each index doubles as that slot's FetchType.
        for (int i = 0; i < 21; i++)
        {
            showCount++;
            if (i < curCount)
            {
                item = objectBuffer.GetGoOfIndex(i).GetComponent<ViewStoreItem>();
            }
            else
            {
                item = objectBuffer.CreateNewItem().GetComponent<ViewStoreItem>();
            }
            item.Init();
            // Slots sit 280 units apart starting at y = 242: slot 1 is at -38 and slot 20 at
            // -5358.
            item.SetPosition(0, 242 - 280 * i);
            item.SetData(thisPanelType, (FetchType)i);
        }

        if (showCount < curCount)
        {
            for (int i = showCount; i < curCount; i++)
            {
                objectBuffer.RemoveGoOfIndex(showCount);
            }
        }

        // Returns the scroll bar to its start after the list is rebuilt.
        scrollBar.value = 0;
    }

    public void RefreshViewStoreItem(FetchType fetchType)
    {
        foreach (var item in objectBuffer.curItemList)
        {
            ViewStoreItem viewStoreItem = item.GetComponent<ViewStoreItem>();
            // Only the first slot with a matching FetchType is refreshed.
            if (viewStoreItem.fetchType == fetchType)
            {
                viewStoreItem.SetData(thisPanelType, fetchType);
                break;
            }
        }
    }

    public override void HideSubLogic()
    {

    }

    public override void ShowOfBackSubLogic()
    {

    }
}
