/*
 * Runs the built game on scripted waits, clicks and looks through GameProcess.Play and checks
 * chapter 1's dialogue screen in the text that the looks print. Each test splits that output at
 * the main background's line and asserts on the pieces in order. Several tests start from
 * ToChoice, the walk to the first choice, so a change to the opening lines, cards or clue moves
 * all of them.
 */
using Xunit;

/// <summary>Chapter 1's dialogue stage, played through the built program.</summary>
public class DialogueJobTests
{
    /// <summary>
    /// Path prefixes for the talk box, the portrait slots and the choice buttons; a choice's path
    /// is Choose plus its number, as in chooseBtn2.
    /// </summary>
    const string Talk = "UI Root/MainUI/notChoose/talk/";
    const string Roles = "UI Root/MainUI/notChoose/role/";
    const string Choose = "UI Root/MainUI/btnChoose/moveParent/chooseBtn";
    const string Next = GameProcess.Next;
    /// <summary>From the start to the first choice (line 1006), past the role card and the clue.</summary>
    const string ToChoice = GameProcess.StartChapter1 + Next + Next + Next + "click UI Root/MainUI/rolePresentMask\nwait 1\n" + Next +
        "click UI Root/ViewGetEvidencePanel/Bg/btnSure\nwait 1\n" + Next + Next;

    [Fact]
    public void LinesFadeInRollCompleteOnAClickAndGoOnWithTheirSpeakers()
    {
        // Picks chapter 1 and confirms, looks 0.5 s in, then after 3 s clicks the background three
        // times with a look after each, giving looks[1] to looks[4].
        var (output, _) = GameProcess.Play("wait 3\nclick UI Root/ViewMainPanel/Bg/rightPanel/saveBtn\n" +
            "click UI Root/ViewChapterPanel/Bg/rightRoot/chapterItem(Clone)[1]\nclick UI Root/ViewBeSurePanel/Bg/sureBtn\nwait 0.5\nlook\nwait 3\n" +
            "click UI Root/MainUI/Bg\nlook\nclick UI Root/MainUI/Bg\nlook\nclick UI Root/MainUI/Bg\nlook\n");
        // Each look prints the main background's line, so each piece starts with that node's
        // attributes and looks[0] is what came before the first look.
        string[] looks = output.Split("UI Root/MainUI/Bg ");
        Assert.Contains("UI Root/MainUI/GradualChangeMask sprite:black", looks[1]);
        // At 0.5 s the screen is still black and the narrator's label is empty.
        Assert.Contains(Talk + "Label \"\"", looks[1]);
        Assert.Contains(Talk + "roleName \"旁白\"", looks[1]);
        // After the first click the detective's line has rolled only its first clause.
        Assert.Contains(Talk + "Label \"那天的敲门声，\"", looks[2]);
        Assert.Contains(Talk + "roleName \"侦探\"", looks[2]);
        // A click on a rolling line completes it instead of moving on.
        Assert.Contains(Talk + "Label \"那天的敲门声，我至今还记得。\"", looks[3]);
        // The short black takes 0.8 s of the second, so the line has rolled for 0.2 s only.
        Assert.Contains(Talk + "Label \"侦探先\"", looks[4]);
        Assert.Contains(Talk + "roleName \"秘书\"", looks[4]);
    }

    [Fact]
    public void PortraitsEnterSwapAndTheSilentOneIsDarkened()
    {
        var (output, _) = GameProcess.Play(ToChoice + "click " + Choose + "2\nwait 1\nlook\n" + Next + "look\n" + Next + "look\n");
        string[] looks = output.Split("UI Root/MainUI/Bg ");
        Assert.Contains(Roles + "shakeParent_1/role_1 texture:Texture/role/hero", looks[1]);
        Assert.DoesNotContain("role_2", looks[1]);
        Assert.DoesNotContain("rolemask", looks[1]);
        // The right portrait is the darkened one here: its rolemask child carries its own texture,
        // and Contains with embedded newlines needs these lines in this order with nothing
        // between.
        Assert.Contains(Roles + "shakeParent_1/role_1 texture:Texture/role/suspect\n" + Roles + "shakeParent_1/role_1/face sprite:suspect_angry\n" +
            Roles + "shakeParent_2/role_2 texture:Texture/role/hero\n" + Roles + "shakeParent_2/role_2/rolemask texture:Texture/role/hero\n", looks[2]);
        Assert.Contains(Talk + "roleName \"秘书\"", looks[2]);
        // One line on, the two textures trade slots and the mask follows the right slot.
        Assert.Contains(Roles + "shakeParent_1/role_1 texture:Texture/role/hero\n" + Roles + "shakeParent_2/role_2 texture:Texture/role/suspect\n" +
            Roles + "shakeParent_2/role_2/rolemask texture:Texture/role/suspect\n", looks[3]);
    }

