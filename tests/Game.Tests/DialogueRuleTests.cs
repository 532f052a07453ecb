/*
 * Puts chapter 1's data on chosen line ids and calls the main screen's ReadData directly to check
 * what a line does to portraits, tint, alignment, shakes, music, choices, clues and auto modes.
 * Engine.Run advances engine time so that tweens can be caught midway or finished. The screen and
 * the game data carry over from one Show to the next, so each check depends on the lines shown
 * before it, and the "game" collection keeps xUnit from running these tests in parallel with each
 * other.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules a line applies to the main screen, checked on the screen chapter 1 opened.</summary>
[Collection("game")]
public class DialogueRuleTests
{
    static ViewMainUI Main { get { return ViewMainUI.instance; } }

    /// <summary>Shows LINE on the main screen as the line after the one shown now.</summary>
    static GameItemData Show(int line)
    {
        GameItemData data = Singleton<GameLogic>.Instance.curGameDataItem;
        // ReadData shows the line that talkId names, so the id is set before the call.
        data.talkId = line;
        Main.ReadData();
        return data;
    }

    [Fact]
    public void AlignmentTintAndEveryShakeKindReturnToPlace()
    {
        GameFixture.Fresh(1001);
        Main.ReadData();
        Engine.Run(1.2f);
        Show(1002);
        Assert.Equal(NGUIText.Alignment.Center, Main.talkLabel.alignment);
        Assert.Equal(new Color(0.5058824f, 0f, 0f), Main.mainBg.color);
        Transform left = Main.transform.Find("notChoose/role/shakeParent_1");
        Transform right = Main.transform.Find("notChoose/role/shakeParent_2");
        foreach (int line in new[] { 1002, 1121, 1122, 1003 })
        {
            Show(line);
            // Positions are sampled 0.5 s into the shake and must all be back at rest by 1.1 s.
            Engine.Run(0.5f);
            Vector3[] moving = { left.localPosition, right.localPosition, Main.mainBg.transform.localPosition, Main.talkBg.transform.localPosition };
            Engine.Run(0.6f);
            Assert.Equal(ShakeResetPosition.role_1Pos, left.localPosition);
            Assert.Equal(ShakeResetPosition.role_2Pos, right.localPosition);
            Assert.Equal(ShakeResetPosition.mainBgPos, Main.mainBg.transform.localPosition);
            Assert.Equal(ShakeResetPosition.talkPos, Main.talkBg.transform.localPosition);
            int shake = Singleton<TalkSystem>.Instance.GetDataById(line).shake;
            // The three checks fix the shake kinds: 1 moves the left portrait only, 2 the right
            // only, 3 both portraits, and 4 both plus the background.
            Assert.Equal(shake != 2, moving[0] != ShakeResetPosition.role_1Pos);
            Assert.Equal(shake >= 2, moving[1] != ShakeResetPosition.role_2Pos);
            Assert.Equal(shake == 4, moving[2] != ShakeResetPosition.mainBgPos);
        }
        // After 1003, the centring and tint set by 1002 are back to left and white.
        Assert.Equal(NGUIText.Alignment.Left, Main.talkLabel.alignment);
        Assert.Equal(Color.white, Main.mainBg.color);
    }

    [Fact]
    public void MusicChangesOnlyWithTheLinesMusicAndEffectsPlayOnTheirLine()
    {
        AudioManager audio = MonoSingleton<AudioManager>.Instance;
        GameFixture.Fresh(1123);
        Main.ReadData();
        // With the clip cleared, any music set by 1124 would show here.
        audio.mainSource.clip = null;
        Show(1124);
        Assert.Null(audio.mainSource.clip);
        Show(1122);
        Engine.Run(1.1f);
        Assert.Equal("Audio/bgm_sad", audio.mainSource.clip.name);
        Show(1002);
        // The door effect is already playing on the call that shows 1002, while the music is
        // checked only after 1.1 s.
        Assert.Contains(audio.effectAudioSources, s => s.isPlaying && s.clip.name == "Audio/door");
        Engine.Run(1.1f);
        Assert.Equal("Audio/bgm_case", audio.mainSource.clip.name);
        // Playing a line again plays its own music: no line's music is changed by the one after it.
        Show(1122);
        Engine.Run(1.1f);
        Assert.Equal("Audio/bgm_sad", audio.mainSource.clip.name);
    }

    [Fact]
    public void PortraitsEnterFromTheSideSwapPlacesAndFaceTheirWay()
    {
        GameFixture.Fresh(1001);
        Main.ReadData();
        Engine.Run(1.2f);
        Show(1121);
        // 1121 brings the left portrait from its hidden place to its slot's origin within 0.4 s.
        Assert.Equal(RolePosition.role_1_hidepos, Main.role_1.transform.localPosition);
        Engine.Run(0.4f);
        Assert.Equal(Vector3.zero, Main.role_1.transform.localPosition);
        Show(1122);
        // The portrait entering on 1122 starts at the left place, and both end turned 180 degrees
        // about y.
        Assert.Equal(RolePosition.role_1_pos, Main.role_2.transform.localPosition);
        Engine.Run(0.4f);
        Assert.Equal((RolePosition.role_1_pos, RolePosition.role_2_pos), (Main.role_1.transform.localPosition, Main.role_2.transform.localPosition));
        Assert.Equal((new Vector3(0, 180, 0), new Vector3(0, 180, 0)), (Main.role_1.transform.localEulerAngles, Main.role_2.transform.localEulerAngles));
        Show(1123);
        // 1123 starts the two at each other's places; 0.4 s later they are back in their own and
        // unturned.
        Assert.Equal((RolePosition.role_2_pos, RolePosition.role_1_pos), (Main.role_1.transform.localPosition, Main.role_2.transform.localPosition));
        Engine.Run(0.4f);
        Assert.Equal((RolePosition.role_1_pos, RolePosition.role_2_pos), (Main.role_1.transform.localPosition, Main.role_2.transform.localPosition));
        Assert.Equal((Vector3.zero, Vector3.zero), (Main.role_1.transform.localEulerAngles, Main.role_2.transform.localEulerAngles));
    }

    [Fact]
    public void ChoicesAreLaidOutByCountAndFavourChangesFromALine()
    {
        GameItemData data = GameFixture.Fresh(1006);
        Main.ReadData();
        // The layout counts every choice of the list; one whose condition fails leaves its place empty.
        Assert.Equal((new Vector3(0, 270, 0), new Vector3(0, 120, 0), false),
            (Main.chooseList[0].transform.localPosition, Main.chooseList[1].transform.localPosition, Main.chooseList[2].activeSelf));
        int favour = data.GetRoleFavoriteById(2);
        // 1111 adds 10 to role 2's favour, after which 1006 shows the third choice at -30.
        Show(1111);
        Assert.Equal(favour + 10, data.GetRoleFavoriteById(2));
        Show(1006);
        Assert.Equal((new Vector3(0, 270, 0), new Vector3(0, -30, 0), true),
            (Main.chooseList[0].transform.localPosition, Main.chooseList[2].transform.localPosition, Main.chooseList[2].activeSelf));
    }

    [Fact]
    public void OnlyATypeOneClueOpensItsPanelAndALineCanTakeOneAway()
    {
        GameItemData data = GameFixture.Fresh(1001);
        Main.ReadData();
        Show(1004);
        // The panel is closed so the next check sees that 1122's clue, though kept, does not
        // reopen it.
        Assert.True(ViewGetEvidencePanel.instance.IsOpen());
        ViewGetEvidencePanel.instance.CloseThis();
        Show(1122);
        Assert.Contains(3, data.haveEvidence);
        Assert.False(ViewGetEvidencePanel.instance.IsOpen());
        // Clue 1 is added by hand so that 1220 is seen to take away clue 4 alone.
        data.haveEvidence.Add(1);
        Show(1220);
        Assert.DoesNotContain(4, data.haveEvidence);
        Assert.Contains(1, data.haveEvidence);
    }

    [Fact]
    public void AutoAndFastAreRefusedOnAnEndingLineAndStoppedByABackgroundClick()
    {
        GameFixture.Fresh(1001);
        Main.ReadData();
        Main.StartFast();
        Main.ClickBgLogic();
        Assert.Equal((false, false), (Main.isAuto, Main.isFast));
        // On 1270 both start calls leave the flags false.
        Show(1270);
        Main.StartAuto();
        Main.StartFast();
        Assert.Equal((false, false), (Main.isAuto, Main.isFast));
    }
}
