/*
 * Plays chapter 1 on into exploration, interrogation and the ending through GameProcess with
 * scripts of clicks, key presses, waits and looks, then checks the printed screen. The constants
 * are path prefixes and script pieces: FindKnife searches the first hotspot and backs out,
 * ToTestimony reaches the first testimony line with both clues found, and the Present pieces show
 * the knife or the letter. Each piece assumes the screen the one before it left, and energy starts
 * at 100/100, so the tests trace its spending step by step.
 */
using System.IO;
using Xunit;

/// <summary>Chapter 1's exploration, interrogation and ending, played through the built program.</summary>
public class ExplorationJobTests
{
    const string Begin = "UI Root/MainUI/beginDiscovery/";
    const string Search = "UI Root/MainUI/discoveryPanel/";
    const string Talk = "UI Root/MainUI/notChoose/talk/";
    const string Clues = "UI Root/ViewEvidencePanel/Bg/";
    const string Move = "UI Root/ViewMoveScenePanel/mainBg/";
    const string Roles = "UI Root/ViewSelectRolePanel/mainBg/";
    /// <summary>
    /// The path ends in a space so that a quoted value such as "95/100" can follow it in an
    /// assertion.
    /// </summary>
    const string Energy = "UI Root/MainUI/powerSlider/powerSlider/Label ";
    const string Bg = "click UI Root/MainUI/Bg\n";
    /// <summary>
    /// Searches, takes the first hotspot, confirms its clue, advances past the talk and leaves the
    /// search panel, ending back at the begin menu.
    /// </summary>
    const string FindKnife = "click " + Begin + "discoveryBtn\nclick " + Search + "evidenceParent/1\nclick UI Root/ViewGetEvidencePanel/Bg/btnSure\n" + Bg +
        "click " + Search + "backDiscoveryBtn\n";
    /// <summary>From the search to the first testimony line (1231), both clues found.</summary>
    const string ToTestimony = GameProcess.ToExploration + "click " + Begin + "discoveryBtn\nclick " + Search + "evidenceParent/1\n" + Bg +
        "click " + Search + "evidenceParent/2\nclick UI Root/ViewGetEvidencePanel/Bg/btnSure\n" + Bg + Bg + Bg + "wait 5\n" + Bg + "wait 1\n";
    const string Present = "click " + Talk + "btnShowEvidence\n";
    /// <summary>
    /// Each present piece selects a cell in the clue panel, presses its show button and waits 1 s
    /// for the reply.
    /// </summary>
    const string PresentKnife = "click " + Clues + "rightPanel/itemRoot/1\nclick " + Clues + "leftPanel/btnShowEvidence\nwait 1\n";
    const string PresentLetter = "click " + Clues + "rightPanel/itemRoot/2\nclick " + Clues + "leftPanel/btnShowEvidence\nwait 1\n";
    /// <summary>
    /// After the knife and then the letter, the letter's reply is the confession, and the 9 s wait
    /// ends on the ending panel.
    /// </summary>
    const string ToEnd = ToTestimony + Present + PresentKnife + Bg + PresentLetter + Bg + "wait 9\n";

    [Fact]
    public void ExplorationStartsWithItsBannerAndLeavesTheBeginMenu()
    {
        // Drops the last wait 3 from ToExploration so that the first look falls while the stage
        // banner is up; this only works while ToExploration ends with that wait.
        string toStart = GameProcess.ToExploration.Substring(0, GameProcess.ToExploration.Length - "wait 3\n".Length);
        var (output, _) = GameProcess.Play(toStart + "look\nwait 3\nlook\n");
        string[] looks = output.Split("UI Root/MainUI/Bg ");
        Assert.Contains("UI Root/MainUI/stageEffect/sceneTexture texture:Texture/scene/study", looks[1]);
        Assert.Contains("UI Root/MainUI/stageEffect/title/leftTexture texture:Texture/left_Discovery", looks[1]);
        Assert.DoesNotContain("stageEffect", looks[2]);
        Assert.Contains(Begin + "discoveryBtn [click]\n" + Begin + "discoveryBtn/Label \"调查\"\n" + Begin + "moveBtn [click]\n" +
            Begin + "moveBtn/Label \"移动\"\n" + Begin + "talkBtn [click]", looks[2]);
        Assert.DoesNotContain(Talk, looks[2]);
    }