    [Fact]
    public void RoleAndSceneIntroductionCardsOpenOnTheNextClickAndCloseOnAClick()
    {
        var (output, _) = GameProcess.Play(GameProcess.StartChapter1 + Next + Next + Next + "look\nclick UI Root/MainUI/rolePresentMask\nwait 1\nlook\n" +
            "click UI Root/MainUI/Bg\nclick UI Root/ViewGetEvidencePanel/Bg/btnSure\n" + Next + Next + "click " + Choose + "2\nwait 1\n" + Next + Next + Next +
            "look\nclick UI Root/MainUI/scenePresentMask\nwait 1\nlook\n");
        string[] looks = output.Split("UI Root/MainUI/Bg ");
        // The role card appears clickable after the third advance; closing it brings back the talk
        // box with the next line.
        Assert.Contains("UI Root/MainUI/rolePresentMask texture:Texture/role/intro_2 [click]", looks[1]);
        Assert.DoesNotContain("rolePresentMask", looks[2]);
        Assert.Contains(Talk + "Label \"侦探先生，我的老板死了！\"", looks[2]);
        Assert.Contains("UI Root/MainUI/scenePresentMask texture:Texture/scene/office_present [click]", looks[3]);
        Assert.DoesNotContain(Talk, looks[3]);
        Assert.DoesNotContain("scenePresentMask", looks[4]);
        Assert.Contains(Talk + "Label \"事务所里安静了下来。\"", looks[4]);
    }

    [Fact]
    public void ClueIconsPicturesAndLeadLinesShowAndHide()
    {
        var (output, _) = GameProcess.Play(GameProcess.StartChapter1 + Next + Next + Next + "click UI Root/MainUI/rolePresentMask\nwait 1\n" + Next +
            "look\nclick UI Root/ViewGetEvidencePanel/Bg/btnSure\nwait 1\n" + Next + "look\n" + Next + "look\n");
        string[] looks = output.Split("UI Root/MainUI/Bg ");
        Assert.Contains("UI Root/MainUI/notChoose/smallEvidenceSp sprite:photo", looks[1]);
        Assert.Contains(Talk + "roleName \"？？？\"", looks[1]);
        // The large picture replaces both the small icon and the talk box until the next advance.
        Assert.Contains("UI Root/MainUI/Bg/showTexture texture:Texture/detail/photo_big", looks[2]);
        Assert.DoesNotContain("smallEvidenceSp", looks[2]);
        Assert.DoesNotContain(Talk, looks[2]);
        Assert.DoesNotContain("showTexture", looks[3]);
        Assert.Contains(Talk + "Label \"您打算怎么办？\"", looks[3]);
    }

    [Fact]
    public void ChoicesAreTickedAndFavourOpensTheThirdOne()
    {
        var (output, _) = GameProcess.Play(ToChoice + "look\nclick " + Choose + "1\nwait 1\nlook\n" + Next + "look\n");
        string[] looks = output.Split("UI Root/MainUI/Bg ");
        Assert.Contains(Choose + "2/Label \"明天再说\"", looks[1]);
        Assert.DoesNotContain("chooseBtn3", looks[1]);
        Assert.DoesNotContain(Choose, looks[2]);
        Assert.Contains(Talk + "Label \"别担心，我会查清真相。\"", looks[2]);
        // Back at the choice after choice 1's branch has played, choice 1 carries its tick and the
        // third choice now shows.
        Assert.Contains(Choose + "1/gou sprite:gou", looks[3]);
        Assert.DoesNotContain(Choose + "2/gou", looks[3]);
        Assert.Contains(Choose + "3/Label \"去现场\"", looks[3]);
    }

