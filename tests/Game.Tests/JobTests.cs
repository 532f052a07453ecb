/*
 * Drives the built program as a separate process through GameProcess by sending text commands. It
 * checks the screen that each look prints on standard output and the platform calls logged on
 * standard error. Each test gets a new data folder, so nothing carries over between tests.
 */
using Xunit;

/// <summary>The jobs, played through the built program's terminal.</summary>
public class JobTests
{
    const string Title = "UI Root/ViewMainPanel/Bg/rightPanel/";
    const string Chapters = "UI Root/ViewChapterPanel/Bg/rightRoot/";

    [Fact]
    public void StartReachesTheTitleWithTheAdCalls()
    {
        var (output, errors) = GameProcess.Play("look\nwait 3\nlook\n");
        // The first look comes before the 3-second wait, and the title's background line appears
        // once, so the split leaves two parts. Before that line the title is not shown yet; after
        // it, the save button takes clicks.
        string[] parts = output.Split("UI Root/ViewMainPanel/Bg/mainBg ");
        Assert.Equal(2, parts.Length);
        Assert.DoesNotContain("ViewMainPanel", parts[0]);
        Assert.Contains(Title + "saveBtn [click]", parts[1]);
        Assert.Contains(Title + "continue/Label \"继续游戏\"", output);
        Assert.Contains(Title + "contactus \"联系我们\"", output);
        Assert.DoesNotContain("moregamesbtn", output);
        Assert.Contains("android: PlayBanner", errors);
        Assert.Contains("android: PlayNative2", errors);
    }

    [Fact]
    public void ChannelDecidesTheMoreGamesAndContactButtons()
    {
        // Channel 1 is sent to AdManager before the title appears, which makes the more-games
        // button show and pass its click to the platform. Channel 3 hides the contact button.
        var (oppo, errors) = GameProcess.Play("send AdManager GetChannel 1\nwait 3\nlook\nclick UI Root/ViewMainPanel/Bg/leftBg/moregamesbtn\n");
        Assert.Contains("UI Root/ViewMainPanel/Bg/leftBg/moregamesbtn [click]", oppo);
        Assert.Contains("android: MoreGames", errors);
        var (mi, _) = GameProcess.Play("send AdManager GetChannel 3\nwait 3\nlook\n");
        Assert.DoesNotContain("contactus", mi);
    }

    [Fact]
    public void ChapterPickerStartsTheFirstLine()
    {
        // Chapter 2 is clicked first only to see it refused. Chapter 1 then opens the confirm
        // panel, and sure starts its first line.
        var (output, _) = GameProcess.Play(
            "wait 3\nclick " + Title + "saveBtn\nlook\n" +
            "click " + Chapters + "chapterItem(Clone)[2]\n" +
            "click " + Chapters + "chapterItem(Clone)[1]\nlook\n" +
            "click UI Root/ViewBeSurePanel/Bg/sureBtn\nwait 4\nlook\n");
        Assert.Contains(Chapters + "chapterItem(Clone)[1]/chapterName \"书房疑案\"", output);
        Assert.Contains(Chapters + "chapterItem(Clone)[2]/chapterName \"？？？\"", output);
        Assert.Contains("refused: " + Chapters + "chapterItem(Clone)[2] takes no clicks", output);
        Assert.Contains("UI Root/ViewBeSurePanel/Bg/content \"确定从此章节开始游戏吗？\"", output);
        Assert.Contains("UI Root/MainUI/Bg texture:Texture/scene/office [click]", output);
        Assert.Contains("UI Root/MainUI/notChoose/talk/Label \"深夜，事务所的灯还亮着。\"", output);
        Assert.Contains("UI Root/MainUI/notChoose/talk/roleName \"旁白\"", output);
    }

    [Fact]
    public void ContinueAndSettingsOpenTheirPanels()
    {
        var (output, _) = GameProcess.Play(
            "wait 3\nclick " + Title + "continue\nlook\nclick UI Root/ViewReadAndSavePanel/Bg/btnBack\n" +
            "click " + Title + "setting\nlook\n");
        Assert.Contains("UI Root/ViewReadAndSavePanel/topleft/title sprite:read_title", output);
        // On a new data folder, the play-speed slider starts at 0.5.
        Assert.Contains("UI Root/ViewSettingPanel/Bg/changeGroup/changePlaySpeed/slider value:0.5", output);
    }

    [Fact]
    public void EscapeQuitsTheGame()
    {
        var (output, errors) = GameProcess.Play("wait 3\nkey Escape\nlook\n");
        Assert.Contains("android: Quit", errors);
        // Escape quits before the look runs, so nothing at all is printed.
        Assert.Equal("", output);
    }
}
