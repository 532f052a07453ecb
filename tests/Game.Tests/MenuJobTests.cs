/*
 * Plays the in-game menu, save slots, settings and energy through separate runs of the built
 * program and reads what each look prints. Tests that check what is kept run twice on one data
 * folder through GameProcess.PlayIn. Between runs, SetPrefs edits the kept playerprefs.dat to set
 * the stored energy and last save time. The output is often split on a line that every look
 * prints, so each part holds the screen of one look.
 */
using System;
using System.IO;
using Xunit;

/// <summary>The in-game menu, saves, settings and energy, played through the built program.</summary>
public class MenuJobTests
{
    const string Menu = "click UI Root/MainUI/normalBtn/menuBtn\n";
    const string Sure = "click UI Root/ViewBeSurePanel/Bg/sureBtn\n";
    const string Content = "UI Root/ViewBeSurePanel/Bg/content ";
    /// <summary>
    /// Slot indexes count from 1, and slot 1 holds the auto save, which cannot be overwritten, so
    /// manual saves go to slot 2 and up.
    /// </summary>
    const string Slot = "UI Root/ViewReadAndSavePanel/Bg/uiItemRoot/storeItem(Clone)";
    const string Settings = "UI Root/ViewSettingPanel/Bg/changeGroup/";
    const string Energy = "UI Root/MainUI/powerSlider/powerSlider/Label ";
    /// <summary>
    /// Waits for the title, then opens the load list.
    /// </summary>
    const string Continue = "wait 3\nclick UI Root/ViewMainPanel/Bg/rightPanel/continue\n";

    /// <summary>
    /// Replaces one key in the kept preferences file. The value is wrapped in a JSON array and read
    /// back out, so that bare numbers and quoted strings both parse as one JsonData value.
    /// </summary>
    static void SetPrefs(string data, string key, string json)
    {
        string file = Path.Combine(data, "playerprefs.dat");
        LitJson.JsonData prefs = LitJson.JsonMapper.ToObject(File.ReadAllText(file));
        prefs[key] = LitJson.JsonMapper.ToObject("[" + json + "]")[0];
        File.WriteAllText(file, prefs.ToJson());
    }

    [Fact]
    public void MenuStopsAutoClosesOnAClickBesideItAndReturnsToTheTitle()
    {
        var (output, _) = GameProcess.Play(GameProcess.StartChapter1 + "click UI Root/MainUI/notChoose/talk/btnAuto\nlook\n" + Menu + "look\n" +
            "click UI Root/MainMenuPanel/mask\nlook\n" + Menu + "click UI Root/MainMenuPanel/Bg/btnBackStart\nlook\n" + Sure + "wait 3\nlook\n");
        // Each look prints the MainUI background line first, which gives these parts. looks[1]
        // comes after auto is turned on, looks[2] with the menu open and looks[3] after the click
        // beside the menu. looks[4] runs to the end of the output, so it holds both the confirm
        // text and the title.
        string[] looks = output.Split("UI Root/MainUI/Bg ");
        Assert.Contains("btnAuto/select sprite:select", looks[1]);
        Assert.Contains("UI Root/MainMenuPanel/Bg/btnSave [click]", looks[2]);
        // Opening the menu turned auto off.
        Assert.DoesNotContain("btnAuto/select", looks[2]);
        Assert.DoesNotContain("MainMenuPanel", looks[3]);
        Assert.Contains(Content + "\"确定返回主界面吗？\"", looks[4]);
        Assert.Contains("UI Root/ViewMainPanel/Bg/rightPanel/continue [click]", looks[4]);
    }

    [Fact]
    public void SavingAsksSavesOverwritesAndDeletesButNeverTheAutoSlot()
    {
        // Slot 2 is saved, then clicked again to be asked about overwriting, which is cancelled.
        // Slot 1 is then refused, and slot 2 is deleted.
        var (output, _) = GameProcess.Play(GameProcess.StartChapter1 + Menu + "click UI Root/MainMenuPanel/Bg/btnSave\nlook\n" +
            "click " + Slot + "[2]\nlook\n" + Sure + "look\nclick UI Root/ViewBeSurePanel/CloseMask\n" +
            "click " + Slot + "[2]\nlook\nclick UI Root/ViewBeSurePanel/Bg/cancelBtn\nclick " + Slot + "[1]\nlook\nclick UI Root/ViewBeSurePanel/CloseMask\n" +
            "click " + Slot + "[2]/bg/delete\nlook\n" + Sure + "look\n");
        Assert.Contains(Slot + "[2]/noneSave \"空存档\"", output);
        Assert.Contains(Content + "\"是否存档？\"", output);
        Assert.Contains(Content + "\"存档成功\"", output);
        Assert.Contains(Slot + "[2]/bg/chapter \"第一章\"", output);
        Assert.Contains(Slot + "[2]/bg/name \"书房疑案\"", output);
        Assert.Contains(Slot + "[2]/bg/sceneName \"事务所\"", output);
        Assert.Contains(Slot + "[2]/bg/saveTime/Label \"" + DateTime.Now.ToString("yyyy年MM月dd日") + "\"", output);
        // Only the first digit of the seconds is matched, since under ten seconds of play pass
        // before the save.
        Assert.Contains(Slot + "[2]/bg/playTime/Label \"00:00:0", output);
        Assert.Contains(Content + "\"是否[ff3d48]覆盖[-]当前存档？\"", output);
        Assert.Contains(Content + "\"自动存档不能被覆盖\"", output);
        Assert.Contains(Content + "\"是否[ff3d48]删除[-]这个存档？\"", output);
        // The last look ends on slot 4, whose title carries the number 3 because slot 1 is the
        // auto slot. This shows the final listing reached every slot.
        Assert.EndsWith(Slot + "[4]/title/Label \"存档3\"\n", output);
        // Only the last listing, from its slot 1 onward, is searched, so an empty slot 2 there
        // shows that the delete took effect.
        Assert.Contains(Slot + "[2]/noneSave", output.Substring(output.LastIndexOf(Slot + "[1]")));
    }

