/*
 * Confirmation dialog with a title, a text and optional yes and no buttons, reached through a
 * static instance set in Awake. ShowPanel fills the labels, stores the callbacks and shows the
 * dialog through the UIItem flow. Each button first closes the dialog and then runs its stored
 * callback, if there is one.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class ViewBeSurePanel : UIItem
{
    public static ViewBeSurePanel instance = null;

    public UITexture bg;
    public BoxCollider bgCollider;
    public UIPanel panel;
    public UILabel titleLabel;
    public UILabel content;
    public GameObject btnSure;
    public GameObject btnCancel;
    public UILabel labelSure;
    public UILabel labelCancel;

    public Action sureFun = null;
    public Action cancelFun = null;

    private void Awake()
    {
        instance = this;
        uiName = "ViewBeSurePanel";
        Init();
    }

    public void Init()
    {
        panel = transform.GetComponent<UIPanel>();

        bg = transform.Find("Bg").GetComponent<UITexture>();
        bgCollider = bg.GetComponent<BoxCollider>();
        titleLabel = transform.Find("Bg/title").GetComponent<UILabel>();
        content = transform.Find("Bg/content").GetComponent<UILabel>();
        btnSure = transform.Find("Bg/sureBtn").gameObject;
        btnCancel = transform.Find("Bg/cancelBtn").gameObject;

        labelSure = btnSure.transform.Find("Label").GetComponent<UILabel>();
        labelCancel = btnCancel.transform.Find("Label").GetComponent<UILabel>();

        Singleton<ToolsManager>.Instance.SetOnHover(btnSure);
        Singleton<ToolsManager>.Instance.SetOnHover(btnCancel);

        // Closing before the callback lets a callback reopen the dialog with a new ShowPanel
        // without it being hidden again right afterwards.
        Singleton<ToolsManager>.Instance.SetButton(btnSure, delegate ()
        {
            CloseThis();
            if (sureFun != null)
                sureFun();
        });
        Singleton<ToolsManager>.Instance.SetButton(btnCancel, delegate ()
        {
            CloseThis();
            if (cancelFun != null)
                cancelFun();
        });

    }
    
    public override void ShowSubLogic()
    {
        // Content taller than 36 units is left aligned; shorter content uses automatic alignment.
        if (content.localSize.y > 36f)
        {
            content.alignment = NGUIText.Alignment.Left;
        }
        else
        {
            content.alignment = NGUIText.Alignment.Automatic;
        }

        // Lifts the dialog 5 above the highest panel when it sits below it; a depth equal to the
        // maximum is kept. Example: with a maximum of 20 and its own depth at 12, it becomes 25.
        if (panel.depth < MonoSingleton<UIManage>.Instance.GetMaxPanelDepth())
        {
            panel.depth = MonoSingleton<UIManage>.Instance.GetMaxPanelDepth() + 5;
        }
        Singleton<ToolsManager>.Instance.PlayShortEffectAudio("show_item");
    }

    public override void ShowEffect()
    {
        // Pops the background out from zero scale, the width over 0.2 s and the height over 0.15
        // s.
        bg.transform.localScale = new Vector3(0, 0, 1);
        bg.transform.DOScaleX(1, 0.2f);
        bg.transform.DOScaleY(1, 0.15f);
    }

    public void ShowButton()
    {
        bgCollider.enabled = true;
        btnSure.SetActive(true);
        btnCancel.SetActive(true);
        bg.SetDimensions(958, 512);
    }

    public void HideButton()
    {
        // Without buttons, the background collider is turned off as well. Both modes keep the size
        // at 958×512.
        bgCollider.enabled = false;
        btnSure.SetActive(false);
        btnCancel.SetActive(false);
        bg.SetDimensions(958, 512);
    }

    /// <summary>
    /// 显示面板
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="text">文本</param>
    /// <param name="sureFun">确定回调</param>
    /// <param name="cancelFun">取消回调</param>
    public void ShowPanel(string title, string text, Action sureFun, Action cancelFun, string trueText = "是", string cancelText = "否")
    {
        ShowButton();
        // [b] is NGUI bold markup placed in front of each label's text.
        titleLabel.text = "[b]" + title;
        content.text = text;
        labelSure.text = "[b]" + trueText;
        labelCancel.text = "[b]" + cancelText;

        SetSureFun(sureFun);

        SetCancelFun(cancelFun);

        // Shows the dialog held in the static instance.
        instance.BeginShow();
    }

    /// <summary>
    /// 只有确定按钮
    /// </summary>
    /// <param name="title"></param>
    /// <param name="text"></param>
    /// <param name="sureFun"></param>
    public void ShowPanel(string title, string text, Action sureFun)
    {
        // This overload still shows both buttons.
        ShowPanel(title, text, sureFun, null);
    }

    /// <summary>
    /// 不带按钮
    /// </summary>
    /// <param name="title"></param>
    /// <param name="text"></param>
    public void ShowPanel(string title, string text)
    {
        // HideButton runs after the four-argument ShowPanel, which turns the buttons on, so this
        // order leaves them hidden.
        ShowPanel(title, text, null, null);
        HideButton();
    }

    public void SetSureFun(Action action)
    {
        // A null callback means the button only closes the dialog.
        sureFun = action;
    }

    public void SetCancelFun(Action action)
    {
        cancelFun = action;
    }

}