    [Fact]
    public void SearchShowsTheHotspotsWhoseConditionHoldsAndPlaysTheirClueTalk()
    {
        // Looks at the search, after hotspot 1, after its talk, after a click off the hotspots,
        // and after backing out.
        var (output, _) = GameProcess.Play(GameProcess.ToExploration + "click " + Begin + "discoveryBtn\nlook\nclick " + Search + "evidenceParent/1\nlook\n" +
            Bg + "look\nclick UI Root/MainUI/discoveryPanel\nlook\nclick UI Root/ViewBeSurePanel/CloseMask\nclick " + Search + "backDiscoveryBtn\nlook\n");
        string[] looks = output.Split("UI Root/MainUI/Bg ");
        Assert.Contains(Search + "evidenceParent/1 [click]", looks[1]);
        // Hotspot 2 appears only once hotspot 1's talk has been played.
        Assert.DoesNotContain("evidenceParent/2", looks[1]);
        Assert.Contains(Talk + "Label \"地上有一把带血的刀。\"", looks[2]);
        Assert.Contains(Search + "evidenceParent/2 [click]", looks[3]);
        // A click on the search panel itself, off any hotspot, opens the confirm panel with the
        // no-clue message, which its mask closes.
        Assert.Contains("UI Root/ViewBeSurePanel/Bg/content \"未找到任何线索\"", looks[4]);
        Assert.Contains(Begin + "talkBtn [click]", looks[5]);
        Assert.DoesNotContain(Search, looks[5]);
    }

    [Fact]
    public void TalkingToARoleShowsItsCardPaysAndPlaysItsTalk()
    {
        var (output, _) = GameProcess.Play(GameProcess.ToExploration + "click " + Begin + "talkBtn\nlook\nclick " + Roles + "sureBtn\nwait 1\nlook\n" +
            "click " + Talk + "btnBackSelectRole\nlook\n");
        string[] looks = output.Split("UI Root/MainUI/Bg ");
        Assert.Contains(Roles + "roleSprite texture:Texture/role/role_2\n" + Roles + "descBg/Label \"死者的秘书。\"\n" + Roles + "roleData/roleName \"秘书\"\n" +
            Roles + "roleData/roleAge \"23\"\n" + Roles + "roleData/roleSex \"女\"\n" + Roles + "roleData/roleBlood \"B\"\n" + Roles + "roleData/roleHigh \"165\"\n", looks[1]);
        Assert.Contains(Roles + "allBtns/秘书/gou sprite:gou", looks[1]);
        Assert.Contains(Talk + "Label \"你还想问什么？\"", looks[2]);
        Assert.Contains(Talk + "btnBackSelectRole [click]", looks[2]);
        // Back at the card after leaving the talk, energy shows 95 of 100.
        Assert.Contains(Energy + "\"95/100\"", looks[3]);
        Assert.Contains(Roles + "sureBtn [click]", looks[3]);
    }

    [Fact]
    public void MovingPaysAndPlaysTheScenesTalkOnceOrEveryTime()
    {
        // moveTo opens the move panel, picks a scene button by its index, confirms and waits 1 s;
        // index 1 is the study and 2 the hall.
        string moveTo(int scene) { return "click " + Begin + "moveBtn\nclick " + Move + "allBtns/moveBtn(Clone)[" + scene + "]\nclick " + Move + "sureBtn\nwait 1\n"; }
        var (output, _) = GameProcess.Play(GameProcess.ToExploration + "click " + Begin + "moveBtn\nlook\nclick " + Move + "backBtn\n" + FindKnife +
            "click " + Begin + "moveBtn\nclick " + Move + "allBtns/moveBtn(Clone)[2]\nlook\nclick " + Move + "sureBtn\nwait 1\nlook\n" + Bg + "look\n" +
            moveTo(2) + "look\n" + moveTo(1) + "look\n" + Bg + moveTo(2) + moveTo(1) + "look\n");
        string[] looks = output.Split("UI Root/MainUI/Bg ");
        // Before the knife is found, only the study is offered; after FindKnife the hall is button
        // 2.
        Assert.DoesNotContain("大厅", looks[1]);
        Assert.Contains(Move + "allBtns/moveBtn(Clone)/Label \"书房\"", looks[1]);
        Assert.Contains(Move + "sceneTexture texture:Texture/scene/hall\n" + Move + "descBg/Label \"宅子的大厅。\"", looks[2]);
        Assert.Contains(Talk + "Label \"大厅里空无一人。\"", looks[3]);
        Assert.Contains(Energy + "\"95/100\"", looks[3]);
        Assert.Contains(Begin + "moveBtn [click]", looks[4]);
        Assert.DoesNotContain("talkBtn", looks[4]);
        // looks[5] starts with the main background's own texture: the second move to the hall
        // keeps the hall behind it and does not replay its talk.
        Assert.StartsWith("texture:Texture/scene/hall", looks[5]);
        Assert.Contains(Energy + "\"90/100\"", looks[5]);
        Assert.DoesNotContain(Talk, looks[5]);
        Assert.Contains(Talk + "Label \"书房里还是一片狼藉。\"", looks[6]);
        Assert.Contains(Talk + "Label \"书房里还是一片狼藉。\"", looks[7]);
        // Each move costs 5: 95 for the hall, 90 for the hall again, then 85, 80 and 75 across
        // study, hall and study, while the study's talk plays on every arrival.
        Assert.Contains(Energy + "\"75/100\"", looks[7]);
    }