    [Fact]
    public void LoadingResumesTheSavedStageAndCluesFromTheTitleAndTheMenu()
    {
        string data = GameProcess.NewFolder();
        // The first run reaches the search of the study and saves into slot 2. The second run on
        // the same folder loads it.
        GameProcess.PlayIn(data, GameProcess.ToExploration + Menu + "click UI Root/MainMenuPanel/Bg/btnSave\nclick " + Slot + "[2]\n" + Sure);
        var (output, _) = GameProcess.PlayIn(data, Continue + "click " + Slot + "[3]\nlook\nclick UI Root/ViewBeSurePanel/CloseMask\n" +
            "click " + Slot + "[2]\nlook\n" + Sure + "wait 4\nlook\nclick UI Root/MainUI/normalBtn/evidenceBtn\nlook\nclick UI Root/ViewEvidencePanel/Bg/btnBack\n" +
            Menu + "click UI Root/MainMenuPanel/Bg/btnReadStore\nclick " + Slot + "[2]\nlook\n");
        // Slot 3 was never saved, so picking it only gives the empty notice.
        Assert.Contains(Content + "\"该存档为空\"", output);
        Assert.Contains(Content + "\"从这个存档开始游戏吗？\"", output);
        // The loaded game is back in the study at the search stage and still holds the photo clue.
        Assert.Contains("UI Root/MainUI/Bg texture:Texture/scene/study", output);
        Assert.Contains("UI Root/MainUI/beginDiscovery/discoveryBtn [click]", output);
        Assert.Contains("texture:Texture/evidence/photo", output);
        // Loading from the menu during play asks with its own confirm text, which differs from the
        // one used on the title.
        Assert.Contains(Content + "\"是否从这个记录开始玩？所有未保存的记录都会消失。\"", output);
    }

    [Fact]
    public void LeavingTheMainScreenAndQuittingWriteTheAutoSlot()
    {
        string data = GameProcess.NewFolder();
        // Going back to the title writes the auto slot, which the next run sees as slot 1's scene.
        GameProcess.PlayIn(data, GameProcess.StartChapter1 + Menu + "click UI Root/MainMenuPanel/Bg/btnBackStart\n" + Sure + "wait 3\n");
        var (left, _) = GameProcess.PlayIn(data, Continue + "look\n");
        Assert.Contains(Slot + "[1]/bg/sceneName \"事务所\"", left);

        data = GameProcess.NewFolder();
        // The terminal's quit command writes the auto slot as well, this time with the study
        // scene.
        GameProcess.PlayIn(data, GameProcess.ToExploration + "quit\n");
        var (quit, _) = GameProcess.PlayIn(data, Continue + "look\n");
        Assert.Contains(Slot + "[1]/bg/sceneName \"书房\"", quit);
    }

    [Fact]
    public void SettingsAreKeptReadBackAndSetTheNextLinesSpeed()
    {
        string data = GameProcess.NewFolder();
        // Play speed is set to 0, and there is no wait after the background clicks, so the new
        // line shows only its first character.
        var (output, _) = GameProcess.PlayIn(data, GameProcess.StartChapter1 + Menu + "click UI Root/MainMenuPanel/Bg/btnSetting\n" +
            "slide " + Settings + "changeMainAudio/slider 0.2\nslide " + Settings + "changeEffectAudio/slider 0.9\n" +
            "slide " + Settings + "changePlaySpeed/slider 0\nslide " + Settings + "changeTalkBgAlpha/slider 0.4\n" +
            "click UI Root/ViewSettingPanel/Bg/btnBack\nclick UI Root/MainMenuPanel/mask\n" +
            "click UI Root/MainUI/Bg\nclick UI Root/MainUI/Bg\nclick UI Root/MainUI/Bg\nlook\n");
        Assert.Contains("UI Root/MainUI/notChoose/talk/Label \"侦\"", output);
        (output, _) = GameProcess.PlayIn(data, "wait 3\nclick UI Root/ViewMainPanel/Bg/rightPanel/setting\nlook\n");
        Assert.Contains(Settings + "changeMainAudio/slider value:0.2", output);
        Assert.Contains(Settings + "changeEffectAudio/slider value:0.9", output);
        // The newline makes the match require exactly 0, not a longer number that starts with 0.
        Assert.Contains(Settings + "changePlaySpeed/slider value:0\n", output);
        Assert.Contains(Settings + "changeTalkBgAlpha/slider value:0.4", output);
    }

