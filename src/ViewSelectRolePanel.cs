/*
 * Role-selection dialog for the current scene. When shown, it reads the scene's roles, builds one
 * pooled button per role with a check mark for roles whose talk is complete, and selects the first
 * role. Selecting a role highlights its button and fills the portrait, description and profile
 * labels. The confirm button spends the chapter's talk power and, on success, starts a
 * conversation with curSelectRoleId and reloads the main UI. Closing the dialog returns the main
 * UI to its discovery state.
 */
using DG.Tweening;
using System.Collections.Generic;
using System;
using UnityEngine;

using Object = UnityEngine.Object;
public class ViewSelectRolePanel : UIItem
{
    public static ViewSelectRolePanel instance;

    public Transform bg;
    public UITexture roleSprite;
    public UILabel roleDesc;

    public UILabel roleName;
    public UILabel roleAge;
    public UILabel roleSex;
    public UILabel roleBloodType;
    public UILabel roleHigh;

    public GameObject roleBtn;
    public GameObject allBtnParent;
    public GameObject sureBtn;
    public GameObject closeBtn;
    public int curSelectRoleId;
    public List<RoleItem> roleItems = new List<RoleItem>();
    public GameObjectBuffer objectBuffer = new GameObjectBuffer();

    private void Awake()
    {
        uiName = "ViewSelectRolePanel";
        Init();
    }

    public void Init()
    {
        // Set at the start of Init, so every call to Init re-registers this object as the
        // instance.
        instance = this;
        bg = transform.Find("mainBg");
        roleSprite = transform.Find("mainBg/roleSprite").GetComponent<UITexture>();
        roleDesc = transform.Find("mainBg/descBg/Label").GetComponent<UILabel>();

        roleBtn = transform.Find("mainBg/roleBtn").gameObject;
        roleName = transform.Find("mainBg/roleData/roleName").GetComponent<UILabel>();
        roleAge = transform.Find("mainBg/roleData/roleAge").GetComponent<UILabel>();
        roleSex = transform.Find("mainBg/roleData/roleSex").GetComponent<UILabel>();
        roleBloodType = transform.Find("mainBg/roleData/roleBlood").GetComponent<UILabel>();
        roleHigh = transform.Find("mainBg/roleData/roleHigh").GetComponent<UILabel>();

        allBtnParent = transform.Find("mainBg/allBtns").gameObject;
        sureBtn = transform.Find("mainBg/sureBtn").gameObject;
        closeBtn = transform.Find("mainBg/backBtn").gameObject;

        Singleton<ToolsManager>.Instance.SetOnHover(sureBtn, null);
        Singleton<ToolsManager>.Instance.SetOnHover(closeBtn, null);

        Singleton<ToolsManager>.Instance.SetButton(sureBtn, SelectRoleToTalk);
        Singleton<ToolsManager>.Instance.SetButton(closeBtn, () =>
        {
            CloseThis();
        });
        objectBuffer.SetCreateFun(CreateFun);
    }

    public override void ShowEffect()
    {
        bg.transform.localScale = new Vector3(0, 0, 1);
        bg.transform.DOScaleX(1f, 0.2f);
        bg.transform.DOScaleY(1f, 0.15f);
    }

    public override void ShowSubLogic()
    {
        // Expects at least one role, since index 0 is selected right after the buttons are built.
        SceneItem sceneItem = Singleton<GameLogic>.Instance.curGameDataItem.GetSceneItem();
        roleItems = sceneItem.GetAllRoleData();
        InitRoleData();
        ClickSelectRoleLogic(0);
    }

    public void InitRoleData()
    {
        GameObject go;
        // Fetched again so each button can show whether that role's talk is complete.
        SceneItem sceneItem = Singleton<GameLogic>.Instance.curGameDataItem.GetSceneItem();
        int showCount = 0;
        int curCount = objectBuffer.GetCurListSize();
        for (int i = 0; i < roleItems.Count; i++)
        {
            showCount++;
            if (i < curCount)
            {
                go = objectBuffer.GetGoOfIndex(i);
            }
            else
            {
                go = objectBuffer.CreateNewItem();
            }
            // Copies the loop index so each click closure keeps its own value.
            int temp = i;
            // Buttons stack 100 units apart from y = 230, with index 1 at 130.
            go.transform.localPosition = new Vector3(400, 230 - 100 * i, 0);
            go.transform.Find("Label").GetComponent<UILabel>().text = roleItems[temp].roleName;
            // The child named gou is shown only when GetRoleTalkComplete returns true for the
            // role's id.
            go.transform.Find("gou").gameObject.SetActive(sceneItem.GetRoleTalkComplete(roleItems[temp].id));
            go.name = roleItems[temp].roleName;
            go.SetActive(true);
            Singleton<ToolsManager>.Instance.SetButton(go, () =>
            {
                ClickSelectRoleLogic(temp);
            });
        }
        // Pooled buttons left over from a scene with more roles are removed, one call per surplus
        // item.
        if (showCount < curCount)
        {
            for (int i = showCount; i < curCount; i++)
            {
                objectBuffer.RemoveGoOfIndex(showCount);
            }
        }
    }

    public override void HideSubLogic()
    {
        ViewMainUI.instance.ShowBeginDiscovery();
    }

    public void ClickSelectRoleLogic(int index)
    {
        // Clears the highlight and scale tweens on all buttons before highlighting the chosen one.
        foreach (var item in objectBuffer.curItemList)
        {
            item.GetComponent<UISprite>().spriteName = "moveSceneBtn_0";
            item.transform.DOKill();
            item.transform.localScale = Vector3.one;
        }
        curSelectRoleId = roleItems[index].id;
        GameObject go = objectBuffer.curItemList[index];
        go.transform.transform.DOScale(1.2f, 0.25f);
        go.GetComponent<UISprite>().spriteName = "moveSceneBtn_1";

        // The portrait path is built from the role id; for example, id 3 loads
        // Texture/role/role_3.
        roleSprite.mainTexture = LoadResources.Load<Texture>("Texture/role/role_" + roleItems[index].id);
        roleDesc.text = roleItems[index].roleDesc;
        roleName.text = roleItems[index].roleName;
        roleAge.text = roleItems[index].GetRoleAge();
        roleSex.text = roleItems[index].GetRoleSex();
        roleBloodType.text = roleItems[index].GetRoleBloodType();
        roleHigh.text = roleItems[index].GetRoleHigh();
    }

    public GameObject CreateFun()
    {
        return NGUITools.AddChild(allBtnParent, roleBtn);
    }

    public void SelectRoleToTalk()
    {
        int needPower = Singleton<GameLogic>.Instance.GetCurChapterItem().talkNeedPower;
        // Talking charges talkNeedPower from the current chapter; if PowerSystem refuses, the
        // dialog stays open and nothing else changes.
        if (Singleton<PowerSystem>.Instance.ReducePower(needPower, 2))
        {
            CloseThis();
            Singleton<GameLogic>.Instance.SelectRoleToConversation(curSelectRoleId);
            ViewMainUI.instance.ReadData();
        }
    }
}