    [Fact]
    public void RemindAsksPaysAndShowsTheFirstMissingCluesHint()
    {
        var (output, _) = GameProcess.Play(GameProcess.ToExploration + "click UI Root/MainUI/powerSlider/remindBtn\nlook\nclick UI Root/ViewBeSurePanel/Bg/sureBtn\nwait 2\nlook\n");
        string[] looks = output.Split("UI Root/MainUI/Bg ");
        Assert.Contains("UI Root/ViewBeSurePanel/Bg/content \"线索提示需要消耗30点精力值，是否继续？\"", looks[1]);
        Assert.Contains(Energy + "\"100/100\"", looks[1]);
        // The remind asks first, then charges 30 on confirm, taking 100 to 70, and shows the hint
        // for the first clue not yet found.
        Assert.Contains("UI Root/ViewBeSurePanel/Bg/content \"书房的地上好像有什么东西在反光。\"", looks[2]);
        Assert.Contains(Energy + "\"70/100\"", looks[2]);
    }

    [Fact]
    public void InterrogationPlaysItsBannerHidesAutoAndStepsThroughTestimony()
    {
        // Drops the final wait 5, click and wait 1 from ToTestimony and puts back wait 1, look and
        // wait 4, so the banner is caught 1 s in and the same 5 s still reaches the first
        // testimony line.
        string toBanner = ToTestimony.Substring(0, ToTestimony.Length - ("wait 5\n" + Bg + "wait 1\n").Length);
        var (output, _) = GameProcess.Play(toBanner + "wait 1\nlook\nwait 4\n" + Bg + "wait 1\nlook\nclick " + Talk + "nextBtn\nwait 1\nlook\nclick " + Talk + "lastBtn\nwait 1\nlook\n");
        string[] looks = output.Split("UI Root/MainUI/Bg ");
        Assert.Contains("UI Root/MainUI/stageEffect/title/leftTexture texture:Texture/left_interrogate", looks[1]);
        Assert.Contains(Talk + "Label \"那天晚上我一直在家。\"", looks[2]);
        // On the first testimony line only next is offered; auto, fast and review are hidden
        // during testimony.
        Assert.Contains(Talk + "nextBtn [click]", looks[2]);
        Assert.DoesNotContain("lastBtn", looks[2]);
        Assert.DoesNotContain("btnAuto", looks[2]);
        Assert.DoesNotContain("btnFast", looks[2]);
        Assert.DoesNotContain("btnReview", looks[2]);
        Assert.Contains(Talk + "Label \"我根本没去过书房。\"", looks[3]);
        Assert.Contains(Talk + "lastBtn [click]", looks[3]);
        Assert.Contains(Talk + "Label \"那天晚上我一直在家。\"", looks[4]);
    }

    [Fact]
    public void QuestioningPaysAndJumpsToTheQuestionLine()
    {
        var (output, _) = GameProcess.Play(ToTestimony + "click " + Talk + "btnQuestion\nwait 1\nlook\n" + Bg + "wait 1\nlook\n");
        string[] looks = output.Split("UI Root/MainUI/Bg ");
        // Questioning costs 5, taking 100 to 95, and shows the question line; a click and 1 s
        // return to the testimony's first line.
        Assert.Contains(Talk + "Label \"有人能证明吗？\"", looks[1]);
        Assert.Contains(Energy + "\"95/100\"", looks[1]);
        Assert.Contains(Talk + "Label \"那天晚上我一直在家。\"", looks[2]);
    }