    [Fact]
    public void EnergyPaysAnimatesRefusesRecoversAndIsKept()
    {
        string data = GameProcess.NewFolder();
        var (output, errors) = GameProcess.PlayIn(data, GameProcess.ToExploration + "look\nclick UI Root/MainUI/powerSlider/remindBtn\n" + Sure +
            "look\nwait 2\nlook\nwait 300\nlook\nclick UI Root/MainUI/powerSlider/remindBtn\n" + Sure + "click UI Root/MainUI/addpower\nwait 2\nlook\n");
        // Splitting on the energy label puts each look's value at the start of its part.
        string[] looks = output.Split(Energy);
        Assert.StartsWith("\"100/100\"", looks[1]);
        Assert.DoesNotMatch("^\"(100|70)/100\"", looks[2]);
        Assert.StartsWith("\"70/100\"", looks[3]);
        // Waiting 300 seconds brought back one point, from 70 to 71.
        Assert.StartsWith("\"71/100\"", looks[4]);
        // The video watched while the cost is still running down is kept.
        Assert.StartsWith("\"71/100\"", looks[5]);
        Assert.Contains("android: PlayRewardVideo", errors);

        string load = Continue + "click " + Slot + "[1]\n" + Sure + "wait 4\nlook\n";
        (output, _) = GameProcess.PlayIn(data, load);
        // The load finds the kept 71, not a value reset to 100.
        Assert.Contains(Energy + "\"71/100\"", output);

        // Ten hours away from 84 regains no more than up to the maximum.
        SetPrefs(data, "POWERVALUE", "84");
        // The last save time is kept as a quoted string of Unix milliseconds.
        SetPrefs(data, "LASTSAVESERVERTIME", "\"" + (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 36000 * 1000L) + "\"");
        (output, _) = GameProcess.PlayIn(data, load);
        Assert.Contains(Energy + "\"100/100\"", output);

        SetPrefs(data, "POWERVALUE", "10");
        // 1000 seconds at one point per 300 seconds gives 3 whole points, so 10 becomes 13. That
        // is below the cost of 30, so the remind shows the not-enough notice.
        SetPrefs(data, "LASTSAVESERVERTIME", "\"" + (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 1000 * 1000) + "\"");
        (output, _) = GameProcess.PlayIn(data, load + "click UI Root/MainUI/powerSlider/remindBtn\n" + Sure + "look\n" + Sure + "wait 1\nlook\n");
        looks = output.Split(Energy);
        Assert.StartsWith("\"13/100\"", looks[1]);
        Assert.Contains(Content + "\"当前精力值不足，[ff0000]观看广告[-]可恢复体力\"", looks[2]);
        Assert.Contains("UI Root/ViewBeSurePanel/Bg/sureBtn/Label \"[b]看广告\"", looks[2]);
        // Sure on that notice plays the reward video, which adds 30, so 13 becomes 43.
        Assert.StartsWith("\"43/100\"", looks[3]);
    }

    [Fact]
    public void ConfirmButtonsRunTheirActionsAndANoticeClosesOnAClickBesideIt()
    {
        var (output, _) = GameProcess.Play(GameProcess.StartChapter1 + Menu + "click UI Root/MainMenuPanel/Bg/btnBackStart\n" +
            "click UI Root/ViewBeSurePanel/Bg/cancelBtn\nwait 3\nlook\nclick UI Root/MainMenuPanel/Bg/btnBackStart\n" + Sure + "wait 3\n" +
            "click UI Root/ViewMainPanel/Bg/rightPanel/continue\nclick " + Slot + "[3]\nlook\nclick UI Root/ViewBeSurePanel/CloseMask\nlook\n");
        // The split is on the title's save button. looks[0] is the menu after cancel, with no
        // confirm panel left. looks[1] holds the empty-slot notice, which has no sure button.
        // looks[2] comes after the click beside the notice closed it.
        string[] looks = output.Split("UI Root/ViewMainPanel/Bg/rightPanel/saveBtn [click]");
        Assert.Contains("UI Root/MainMenuPanel/Bg/btnBackStart [click]", looks[0]);
        Assert.DoesNotContain("ViewBeSurePanel", looks[0]);
        Assert.Contains(Content + "\"该存档为空\"", looks[1]);
        Assert.DoesNotContain("ViewBeSurePanel/Bg/sureBtn", looks[1]);
        Assert.DoesNotContain("ViewBeSurePanel", looks[2]);
    }
}
