/*
 * Checks three chapter 1 rules on the one booted game that the "game" collection shares: where
 * clue hotspots land and which cursor each shows, what the remind button asks, and how the ending
 * grades and locks the next chapter. Each test first calls GameFixture.Fresh, so it starts from a
 * new chapter 1 game at its own line and stage. All the tests share the single ViewMainUI
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules of the search, the remind button and the ending, checked on the screen chapter 1 opened.</summary>
[Collection("game")]
public class ExplorationRuleTests
{
    static ViewMainUI Main { get { return ViewMainUI.instance; } }

    [Fact]
    public void HotspotsSitWhereTheTableSaysScaledToTheBackgroundAndSetTheCursorOnHover()
    {
        GameItemData data = GameFixture.Fresh(1008, 1, (int)DiscoveryType.FindEvidence);
        data.curDiscoverySceneId = 2;
        data.haveEvidence.Add(1);
        // The background is stretched to 2560x1440 only while ReadData places the hotspots, and is
        // then set back, so the other tests see its first size. The asserted scale of 4/3 is
        // measured against this size.
        int width = Main.mainBg.width, height = Main.mainBg.height;
        Main.mainBg.SetDimensions(2560, 1440);
        Main.ReadData();
        Main.mainBg.SetDimensions(width, height);
        Transform hotspots = Main.transform.Find("discoveryPanel/evidenceParent");
        Assert.Equal(new Vector3(600, 100, 0), hotspots.Find("1").localPosition);
        Assert.Equal(new Vector3(-400, -100, 0), hotspots.Find("2").localPosition);
        // The scale is compared to three decimal places because 4/3 has no exact float value.
        Assert.Equal(4f / 3f, hotspots.localScale.x, 3);
        void Hover(GameObject target, string cursor)
        {
            UIEventListener.Get(target).onHover(target, true);
            Assert.Equal("Texture/cursor/" + cursor, MonoSingleton<CursorManager>.Instance.cursorTexture.name);
        }
        // Clue 1 is in haveEvidence and shows the already-checked cursor, while clue 2 is not. The
        // panel itself is not a hotspot, so it shows the third cursor.
        Hover(hotspots.Find("1").gameObject, "alreadyCheck");
        Hover(hotspots.Find("2").gameObject, "canCheck");
        Hover(Main.transform.Find("discoveryPanel").gameObject, "noCheck");
    }

    [Fact]
    public void RemindOffersTheFirstMissingClueOrSaysAllAreFound()
    {
        GameItemData data = GameFixture.Fresh(1008, 1);
        data.remindEvidence = new List<int> { 1, 2 };
        data.haveEvidence.Add(1);
        // Clue 1 is found, so the first missing clue is 2 and the remind asks to spend energy.
        // Once 2 is added, nothing is missing and the panel says so instead.
        Main.RemindEvidence();
        Assert.Equal("线索提示需要消耗30点精力值，是否继续？", ViewBeSurePanel.instance.content.text);
        data.haveEvidence.Add(2);
        Main.RemindEvidence();
        Assert.Equal("线索已收集完毕", ViewBeSurePanel.instance.content.text);
        // The panel is closed so that it does not stay open in the shared game for the next test.
        ViewBeSurePanel.instance.CloseThis();
    }

    [Fact]
    public void TheEndingGradesByScoreAndDisablesTheNextButtonWhenNothingIsUnlocked()
    {
        GameItemData data = GameFixture.Fresh(1270, 2);
        MonoSingleton<UIManage>.Instance.CreatePrefab("ViewEndPanel");
        ViewEndPanel end = ViewEndPanel.instance;
        // Each pair sits on a grade boundary: 59 and 60 fall either side of D and C, 89 and 90
        // either side of B and A, and 100 gives S.
        foreach (var (score, grade) in new[] { (59, "_D"), (60, "_C"), (89, "_B"), (90, "_A"), (100, "_S") })
        {
            data.score = score;
            end.CalculateScore();
            Assert.Equal("Texture/" + grade, end.gradeTexture.mainTexture.name);
        }

        ChapterItem next = Singleton<ChapterSystem>.Instance.GetChapterDataById(2);
        // Chapter 2 is marked locked so the ending has nothing to unlock. The finally block puts
        // it back to 1, because every test in the collection reads the same chapter table.
        next.openType = 0;
        try
        {
            end.SetEndDataId(1);
            end.BeginShow();
            // The first wait lets the show run before the mask click, and the later 3.2 seconds
            // let the end sequence finish before the button is checked.
            Engine.Run(1.5f);
            UIEventListener.Get(end.mask.gameObject).onClick(end.mask.gameObject);
            Engine.Run(3.2f);
            Assert.False(end.btnToNext.GetComponent<BoxCollider>().enabled);
        }
        finally
        {
            next.openType = 1;
            end.CloseThis();
        }
    }
}
