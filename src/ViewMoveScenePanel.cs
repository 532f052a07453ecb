/*
 * Scene-travel dialog. When shown, it takes the visible scenes from the current game data, builds
 * one pooled button per scene, and preselects the scene the player is in. Clicking a button
 * highlights it and shows that scene's picture and description. The confirm button spends power
 * and, if a different scene was chosen, moves there and refreshes the main UI. curSelectSceneId
 * carries the choice from ClickMoveBtnLogic to MoveSceneLogic, and closing the dialog returns the
 * main UI to its discovery state.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
public class ViewMoveScenePanel : UIItem
{
    public static ViewMoveScenePanel instance;
    public Transform bg;
    public UITexture sceneTexture;
    public UILabel sceneDesc;
    public GameObject moveBtn;
    public GameObject allBtnParent;
    public GameObject sureBtn;
    public GameObject closeBtn;
    public int curSelectSceneId;

    /// <summary>
    /// Pool of scene buttons; after InitSceneData, the order of its curItemList matches sceneItems,
    /// which ClickMoveBtnLogic relies on.
    /// </summary>
    public GameObjectBuffer objectBuffer = new GameObjectBuffer();
    public List<SceneItem> sceneItems = new List<SceneItem>();

    void Awake()
    {
        uiName = "ViewMoveScenePanel";
        instance = this;
        Init();
    }

    public void Init()
    {
        bg = transform.Find("mainBg");

        sceneTexture = transform.Find("mainBg/sceneTexture").GetComponent<UITexture>();
        sceneDesc = transform.Find("mainBg/descBg/Label").GetComponent<UILabel>();

        moveBtn = transform.Find("mainBg/moveBtn").gameObject;
        allBtnParent = transform.Find("mainBg/allBtns").gameObject;
        sureBtn = transform.Find("mainBg/sureBtn").gameObject;
        closeBtn = transform.Find("mainBg/backBtn").gameObject;

        Singleton<ToolsManager>.Instance.SetOnHover(sureBtn, null);
        Singleton<ToolsManager>.Instance.SetOnHover(closeBtn, null);

        Singleton<ToolsManager>.Instance.SetButton(sureBtn, MoveSceneLogic);
        Singleton<ToolsManager>.Instance.SetButton(closeBtn, () =>
        {
            CloseThis();
        });
        objectBuffer.SetCreateFun(CreateFun);
    }

    public override void ShowEffect()
    {
        // Starts from zero size and grows to full, width over 0.2 s and height over 0.15 s.
        bg.transform.localScale = new Vector3(0, 0, 1);
        bg.transform.DOScaleX(1f, 0.2f);
        bg.transform.DOScaleY(1f, 0.15f);
    }

    public override void ShowSubLogic()
    {
        // Order matters: the list must be fetched and the buttons built before an index can be
        // selected.
        SetSceneItems();
        InitSceneData();
        for (int i = 0; i < sceneItems.Count; i++)
        {
            // If no listed scene matches the current one, nothing is highlighted and
            // curSelectSceneId keeps its last value.
            if (sceneItems[i].id == Singleton<GameLogic>.Instance.curGameDataItem.curDiscoverySceneId)
            {
                ClickMoveBtnLogic(i);
                break;
            }
        }
    }

    public override void HideSubLogic()
    {
        ViewMainUI.instance.ShowBeginDiscovery();
    }

    public void InitSceneData()
    {
        GameObject go;
        int showCount = 0;
        int curCount = objectBuffer.GetCurListSize();
        for (int i = 0; i < sceneItems.Count; i++)
        {
            showCount++;
            // Reuses pooled buttons first and creates only the extra ones needed.
            if (i < curCount)
            {
                go = objectBuffer.GetGoOfIndex(i);
            }
            else
            {
                go = objectBuffer.CreateNewItem();
            }
            // Copies the loop index for the click closure; capturing i directly would give every
            // button the final loop value.
            int temp = i;
            // Buttons stack downward 100 units apart from y = 230: index 0 sits at 230 and index 2
            // at 30.
            go.transform.localPosition = new Vector3(400, 230 - 100 * i, 0);
            go.transform.Find("Label").GetComponent<UILabel>().text = sceneItems[temp].sceneName;
            go.SetActive(true);
            Singleton<ToolsManager>.Instance.SetButton(go, () =>
            {
                ClickMoveBtnLogic(temp);
            });
        }

        // Pooled buttons beyond the scene count are removed, with RemoveGoOfIndex called at the
        // same index once per extra item.
        if (showCount < curCount)
        {
            for (int i = showCount; i < curCount; i++)
            {
                objectBuffer.RemoveGoOfIndex(showCount);
            }
        }
    }

    public void ClickMoveBtnLogic(int index)
    {
        // Resets every button to the unselected sprite and normal scale, killing running scale
        // tweens first so none overrides the reset.
        foreach (var item in objectBuffer.curItemList)
        {
            item.GetComponent<UISprite>().spriteName = "moveSceneBtn_0";
            item.transform.DOKill();
            item.transform.localScale = Vector3.one;
        }
        curSelectSceneId = sceneItems[index].id;
        GameObject go = objectBuffer.curItemList[index];
        go.transform.transform.DOScale(1.2f, 0.25f);
        go.GetComponent<UISprite>().spriteName = "moveSceneBtn_1";

        // Loads the picture from Texture/scene/ followed by the scene's texture name.
        sceneTexture.mainTexture = LoadResources.Load<Texture>("Texture/scene/" + sceneItems[index].sceneTexture);
        sceneDesc.text = sceneItems[index].sceneDesc;
    }

    public void SetSceneItems()
    {
        sceneItems = Singleton<GameLogic>.Instance.curGameDataItem.GetShowSceneItems();
    }

    public GameObject CreateFun()
    {
        return NGUITools.AddChild(allBtnParent, moveBtn);
    }

    public void MoveSceneLogic()
    {
        int needPower = Singleton<GameLogic>.Instance.GetCurChapterItem().moveNeedPower;
        // Nothing happens unless PowerSystem accepts the charge; on success the dialog closes even
        // when the chosen scene is the current one.
        if (Singleton<PowerSystem>.Instance.ReducePower(needPower, 1))
        {
            CloseThis();
            // Choosing the scene already occupied skips the move, so the main UI is neither
            // reloaded nor faded.
            if (curSelectSceneId != Singleton<GameLogic>.Instance.curGameDataItem.curDiscoverySceneId)
            {
                Singleton<GameLogic>.Instance.MoveToScene(curSelectSceneId);
                ViewMainUI.instance.ReadData();
                ViewMainUI.instance.GradualChangeEffect(BlackType.ShortBlack, null);
            }
        }      
    }
}