    [Fact]
    public void PresentingPaysAndJumpsToTheMatchingOrTheLastEntrysLine()
    {
        // A role is not presented: the detective's id is the knife's.
        var (output, _) = GameProcess.Play(ToTestimony + Present + "look\n" + PresentLetter + "look\n" + Bg + "wait 1\n" + Present +
            "click " + Clues + "tag/tagRole\nclick " + Clues + "rightPanel/itemRoot/1\nclick " + Clues + "leftPanel/btnShowEvidence\nwait 1\nlook\n" +
            "click " + Clues + "tag/tagevidenceItem\n" + PresentKnife + "look\n" + Bg + "look\n" + PresentLetter + "look\n");
        string[] looks = output.Split("UI Root/MainUI/Bg ");
        Assert.Contains(Clues + "leftPanel/btnShowEvidence/Label \"出示\"", looks[1]);
        Assert.Contains(Talk + "Label \"这和案子有什么关系？\"", looks[2]);
        // Showing the letter first draws the general reply and costs 5, taking 100 to 95.
        Assert.Contains(Energy + "\"95/100\"", looks[2]);
        Assert.Contains(Clues + "leftPanel/roleData/roleName \"侦探\"", looks[3]);
        // Choosing the detective from the role tab and pressing show leaves energy at 95; the
        // knife, shown next from the clue tab, costs 5 more, down to 90.
        Assert.Contains(Energy + "\"95/100\"", looks[3]);
        Assert.Contains(Talk + "Label \"一把刀能说明什么？拿出真正的证据来！\"", looks[4]);
        Assert.Contains(Energy + "\"90/100\"", looks[4]);
        Assert.DoesNotContain("btnAuto", looks[4]);
        // After the knife's reply, a click brings the panel back, ready to present again.
        Assert.Contains(Clues + "leftPanel/btnShowEvidence [click]", looks[5]);
        // The letter that drew the general reply before now draws the confession, so the reply
        // depends on the point the testimony has reached as well as on the clue.
        Assert.Contains(Talk + "Label \"……是我干的。\"", looks[6]);
    }

    [Fact]
    public void TheCluePanelListsCluesRolesAndScenesAndShowsDetails()
    {
        // Chapter 2 starts with no clue, role or scene to show.
        string data = GameProcess.NewFolder();
        // A new data folder whose prefs unlock chapters 1 and 2, so the chapter list offers
        // chapter 2.
        Directory.CreateDirectory(data);
        File.WriteAllText(Path.Combine(data, "playerprefs.dat"), "{\"ALREADYDEBLOCKINGCHAPTER\":\"1,2\"}");
        var (output, _) = GameProcess.PlayIn(data, "wait 3\nclick UI Root/ViewMainPanel/Bg/rightPanel/saveBtn\nclick UI Root/ViewChapterPanel/Bg/rightRoot/chapterItem(Clone)[2]\nclick UI Root/ViewChapterPanel/Bg/rightRoot/chapterItem(Clone)[2]\n" +
            "click UI Root/ViewBeSurePanel/Bg/sureBtn\nwait 4\nclick UI Root/MainUI/normalBtn/evidenceBtn\nlook\n");
        // With nothing to show, the clue button brings the confirm panel's no-clue message, and
        // the clue panel never opens.
        Assert.Contains("UI Root/ViewBeSurePanel/Bg/content \"没有任何线索\"", output);
        Assert.DoesNotContain("ViewEvidencePanel", output);

        // An empty tab leaves the shown tab as it was, and the arrow keys go on through its roles.
        (output, _) = GameProcess.Play(GameProcess.StartChapter1 + "click UI Root/MainUI/normalBtn/evidenceBtn\nclick " + Clues + "tag/tagevidenceItem\n" +
            "click UI Root/ViewBeSurePanel/CloseMask\nkey RightArrow\nlook\n");
        // At chapter 1's start the clue tab is empty, so after its message is closed the role tab
        // is still shown and Right moves on to the detective.
        Assert.Contains(Clues + "tag/tagRole sprite:roleTag_1", output);
        Assert.Contains(Clues + "leftPanel/desc \"事务所的侦探。\"", output);

        // The arrow keys stop at the last clue and the last role, not at the blank cells after them.
        (output, string errors) = GameProcess.Play(GameProcess.ToExploration + FindKnife + "click UI Root/MainUI/normalBtn/evidenceBtn\nlook\nkey RightArrow\nkey DownArrow\nlook\n" +
            "click " + Clues + "leftPanel/itemSprite/detailBtn\nlook\nclick UI Root/ViewDetailPanel/CloseMask\nclick " + Clues + "tag/tagScene\nlook\n" +
            "click " + Clues + "rightPanel/itemRoot/2\nlook\nclick " + Clues + "tag/tagRole\nkey DownArrow\nlook\n");
        string[] looks = output.Split("UI Root/MainUI/Bg ");
        // The clue tab opens on the photo; Right then Down land on the knife and stay there.
        Assert.Contains(Clues + "leftPanel/itemSprite texture:Texture/evidence/photo", looks[1]);
        Assert.Contains(Clues + "leftPanel/itemSprite texture:Texture/evidence/knife", looks[2]);
        Assert.Contains(Clues + "leftPanel/desc \"刀刃上有干了的血迹。\"", looks[2]);
        Assert.Contains("UI Root/ViewDetailPanel/detailTexture texture:Texture/detail/knife_detail", looks[3]);
        Assert.DoesNotContain("ViewDetailPanel", looks[4]);
        Assert.Contains(Clues + "tag/tagScene sprite:sceneTag_1", looks[4]);
        Assert.Contains(Clues + "leftPanel/sceneTexture texture:Texture/scene/office", looks[4]);
        Assert.Contains(Clues + "leftPanel/desc \"案发的书房。\"", looks[5]);
        Assert.Contains(Clues + "leftPanel/roleData/roleName \"秘书\"", looks[6]);
        // No lookup of id 0 may show in the error output from these key presses.
        Assert.DoesNotContain("未找到id为0", errors);
    }

