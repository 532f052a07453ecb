/*
 * One chapter entry used in two layouts: a left card with the chapter picture and description, and
 * a right button with the chapter number, name and a lock. Init(true) fetches only the left
 * widgets and Init(false) only the right ones, leaving the other side's fields unassigned. Each
 * item therefore has to be filled with the matching SetLeftData or SetRightData.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class ViewChapterItem : MonoBehaviour
{
    //左侧界面
    public UITexture chapterSp;      //章节图片
    public UILabel desc;             //章节简述

    //右侧界面
    public UISprite bg;              //背景按钮
    public UILabel chapterIndex;     //章节排序
    public UILabel chapterIndexEng;  //章节排序英文
    public UILabel chapterName;      //章节名字
    public GameObject lockIcon;      //锁了
    public ChapterItem chapterItem;

    public void Init(bool showLeft)  //true为左侧显示界面 false为右侧界面
    {
        if (showLeft)
        {
            chapterSp = transform.Find("chapterSp").GetComponent<UITexture>();
            desc = transform.Find("desc").GetComponent<UILabel>();
        }
        else
        {
            bg = GetComponent<UISprite>();
            chapterIndex = transform.Find("chapterIndex").GetComponent<UILabel>();
            chapterIndexEng = transform.Find("chapterIndex/eng").GetComponent<UILabel>();
            chapterName = transform.Find("chapterName").GetComponent<UILabel>();
            lockIcon = transform.Find("lock").gameObject;
        }
    }

    /// <summary>
    /// Takes whole numbers; the chapter panel passes 380 for left cards and 0 for right buttons.
    /// </summary>
    public void SetPostion(int x, int y)
    {
        transform.localPosition = new Vector3(x, y, 0);
    }

    public void SetLeftData(ChapterItem chapterItem)
    {
        this.chapterItem = chapterItem;
        // texturePath is loaded exactly as given, with no folder prefix.
        chapterSp.mainTexture = LoadResources.Load<Texture>(chapterItem.texturePath);
        desc.text = chapterItem.desc;
    }

    public void SetRightData(ChapterItem chapterItem)
    {
        this.chapterItem = chapterItem;
        var str = Singleton<SaveGameTools>.Instance.GetPlayerStringData(SaveConstant.ALREADYDEBLOCKINGCHAPTER, "1");
        // The unlock record is the unlocked ids joined by ","; the default "1" leaves chapter 1
        // unlocked.
        if (Array.IndexOf(str.Split(','), chapterItem.id.ToString()) < 0)
        {
            chapterIndex.text = "第" + ChineseWord.GetChineseWordByNum(chapterItem.index) + "章";
            chapterIndexEng.text = "Chapter " + chapterItem.id;
            chapterName.text = "？？？";
            Singleton<ToolsManager>.Instance.SetFontGary(chapterIndex);
            Singleton<ToolsManager>.Instance.SetFontGary(chapterIndexEng);
            Singleton<ToolsManager>.Instance.SetFontGary(chapterName);
            // Locked entries show ？？？ in grey and lose their collider, so they cannot be clicked.
            gameObject.GetComponent<BoxCollider>().enabled = false;
            lockIcon.SetActive(true);
        }
        else
        {
            chapterIndex.text = "第" + ChineseWord.GetChineseWordByNum(chapterItem.index) + "章";
            chapterIndexEng.text = "Chapter " + chapterItem.id;
            chapterName.text = chapterItem.chapterName;
            Singleton<ToolsManager>.Instance.SetFontColor(chapterIndex, Color.white);
            Singleton<ToolsManager>.Instance.SetFontColor(chapterIndexEng, Color.white);
            Singleton<ToolsManager>.Instance.SetFontColor(chapterName, Color.white);
            // Unlocked entries turn white and get their collider back, which undoes any earlier
            // locked state.
            gameObject.GetComponent<BoxCollider>().enabled = true;
            lockIcon.SetActive(false);
        }

    }
}
