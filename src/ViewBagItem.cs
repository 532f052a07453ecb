/*
 * Drives one slot in a grid of icons. Init finds the child widgets by fixed names. SetRoleData and
 * SetEvidenceData fill the slot from an atlas and enable its collider, while RemoveData empties it
 * and disables clicks. Selection markers, size and position are set separately by the caller.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class ViewBagItem : MonoBehaviour
{
    public UISprite bg;
    public UISprite itemSprite;
    public UISprite frame;
    public UISprite select_1;
    public GameObject select_2;
    public GameObject gou;
    public int itemId;
    public UILabel numText;

    private void Awake()
    {
        // Runs on Awake so the widget references exist before any Set call.
        Init();
    }

    public void Init()
    {
        bg = transform.GetComponent<UISprite>();

        itemSprite = transform.Find("sprite").GetComponent<UISprite>();
        frame = transform.Find("frame").GetComponent<UISprite>();
        select_1 = transform.Find("select_1").GetComponent<UISprite>();
        select_2 = transform.Find("select_2").gameObject;
        gou = transform.Find("select_2/gou").gameObject;
        numText = transform.Find("num").GetComponent<UILabel>();
        // The count label starts hidden.
        numText.gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置角色数据
    /// </summary>
    /// <param name="roleId"></param>
    public void SetRoleData(int roleId)
    {
        itemId = roleId;
        // The GameObject is renamed to the id so it can be found by that id. The sprite name in
        // the RoleHead atlas is the id as well.
        name = roleId + "";
        itemSprite.atlas = LoadResources.Load<UIAtlas>("SpriteAtlas/RoleHead");

        itemSprite.spriteName = "" + roleId;

        SetBgSprite("itemBg");
        bg.gameObject.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// 设置证物数据
    /// </summary>
    /// <param name="evidenceId"></param>
    public void SetEvidenceData(int evidenceId)
    {
        itemId = evidenceId;
        name = evidenceId + "";
        itemSprite.atlas = LoadResources.Load<UIAtlas>("SpriteAtlas/EvidenceIcon");

        EvidenceItem evidenceData = Singleton<EvidenceDataSystem>.Instance.GetDataById(evidenceId);

        // The sprite comes from the evidence record's icon field rather than from the id.
        itemSprite.spriteName = evidenceData.icon;

        SetBgSprite("itemBg");
        
        bg.gameObject.GetComponent<BoxCollider>().enabled = true;
    }
    
    public void RemoveData()
    {
        // A blank background and no atlas leave the slot empty, and the disabled collider stops
        // clicks on it.
        SetBgSprite("");
        itemSprite.atlas = null;
        bg.gameObject.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// 设置背景图
    /// </summary>
    /// <param name="sp"></param>
    public void SetBgSprite(string sp)
    {
        bg.spriteName = sp;
    }

    public void SetSelect_1(bool yn)
    {
        select_1.gameObject.SetActive(yn);
    }

    public void SetSelect_2(bool yn)
    {
        if (yn)
        {
            // The pop animation plays only when the check mark goes from hidden to shown, so
            // repeated true calls do nothing. It scales to 1.3 in 0.1 s and then back to 1 in 0.1
            // s.
            if (!select_2.gameObject.activeSelf)
            {
                select_2.gameObject.SetActive(true);
                gou.transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.1f).OnComplete(() =>
                {
                    gou.transform.DOScale(Vector3.one, 0.1f);
                });


            }
        }
        else
        {
            select_2.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// 设置宽高
    /// </summary>
    /// <param name="w"></param>
    /// <param name="h"></param>
    public void SetDimensions(int w, int h)
    {
        // Sizes are scaled from a 156 base using integer division. With w = 156 the results are bg
        // 130, icon 150 and check 74×58. With w = 100, bg becomes 83, because 13000 / 156 is
        // truncated.
        bg.SetDimensions(w * 130 / 156, h * 130 / 156);
        itemSprite.SetDimensions(w * 150 / 156, h * 150 / 156);
        frame.SetDimensions(w, h);
        select_1.SetDimensions(w, h);
        select_2.transform.Find("bg").GetComponent<UISprite>().SetDimensions(w, h);
        gou.GetComponent<UISprite>().SetDimensions(w * 74 / 156, h * 58 / 156);
    }

    /// <summary>
    /// 点击响应
    /// </summary>
    public void SetClickLogic(Action action)
    {
        Singleton<ToolsManager>.Instance.SetButton(gameObject, action);
    }

    public void SetPostion(float x, float y)
    {
        transform.localPosition = new Vector3(x, y, 0);
    }

    public void SetNumPostion(float x, float y)
    {
        numText.transform.localPosition = new Vector3(x, y, 0);
    }
}