    [Fact]
    public void TheEndingGradesUnlocksTheNextChapterAndOffersTheWaysOn()
    {
        // A kept chapter 12 neither unlocks chapter 2 nor keeps it from being unlocked.
        string data = GameProcess.NewFolder();
        Directory.CreateDirectory(data);
        File.WriteAllText(Path.Combine(data, "playerprefs.dat"), "{\"ALREADYDEBLOCKINGCHAPTER\":\"1,12\"}");
        // Replace adds a look after each click on the main panel's save button; that look prints
        // the chapter list before any main background line, so it lands in looks[0].
        var (output, _) = GameProcess.PlayIn(data, ToEnd.Replace("saveBtn\n", "saveBtn\nlook\n") + "look\nclick UI Root/ViewEndPanel/mask\nwait 3\nclick UI Root/ViewEndPanel/btnRead\nlook\n" +
            "click UI Root/ViewReadAndSavePanel/Bg/btnBack\nclick UI Root/ViewEndPanel/btnBack\nlook\nclick UI Root/ViewBeSurePanel/Bg/cancelBtn\n" +
            "click UI Root/ViewEndPanel/btnToNextChapter\nwait 4\nlook\n");
        string[] looks = output.Split("UI Root/MainUI/Bg ");
        // Chapter 2 is still unnamed at this point, although the prefs hold 12.
        Assert.Contains("UI Root/ViewChapterPanel/Bg/rightRoot/chapterItem(Clone)[2]/chapterName \"？？？\"", looks[0]);
        string end = looks[1];
        Assert.Contains("UI Root/ViewEndPanel/Bg/title \"[b]【真相大白】\"", end);
        Assert.Contains("UI Root/ViewEndPanel/Bg/gradeTexture texture:Texture/_S", end);
        Assert.Contains("UI Root/ViewEndPanel/Bg/process \"66%\"", end);
        Assert.Contains("UI Root/ViewEndPanel/Bg/accuracy \"100%\"", end);
        Assert.Contains("UI Root/ViewEndPanel/mask/Label \"秘书认了罪，案子结束了。\"", end);
        // The ending text sits on a black clickable mask; clicking it and waiting 3 s leads to the
        // read, back and next-chapter buttons clicked below.
        Assert.Contains("UI Root/ViewEndPanel/mask sprite:black [click]", end);
        Assert.Contains("UI Root/ViewReadAndSavePanel/topleft/title sprite:read_title", looks[2]);
        // Back asks before leaving for the main screen; cancel keeps the ending panel, so the
        // next-chapter button can still be pressed.
        Assert.Contains("UI Root/ViewBeSurePanel/Bg/content \"确定返回主界面吗？\"", looks[3]);
        Assert.Contains(Talk + "Label \"一年后，又一封委托信寄到了事务所。\"", looks[4]);
        Assert.Contains(Energy + "\"90/100\"", looks[4]);

        (output, _) = GameProcess.PlayIn(data, "wait 3\nclick UI Root/ViewMainPanel/Bg/rightPanel/saveBtn\nlook\n");
        Assert.Contains("UI Root/ViewChapterPanel/Bg/rightRoot/chapterItem(Clone)[2]/chapterName \"新的委托\"", output);
        // A second run in the same folder finds chapter 2 named, and the prefs keep 1 and 12 with
        // 2 appended after them.
        Assert.Contains("\"1,12,2\"", File.ReadAllText(Path.Combine(data, "playerprefs.dat")));
    }
}
