/*
 * Singleton that owns the NGUI root object, the list of registered screens, and a mask panel used
 * for fades. Screens register through AddUIItem when their BeginShow runs. GetTopUIItem and
 * CloseTopUI act on the open screen with the highest panel depth. GetMaxPanelDepth scans the
 * panels under the root so that new panels can be placed above them.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIManage : MonoSingleton<UIManage>
{
    public List<UIItem> allUIItems = new List<UIItem>();

    private GameObject UIRoot;

    private UIPanel mainMask;

    public GameObject GetUIRoot()
    {
        // Finds an existing object named UI Root. If there is none, it instantiates the prefab and
        // renames it so that later lookups by name match.
        if (UIRoot == null)
        {
            if (GameObject.Find("UI Root") != null)
            {
                UIRoot = GameObject.Find("UI Root");
            }
            else
            {
                UIRoot = LoadResources.Load<GameObject>("Prefab/UI Root");
                UIRoot = GameObject.Instantiate(UIRoot);
                UIRoot.name = "UI Root";
                
            }

        }
        return UIRoot;
    }

    /// <summary>
    /// 添加UI
    /// </summary>
    /// <param name="item"></param>
    public void AddUIItem(UIItem item)
    {
        // Duplicates are ignored, so a repeated BeginShow on the same screen does not add it
        // twice.
        if (!allUIItems.Contains(item))
        {
            allUIItems.Add(item);
        }
    }

    /// <summary>
    /// 删除所有UI
    /// </summary>
    public void ClearUIItem()
    {
        allUIItems.Clear();
    }

    public UIPanel GetMaskPanel()
    {
        if (mainMask != null)
        {
            return mainMask;
        }
        // The mask is built once and then cached. It is added under the root before the depth
        // scan, so the scan counts the mask too. Example: if the other panels have a maximum depth
        // of 10 and the mask prefab has depth 3, the mask becomes 15.
        mainMask = Resources.Load<UIPanel>("Prefab/MainMaskPanel");
        mainMask = NGUITools.AddChild(GetUIRoot(), mainMask.gameObject).GetComponent<UIPanel>();
        if (mainMask.depth <= GetMaxPanelDepth())
        {
            mainMask.depth = GetMaxPanelDepth() + 5;
        }
        return mainMask;
    }

    /// <summary>
    /// 淡入淡出
    /// </summary>
    /// <param name="time"></param>
    /// <param name="action"></param>
    public void BlackCrossing(float time, Action action = null)
    {
        UIPanel panel = GetMaskPanel();

        // Tweens the mask alpha from 0 to 1 over time seconds, then runs action if one was given.
        // The getter only supplies the starting value 0.
        panel.alpha = 0f;

        float startAlpha = 0f;
        DOTween.To(() =>
        {
            return startAlpha;
        }, 
        
        (alpha)=> { panel.alpha = alpha; },
        
        time, 1f).OnComplete(() =>
        {
            if (action != null)
                action();
        });
    }

    public void CreatePrefab(string name)
    {
        CreatePrefab(name, null);
    }
    public void CreatePrefab(string name, GameObject parent)
    {
        GameObject go = LoadResources.Load<GameObject>("Prefab/" + name);
        if (parent != null)
        {
            // If a child with this name is already present, nothing is created. The clone is
            // renamed to name so that this check finds it next time.
            if (parent.transform.Find(name) == null)
            {
                go = NGUITools.AddChild(parent, go);
                go.name = name;
            }
        }
        else
        {
            // IsUIRootInclude goes through GetUIRoot first, which fills the UIRoot field used on
            // the next line.
            if (!IsUIRootInclude(name))
            {
                go = NGUITools.AddChild(UIRoot, go);
                go.name = name;
            }
        }
    }

    /// <summary>
    /// 获取最上层的UI
    /// </summary>
    /// <returns></returns>
    public UIItem GetTopUIItem()
    {
        // Starts at 0, so only an open screen with depth above 0 can be chosen. On equal depth,
        // the earlier registered screen is kept.
        int index = 0;
        UIItem topItem = null;
        foreach (var item in allUIItems)
        {
            if (item.IsOpen() && item.GetDepth() > index)
            {
                index = item.GetDepth();
                topItem = item;
            }
        }
        return topItem;
    }


    /// <summary>
    /// 关闭最上层UI
    /// </summary>
    public void CloseTopUI()
    {
        UIItem item = GetTopUIItem();
        if (item != null)
        {
            item.CloseThis();
        }
    }

    /// <summary>
    /// 获取面板中最大的Depth
    /// </summary>
    /// <returns></returns>
    public int GetMaxPanelDepth()
    {
        // Starts at 0, so if every panel has negative depth the result is 0.
        // GetComponentsInChildren here skips inactive panels.
        int index = 0;
        UIPanel[] panels = GetUIRoot().GetComponentsInChildren<UIPanel>();
        foreach (var item in panels)
        {
            if (index < item.depth)
            {
                index = item.depth;
            }
        }
        return index;
    }

    private bool IsUIRootInclude(string name)
    {
        if (GetUIRoot().transform.Find(name)!=null)
        {
            return true;
        }
        return false;
    }
}