    [Fact]
    public void AGrantedClueOpensItsPanelAndIsKept()
    {
        // The clue panel shows the clue's text and closes on its confirm button, and the clue then
        // has a cell in the clue list opened from the main screen.
        var (output, _) = GameProcess.Play(GameProcess.StartChapter1 + Next + Next + Next + "click UI Root/MainUI/rolePresentMask\nwait 1\n" + Next +
            "look\nclick UI Root/ViewGetEvidencePanel/Bg/btnSure\nlook\nclick UI Root/MainUI/normalBtn/evidenceBtn\nlook\n");
        string[] looks = output.Split("UI Root/MainUI/Bg ");
        Assert.Contains("UI Root/ViewGetEvidencePanel/Bg/desc \"秘书拍下的书房照片。\"", looks[1]);
        Assert.DoesNotContain("ViewGetEvidencePanel", looks[2]);
        Assert.Contains("UI Root/ViewEvidencePanel/Bg/rightPanel/itemRoot/4/sprite sprite:photo", looks[3]);
    }

    [Fact]
    public void AutoAndFastAdvanceUntilABackgroundClickStopsThem()
    {
        // Turns auto on at the start and stops it with a background click, then walks to choice 2
        // and turns fast on before looks[3].
        var (output, _) = GameProcess.Play(GameProcess.StartChapter1 + "click " + Talk + "btnAuto\nlook\nclick UI Root/MainUI/Bg\nwait 5\nlook\n" +
            Next + Next + "click UI Root/MainUI/rolePresentMask\nwait 1\n" + Next + "click UI Root/ViewGetEvidencePanel/Bg/btnSure\nwait 1\n" + Next + Next +
            "click " + Choose + "2\nwait 1\nclick " + Talk + "btnFast\nlook\n");
        string[] looks = output.Split("UI Root/MainUI/Bg ");
        Assert.Contains(Talk + "btnAuto/select sprite:select", looks[1]);
        Assert.Contains(Talk + "Label \"那天的敲门声\"", looks[1]);
        Assert.DoesNotContain("btnAuto/select", looks[2]);
        // After the stopping click and 5 s more, the line is complete but has not moved on, and
        // auto's mark is gone.
        Assert.Contains(Talk + "Label \"那天的敲门声，我至今还记得。\"", looks[2]);
        // Three lines in a second, up to the scene card, which stops it.
        Assert.Contains("UI Root/MainUI/scenePresentMask", looks[3]);
        // The card test above needs three advances after choice 2 to reach this card; fast reaches
        // it unaided, and its selected mark is gone when it stops.
        Assert.DoesNotContain("btnFast/select", looks[3]);
    }

    [Fact]
    public void ReviewListsTheLastLinesWithSpeakersAndBackClosesIt()
    {
        var (output, _) = GameProcess.Play(ToChoice + "click " + Talk + "btnReview\nlook\nclick UI Root/ViewReviewPanel/Bg/reviewBackBtn\nlook\n");
        string[] looks = output.Split("UI Root/MainUI/Bg ");
        // At the first choice the review holds three items, each speaker name followed at once by
        // its line.
        Assert.Contains("/reviewItem1/roleName \"旁白\"\nUI Root/ViewReviewPanel/Bg/itemroot/reviewItem1/Label \"深夜，事务所的灯还亮着。\"\n" +
            "UI Root/ViewReviewPanel/Bg/itemroot/reviewItem2/roleName \"秘书\"\nUI Root/ViewReviewPanel/Bg/itemroot/reviewItem2/Label \"这是现场的照片，请您收下。\"\n" +
            "UI Root/ViewReviewPanel/Bg/itemroot/reviewItem3/roleName \"？？？\"", looks[1]);
        Assert.DoesNotContain("reviewItem4", looks[1]);
        Assert.DoesNotContain("ViewReviewPanel", looks[2]);
    }
}
