/*
 * Rule tests for the game's data tables and its logic singletons. All classes share the xUnit
 * "game" collection, so they run one after another over the same global state. Most tests call
 * GameFixture.Fresh with a talk id and sometimes extra starting numbers, keep the returned
 * GameItemData, then drive GameLogic, conditions, the save store, the rolling label, the settings
 * panel or the power system. Each result is read back from that same data object or singleton. Ids
 * such as 1007, 1231 or scene 2 are rows in the loaded tables, so every expectation depends on
 * that table content.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("game")]
public class TableTests
{
    [Fact]
    public void EveryTableLoadsWithItsParsedFields()
    {
        // Loads the tables; each assertion below checks one table's row count or a parsed field of
        // one row.
        GameFixture.Fresh(1001);
        TalkItem talk = Singleton<TalkSystem>.Instance.GetDataById(1002);
        Assert.Equal(33, Singleton<TalkSystem>.Instance.allDatas.Count);
        // A texture id of -1 comes through as a plain parsed number, and nextTalkId stays a
        // string.
        Assert.Equal((1, 11, -1, 1, "door", "1003"), (talk.roleId, talk.role_1_TextureId, talk.role_2_TextureId, talk.haveTextAudio, talk.effectMusic, talk.nextTalkId));
        // Produced-target data is kept raw: entries split by '|', each a pair of comma-separated
        // numbers.
        Assert.Equal("1,1251|0,1261", Singleton<TalkSystem>.Instance.GetDataById(1231).produceTargetData);
        ChapterItem second = Singleton<ChapterSystem>.Instance.GetChapterDataById(2);
        Assert.Equal((2001, 1, 1, "Texture/chapter/ch2"), (second.startTalkId, second.openType, second.isFinal, second.texturePath));
        // The third choice waits for role 2's favour to reach 55.
        Assert.Equal(new[] { 1, 2 }, Singleton<ChooseListDataSystem>.Instance.GetDataById(1).GetChooseItems().ConvertAll(c => c.id));
        Assert.Equal(20, Singleton<ChooseDataSystem>.Instance.GetChooseItem(2).reduceScore);
        RoleItem role = Singleton<RoleDataSystem>.Instance.GetDataById(2);
        // Age, sex, blood type and height come from getters that return strings, not numbers.
        Assert.Equal(("秘书", "23", "女", "B", "165"), (role.roleName, role.GetRoleAge(), role.GetRoleSex(), role.GetRoleBloodType(), role.GetRoleHigh()));
        Dictionary<int, Vector3> clues = Singleton<SceneDataSystem>.Instance.GetDataById(2).GetAllEvidence();
        // GetAllEvidence maps each clue id to its position in the scene, here clue 2 at (-400,
        // -100, 0).
        Assert.Equal(new Vector3(-400, -100, 0), clues[2]);
        Assert.Equal(1301, Singleton<SceneDataSystem>.Instance.GetDataById(2).GetRoleTalkId(2));
        Assert.Equal(1, Singleton<ConditionDataSystem>.Instance.GetDataById(3).type);
        Assert.Equal("suspect_angry", Singleton<RoleTextureDataSystem>.Instance.GetDataById(21).roleFace);
        // Only the x of the view size is compared.
        Assert.Equal(new Vector2(200, 120).x, Singleton<EvidenceDataSystem>.Instance.GetDataById(1).GetViewItemSize().x);
        Assert.Equal(1920, Singleton<ResolutionDataSystem>.Instance.GetDataById(4).width);
        Assert.True(Singleton<EndDataSystem>.Instance.GetDataById(1).IsCanToNext());
        Assert.False(Singleton<EndDataSystem>.Instance.GetDataById(2).IsCanToNext());
        Assert.Single(Singleton<RoundTextureDataSystem>.Instance.roundDatas);
    }
}

[Collection("game")]
public class GameLogicTests
{
    /// <summary>
    /// Shorthand for the singleton; each test resets state through GameFixture.Fresh before using
    /// it.
    /// </summary>
    static GameLogic Logic { get { return Singleton<GameLogic>.Instance; } }

    [Fact]
    public void OnNextFollowsPlainAndConditionalIdsInEachStage()
    {
        // A plain next id: talk 1001 leads straight to 1002.
        GameItemData data = GameFixture.Fresh(1001);
        Logic.OnNext();
        Assert.Equal(1002, data.talkId);

        // Talk 1007 branches on clue 4: without it the next line is 1009; with it the next is
        // 1008, and reaching 1008 also starts stage 1.
        data = GameFixture.Fresh(1007);
        Logic.OnNext();
        Assert.Equal(1009, data.talkId);
        data = GameFixture.Fresh(1007);
        data.haveEvidence.Add(4);
        Logic.OnNext();
        Assert.Equal((1008, 1), (data.talkId, data.stageType));

        // Not met while a clue's talk plays in exploration: back to the search, the line stays.
        data = GameFixture.Fresh(1201, 1, 4);
        // Talk 1201 is not advanced while its condition is unmet: the talk id stays and discovery
        // goes back to 1.
        Logic.OnNext();
        Assert.Equal((1201, 1), (data.talkId, data.discoveryType));
        // With discovery 2, the unmet branch moves on to 1009 and discovery stays 2.
        data = GameFixture.Fresh(1007, 1, 2);
        Logic.OnNext();
        Assert.Equal((1009, 2), (data.talkId, data.discoveryType));
        // In stage 2 the same unmet branch also goes to 1009.
        data = GameFixture.Fresh(1007, 2);
        Logic.OnNext();
        Assert.Equal(1009, data.talkId);
        // Talk 1211 needs clues 1 and 2; with both, it leaves exploration for talk 1220 and stage
        // 0.
        data = GameFixture.Fresh(1211, 1, 4);
        data.haveEvidence.AddRange(new[] { 1, 2 });
        Logic.OnNext();
        Assert.Equal((1220, 0), (data.talkId, data.stageType));
    }

    [Fact]
    public void EndOfTalkInExplorationReturnsToSearchOrMenu()
    {
        // At the end of talk 1401 in exploration, discovery 4 returns to 1 and 3 returns to 0,
        // while discovery 2 and stage 0 keep both the talk id and the state unchanged.
        GameItemData data = GameFixture.Fresh(1401, 1, 4);
        Logic.OnNext();
        Assert.Equal(1, data.discoveryType);
        data = GameFixture.Fresh(1401, 1, 3);
        Logic.OnNext();
        Assert.Equal(0, data.discoveryType);
        data = GameFixture.Fresh(1401, 1, 2);
        Logic.OnNext();
        Assert.Equal((1401, 2), (data.talkId, data.discoveryType));
        data = GameFixture.Fresh(1401, 0);
        Logic.OnNext();
        Assert.Equal((1401, 0), (data.talkId, data.stageType));
    }

    [Fact]
    public void CheckStageStartsExplorationAndInterrogationOrKeepsTheStage()
    {
        GameItemData data = GameFixture.Fresh(1007);
        // Reaching 1008 starts exploration: stage 1, scenes 2 and 3 to search with 2 current,
        // discovery 0, clues 1 and 2 still to find, and scene 2 marked opened.
        Logic.SetTalkId(1008);
        Assert.Equal((1, 2, 0), (data.stageType, data.curDiscoverySceneId, data.discoveryType));
        Assert.Equal(new List<int> { 2, 3 }, data.discoverySceneIds);
        Assert.Equal(new List<int> { 1, 2 }, data.remindEvidence);
        Assert.Contains(2, data.alreadyOpenScene);
        Logic.SetTalkId(1230);
        Assert.Equal(2, data.stageType);
        // 1231 keeps stage 2 set by 1230, while 1220 returns to stage 0.
        Logic.SetTalkId(1231);
        Assert.Equal(2, data.stageType);
        Logic.SetTalkId(1220);
        Assert.Equal(0, data.stageType);
    }

    [Fact]
    public void MoveToScenePlaysItsTalkOnceOrEveryTime()
    {
        GameItemData data = GameFixture.Fresh(1008, 1);
        // Scene 3's talk 1401 plays only on the first visit, with discovery 3; a second visit
        // leaves talk 1008 and sets discovery 0.
        Logic.MoveToScene(3);
        Assert.Equal((1401, 3, 3), (data.talkId, data.discoveryType, data.curDiscoverySceneId));
        data.talkId = 1008;
        Logic.MoveToScene(3);
        Assert.Equal((1008, 0), (data.talkId, data.discoveryType));
        // The study's talk plays every time.
        Logic.MoveToScene(2);
        Assert.Equal((1402, 3, 2), (data.talkId, data.discoveryType, data.curDiscoverySceneId));
        data.talkId = 1008;
        // Visiting scene 3 in between does not stop scene 2's talk from playing again.
        Logic.MoveToScene(3);
        Logic.MoveToScene(2);
        Assert.Equal((1402, 3), (data.talkId, data.discoveryType));
    }

    [Fact]
    public void ProducedEvidenceMatchesOrFallsBackToTheLastEntry()
    {
        // Talk 1231's entries are '1,1251|0,1261': evidence 1 matches the first pair and gives
        // 1251, while evidence 2 matches none, so the last entry's 1261 is used.
        GameItemData data = GameFixture.Fresh(1231, 2);
        Logic.ProduceEvidenceId(1);
        Assert.Equal(1251, data.talkId);
        data = GameFixture.Fresh(1231, 2);
        Logic.ProduceEvidenceId(2);
        Assert.Equal(1261, data.talkId);
    }

    [Fact]
    public void ChoiceLowersTheScoreOnceAndNeverBelowZero()
    {
        // Choice 2 costs 20; picked twice, the score ends at 80 and not 60, so only the first pick
        // charges, and the talk moves to 1121.
        ChooseItem later = Singleton<ChooseDataSystem>.Instance.GetChooseItem(2);
        GameItemData data = GameFixture.Fresh(1006);
        Logic.SelectChoose(later);
        Logic.SelectChoose(later);
        Assert.Equal((80, 1121), (data.score, data.talkId));
        data = GameFixture.Fresh(1006);
        // 10 − 20 would be −10, so the score is held at 0.
        data.score = 10;
        Logic.SelectChoose(later);
        Assert.Equal(0, data.score);
    }

    [Fact]
    public void ReviewKeepsTheLastTenLinesOnly()
    {
        GameFixture.Fresh(1001);
        for (int id = 1; id <= 12; id++)
        {
            Logic.SetReviewTalkItem(new TalkItem { id = id, type = 3, stageType = "-1" });
        }
        Logic.SetReviewTalkItem(new TalkItem { id = 20, type = 0, stageType = "-1" });
        Logic.SetReviewTalkItem(new TalkItem { id = 21, type = 3, stageType = "1:2:1" });
        Assert.Equal(new List<int> { 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }, Logic.reviewTalkIds);
    }
}

[Collection("game")]
public class ConditionTests
{
    [Fact]
    public void AndNeedsEveryClauseAndOrNeedsOne()
    {
        // Condition 2 needs every clause and condition 3 any one; with role 2's favour at 50 and
        // only clue 1, neither holds.
        GameItemData data = GameFixture.Fresh(1001);
        ConditionItem both = Singleton<ConditionDataSystem>.Instance.GetDataById(2);
        ConditionItem either = Singleton<ConditionDataSystem>.Instance.GetDataById(3);
        Singleton<GameLogic>.Instance.SetRoleFavorite(2, 50);
        data.haveEvidence.Add(1);
        Assert.False(both.IsMeetCondition());
        Assert.False(either.IsMeetCondition());
        Assert.True(new ConditionItem { type = 0, conditionStr = "1:2|3:2:55" }.IsMeetCondition());
        Assert.False(new ConditionItem { type = 1, conditionStr = "1:1|3:2:50" }.IsMeetCondition());
        // Clue 2 satisfies both; once it is removed, favour 60 alone still satisfies condition 3.
        data.haveEvidence.Add(2);
        Assert.True(both.IsMeetCondition());
        Assert.True(either.IsMeetCondition());
        data.haveEvidence.Remove(2);
        Singleton<GameLogic>.Instance.SetRoleFavorite(2, 60);
        Assert.True(either.IsMeetCondition());
        Assert.True(Singleton<ConditionDataSystem>.Instance.GetDataById(4).IsMeetCondition());
    }

    [Fact]
    public void AConditionThatCannotBeReadCountsAsMet()
    {
        GameFixture.Fresh(1001);
        // A clause that cannot be read makes the condition true rather than false, whatever its
        // type.
        Assert.True(new ConditionItem { type = 0, conditionStr = "x:1" }.IsMeetCondition());
        Assert.True(new ConditionItem { type = 1, conditionStr = "2:2" }.IsMeetCondition());
    }
}

[Collection("game")]
public class StoreTests
{
    [Fact]
    public void ASlotIsSavedLoadedAndDeleted()
    {
        // Slot 3 round-trips chapter 1, talk 1003, stage 0, score 80, clue 4, shown role 1 and a
        // non-empty save time; the unused slot 4 reads null, and so does slot 3 once deleted.
        GameItemData data = GameFixture.Fresh(1003);
        data.haveEvidence.Add(4);
        data.score = 80;
        Singleton<StoreSystem>.Instance.SaveGameData(FetchType.Store_3, data);
        GameItemData loaded = Singleton<StoreSystem>.Instance.GetGameDataByFetch(FetchType.Store_3);
        Assert.Equal((1, 1003, 0, 80), (loaded.chapterId, loaded.talkId, loaded.stageType, loaded.score));
        Assert.Equal(new List<int> { 4 }, loaded.haveEvidence);
        Assert.Equal(new List<int> { 1 }, loaded.alreadyShowRole);
        Assert.NotEqual("", loaded.saveTime);
        Assert.Null(Singleton<StoreSystem>.Instance.GetGameDataByFetch(FetchType.Store_4));
        Singleton<StoreSystem>.Instance.DeleteGameData(FetchType.Store_3);
        Assert.Null(Singleton<StoreSystem>.Instance.GetGameDataByFetch(FetchType.Store_3));
    }
}

[Collection("game")]
public class RollLabelTests
{
    [Fact]
    public void TextRollsOutAndCompletionRunsOnceWhetherItRanOutOrWasStopped()
    {
        UIRollLabel label = new GameObject("roll").AddComponent<UIRollLabel>();
        int done = 0;
        label.SetCompleteFun(() => done++);
        // Four characters at 0.1 s each need 0.4 s; after 0.15 s one character shows, and by 0.45
        // s all four show, rolling has stopped and completion ran once.
        label.RunRoll("一二三四", 0.1f);
        Assert.True(label.isRun());
        Assert.Equal(0.4f, label.needTime, 3);
        Engine.Run(0.15f);
        Assert.Equal("一", label.text);
        Engine.Run(0.3f);
        Assert.Equal(("一二三四", false, 1), (label.text, label.isRun(), done));

        label.SetCompleteFun(() => done++);
        // Stopped early, the label jumps to the full text and completion runs only once, even with
        // StopRoll called twice (done goes from 1 to 2).
        label.RunRoll("abcdef", 1f);
        Engine.Run(0.1f);
        label.StopRoll();
        label.StopRoll();
        Assert.Equal(("abcdef", false, 2), (label.text, label.isRun(), done));
        // No function is set for this roll and done stays 2 when it finishes, so a completion
        // function runs for one roll only.
        label.RunRoll("gh", 0.01f);
        Engine.Run(0.1f);
        Assert.Equal(2, done);
        Object.Destroy(label.gameObject);
    }
}

[Collection("game")]
public class SettingTests
{
    [Fact]
    public void SlidersSetThePlayingSourcesAndTheDialogueBox()
    {
        MonoSingleton<UIManage>.Instance.CreatePrefab("ViewSettingPanel");
        ViewSettingPanel panel = ViewSettingPanel.instance;
        // An effect is playing before the sliders move, so the effect volume has a live source to
        // land on.
        MonoSingleton<AudioManager>.Instance.PlayEffectAudio("door", false);
        panel.mainAudioSlider.value = 0.25f;
        panel.effectAudioSlider.value = 0.75f;
        panel.talkBgAlphaSlider.value = 0.5f;
        // The main and effect volumes take the slider values unchanged.
        Assert.Equal(0.25f, MonoSingleton<AudioManager>.Instance.mainSource.volume);
        Assert.Equal(0.75f, MonoSingleton<AudioManager>.Instance.effectAudioSources[0].volume);
        // The box opacity is not the slider value: 0.5 gives 0.85 and 0 gives 0.7, which fits 0.7
        // + 0.3 × value.
        Assert.Equal(0.85f, ViewMainUI.instance.talkBg.alpha, 3);
        panel.talkBgAlphaSlider.value = 0f;
        Assert.Equal(0.7f, ViewMainUI.instance.talkBg.alpha, 3);
        panel.CloseThis();

        // The kept opacity is applied when the main screen starts, before the panel opens again.
        Singleton<GameManager>.Instance.StartGameUseChapter(1);
        Engine.Run(3);
        Assert.Equal(0.7f, ViewMainUI.instance.talkBg.alpha, 3);
    }
}

[Collection("game")]
public class PowerTests
{
    [Fact]
    public void ASecondCostDuringTheRunDownIsCheckedAgainstWhatIsLeft()
    {
        PowerSystem power = Singleton<PowerSystem>.Instance;
        // With 8 power, a cost of 5 passes; a second cost of 5 while the first is still counting
        // down is checked against the 3 left and fails, so only 5 is taken and the label reads
        // 3/100.
        power.curPower = 8;
        Assert.True(power.ReducePower(5, 1));
        Assert.False(power.ReducePower(5, 1));
        Engine.Run(2);
        Assert.Equal(3, power.curPower);
        Assert.Equal("3/100", power.changeLabel.text);
        // Closes ViewBeSurePanel and puts power back to 100, so later tests in the collection
        // start from the same singleton state.
        ViewBeSurePanel.instance.CloseThis();
        power.curPower = 100;
    }
}
