/*
 * Base for NGUI screens that show by moving to the local origin and hide by moving to x 10000,
 * without being deactivated. BeginShow registers the screen with UIManage and runs the
 * ShowSubLogic and ShowEffect hooks. OpenNewUI links the new screen back to its opener, and the
 * child's CloseThis uses that link and the opener's openNextType to decide what becomes of the
 * opener.
 */
using UnityEngine;

public class UIItem : MonoBehaviour
{
    public string uiName;

    /// <summary>
    /// Read on the opener: it decides what happens to this screen when it opens another, and what
    /// the child's CloseThis later does to it.
    /// </summary>
    public OpenNextType openNextType = OpenNextType.OpenNextDefult;

    public bool canClose = true;

    private UIPanel uiPanel;

    /// <summary>
    /// BeginShow resets this and OpenNewUI sets it; closing does not clear it.
    /// </summary>
    private UIItem lastUI;

    public void BeginShow()
    {
        transform.localPosition = new Vector3(0, 0, 0);

        lastUI = null;
        // An optional child named CloseMask is wired so that clicking it runs CloseThis.
        if (GetCloseObject() != null)
        {
            Singleton<ToolsManager>.Instance.SetClick(GetCloseObject(), CloseThis);
        }
        uiPanel = transform.GetComponent<UIPanel>();

        MonoSingleton<UIManage>.Instance.AddUIItem(this);
        ShowSubLogic();
        ShowEffect();
    }

    /// <summary>
    /// uiPanel is only cached in BeginShow, so this needs BeginShow to have run first.
    /// </summary>
    public int GetDepth()
    {
        return uiPanel.depth;
    }

    public bool IsOpen()
    {
        // Open means exactly at the origin, and hidden screens sit at x 10000.
        return transform.localPosition == Vector3.zero;
    }

    public void OpenNewUI(UIItem item)
    {
        // BeginShow clears item.lastUI, so the back link has to be set after it and not before.
        item.BeginShow();
        item.lastUI = this;
        switch (openNextType)
        {
            case OpenNextType.OpenNextHideThis:  //隐藏当前界面
                {
                    transform.localPosition = new Vector3(10000, 0, 0);
                    HideSubLogic();
                    break;
                }
            case OpenNextType.OpenNextCloseThis:   //关闭当前界面
                {
                    transform.localPosition = new Vector3(10000, 0, 0);
                    HideSubLogic();
                    break;
                }
            case OpenNextType.OpenNextDefult:    //不做处理
                {
                    break;
                }
        }
    }

    public void CloseThis()
    {
        if (canClose)
        {
            transform.localPosition = new Vector3(10000, 0, 0);
            if (lastUI != null)
            {
                // HideThis moved the opener away, so it is put back at the origin. Default left it
                // in place, so only its back hook runs. CloseThis leaves it hidden.
                switch (lastUI.openNextType)
                {
                    case OpenNextType.OpenNextCloseThis:   //关闭当前界面
                        {
                            break;
                        }
                    case OpenNextType.OpenNextHideThis:   //隐藏当前界面
                        {
                            lastUI.transform.localPosition = new Vector3(0, 0, 0);
                            lastUI.ShowOfBackSubLogic();
                            break;
                        }
                    case OpenNextType.OpenNextDefult:    //不做处理
                        {
                            lastUI.ShowOfBackSubLogic();
                            break;
                        }
                }
            }               
            HideSubLogic();
        }
    }

    public virtual void ShowOfBackSubLogic() { }

    public virtual void ShowSubLogic() { }

    public virtual void HideSubLogic() { }

    public virtual void ShowEffect() { }

    public GameObject GetCloseObject()
    {
        Transform t = transform.Find("CloseMask");
        if (t != null)
        {
            return t.gameObject;
        }
        else
        {
            return null;
        }
    }

}
