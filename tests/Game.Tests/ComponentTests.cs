/*
 * Exercises game components and helpers directly on the stub engine. Each test builds objects,
 * drives time with Engine.Frame or Engine.Run, then checks positions, sprite names, call counts or
 * saved values. The tests share global state: screen size, ScreenData, singletons, Console.Error
 * and the loaded scene. That is why they sit in the "game" collection, which xUnit runs one test
 * at a time. Several tests put the state back in finally blocks or at their end.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The components and helpers that no screen uses yet, used the way their hosts use them.</summary>
[Collection("game")]
public class ComponentTests
{
    /// <summary>An inactive object with a 200x100 widget, so that a component added to it wakes only once it is set up.</summary>
    static GameObject Widget(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.AddComponent<UIWidget>().SetDimensions(200, 100);
        // The layouts that leave a coordinate alone keep this (5, 7). FULL_SCREEN, COLLIDER_FULL
        // and FIT expect (5, 7); TOP and BOTTOM keep x 5; LEFT, RIGHT, LEFT_FULL and RIGHT_FULL
        // keep y 7.
        go.transform.localPosition = new Vector3(5, 7, 0);
        return go;
    }

    [Fact]
    public void UseMaoPlacesAndSizesEachLayoutTheSameAtEveryScreenSize()
    {
        // Each expected margin is half of what the size lacks of 1920x1080: (1920 - 1280) / 2 =
        // 320 and (1080 - 720) / 2 = 180. The layouts are expected in 1920x1080 units at both
        // sizes.
        foreach (var (width, height, margins) in new[] { (1920, 1080, (0, 0)), (1280, 720, (320, 180)) })
        {
            Screen.SetResolution(width, height, false);
            ScreenData.IsNewlogic = true;
            // The finally block resets ScreenData again after restoring 1920x1080, so later tests
            // start from the default size.
            ScreenData.ResetSceneData();
            try
            {
                Assert.Equal(margins, (ScreenData.Instance().DIFF_LEFT, ScreenData.Instance().DIFF_TOP));
                // In 1920x1080 units, TOP_LEFT's expected (-850, 470) is the corner (-960, 540)
                // moved in by half of 200x100 plus diffX 10 and diffY 20. COLLIDER_FULL expects
                // the screen plus 20 each way.
                foreach (var (type, x, y, w, h) in new[]
                {
                    (MaoType.FULL_SCREEN, 5, 7, 1920, 1080), (MaoType.TOP_LEFT, -850, 470, 200, 100), (MaoType.TOP_RIGHT, 850, 470, 200, 100),
                    (MaoType.BOTTOM_LEFT, -850, -470, 200, 100), (MaoType.BOTTOM_RIGHT, 850, -470, 200, 100), (MaoType.TOP_FULL, 0, 490, 1920, 100),
                    (MaoType.BOTTOM_FULL, 0, -490, 1920, 100), (MaoType.LEFT, -850, 7, 200, 100), (MaoType.RIGHT, 850, 7, 200, 100),
                    (MaoType.LEFT_FULL, -850, 7, 200, 1080), (MaoType.RIGHT_FULL, 850, 7, 200, 1080), (MaoType.COLLIDER_FULL, 5, 7, 1940, 1100),
                    (MaoType.TOP, 5, 490, 200, 100), (MaoType.BOTTOM, 5, -490, 200, 100), (MaoType.FIT, 5, 7, 1875, 1080),
                })
                {
                    GameObject go = Widget(type.ToString());
                    UseMao mao = go.AddComponent<UseMao>();
                    mao.mvValue = type;
                    mao.diffX = 10;
                    mao.diffY = 20;
                    // No frame runs before the assert, so the layout is expected to be applied as
                    // the object wakes.
                    go.SetActive(true);
                    UIWidget widget = go.GetComponent<UIWidget>();
                    Assert.Equal((type, new Vector3(x, y, 0), w, h), (type, go.transform.localPosition, widget.width, widget.height));
                    UnityEngine.Object.Destroy(go);
                }

                UIWidget anchored = Widget("anchored").GetComponent<UIWidget>();
                // FULL_SCREEN anchors reach out by the margins. At 1280x720 they are top 180,
                // bottom -180, left -320 and right 320; at 1920x1080 all are 0.
                new MaoData { maotype = MaoType.FULL_SCREEN }.SetWidget(anchored, 200, 100, 0, 0);
                Assert.Equal((margins.Item2, -margins.Item2, -margins.Item1, margins.Item1),
                    (anchored.topAnchor.absolute, anchored.bottomAnchor.absolute, anchored.leftAnchor.absolute, anchored.rightAnchor.absolute));
                new MaoData { maotype = MaoType.TOP_LEFT }.SetWidget(anchored, 200, 100, 0, 20);
                // TOP_LEFT at y 20 at 1280x720: top 180 - 20 = 160, bottom 160 - 100 = 60, left
                // -320, right 200 - 320 = -120.
                Assert.Equal((margins.Item2 - 20, margins.Item2 - 120, -margins.Item1, 200 - margins.Item1),
                    (anchored.topAnchor.absolute, anchored.bottomAnchor.absolute, anchored.leftAnchor.absolute, anchored.rightAnchor.absolute));
                // The left column hangs off the left edge.
                new MaoData { maotype = MaoType.LEFT_FULL }.SetWidget(anchored, 200, 100, 0, 0);
                Assert.Equal((0f, -margins.Item1, 0f, 200 - margins.Item1),
                    (anchored.leftAnchor.relative, anchored.leftAnchor.absolute, anchored.rightAnchor.relative, anchored.rightAnchor.absolute));
                UnityEngine.Object.Destroy(anchored.gameObject);
            }
            finally
            {
                Screen.SetResolution(1920, 1080, false);
                ScreenData.ResetSceneData();
            }
        }
    }

    [Fact]
    public void SpriteAniPlaysItsFramesRepeatingOrHoldingTheLast()
    {
        GameObject go = new GameObject("ani");
        go.SetActive(false);
        UISprite sprite = go.AddComponent<UISprite>();
        SpriteAni ani = go.AddComponent<SpriteAni>();
        ani.mainName = "fire";
        ani.aniSpriteNum = 3;
        ani.speed = 1f;
        // The test expects one sprite step per Engine.Frame: fire_1 on waking, fire_3 after two
        // frames, then fire_1 again as the three frames wrap.
        ani.delayTime = 0.01f;
        go.SetActive(true);
        Assert.Equal("fire_1", sprite.spriteName);
        Engine.Frame();
        Engine.Frame();
        Assert.Equal("fire_3", sprite.spriteName);
        Engine.Frame();
        Assert.Equal("fire_1", sprite.spriteName);
        // With repeating off, the run is expected to stop on fire_3 and clear isRun.
        ani.isRepeat = false;
        Engine.Run(0.1f);
        Assert.Equal(("fire_3", false), (sprite.spriteName, ani.isRun));
        UnityEngine.Object.Destroy(go);
    }

    [Fact]
    public void AutoDestroyWaitsItsDelayAndDonotDestroyObjectOutlivesASceneLoad()
    {
        GameObject doomed = new GameObject("doomed");
        doomed.SetActive(false);
        // With a 0.5 s delay, the object is there after 0.4 s and gone after 0.6 s. The != and ==
        // checks rely on a destroyed object comparing equal to null.
        doomed.AddComponent<AutoDestroy>().delayTime = 0.5f;
        doomed.SetActive(true);
        Engine.Run(0.4f);
        Assert.True(doomed != null);
        Engine.Run(0.2f);
        Assert.True(doomed == null);

        GameObject kept = new GameObject("kept");
        kept.AddComponent<DonotDestroyObject>();
        GameObject lost = new GameObject("lost");
        Engine.Frame();
        // The load removes roots only at the end of a frame, so the checks follow Engine.Frame.
        SceneManager.LoadScene("Main");
        Engine.Frame();
        Assert.True(lost == null);
        Assert.True(kept != null);
        UnityEngine.Object.Destroy(kept);
        // The load took the main screen away; the other tests need it back.
        Singleton<GameManager>.Instance.StartGameUseChapter(1);
        Engine.Run(3);
    }

    [Fact]
    public void BoundKeysRunOnTheirFramesUntilRemovedAndTheSoundsPlay()
    {
        int held = 0, down = 0, up = 0, mouse = 0;
        BindKeyCode keys = Singleton<BindKeyCode>.Instance;
        keys.SetKeyFun(KeyCode.UpArrow, () => held++);
        keys.SetKeyDownFun(KeyCode.DownArrow, () => down++);
        keys.SetKeyUpFun(KeyCode.LeftArrow, () => up++);
        keys.SetMouseDownFun(0, () => mouse++);
        // A stub key is down for the frame after its press and up on the frame after that. Frame
        // one counts held, down and mouse; frame two adds only LeftArrow's up.
        Input.Press(KeyCode.UpArrow);
        Input.Press(KeyCode.DownArrow);
        Input.Press(KeyCode.LeftArrow);
        Input.PressMouse();
        Engine.Frame();
        Assert.Equal((1, 1, 0, 1), (held, down, up, mouse));
        Engine.Frame();
        Assert.Equal((1, 1, 1, 1), (held, down, up, mouse));
        // After these removals, presses over two frames leave every count unchanged, the mouse
        // count included.
        keys.RemoveKeyFun(KeyCode.UpArrow);
        keys.RemoveKeyFun(KeyCode.DownArrow);
        keys.RemoveKeyFun(KeyCode.LeftArrow);
        keys.RemoveKeyFun(0);
        Input.Press(KeyCode.UpArrow);
        Input.Press(KeyCode.DownArrow);
        Input.PressMouse();
        Engine.Frame();
        Engine.Frame();
        Assert.Equal((1, 1, 1, 1), (held, down, up, mouse));

        AudioManager audio = MonoSingleton<AudioManager>.Instance;
        keys.PlayClick();
        Assert.True(audio.clickSource.isPlaying);
        Engine.Run(1.1f);
        keys.PlayButton();
        Assert.True(audio.clickSource.isPlaying);
    }

    [Fact]
    public void MuteSettersMuteTheSourcesAndEffectSourcesAreReused()
    {
        AudioManager audio = MonoSingleton<AudioManager>.Instance;
        Engine.Run(1.1f);
        // A source is taken only while every pooled one is busy; idle ones are played again.
        int pooled = audio.effectAudioSources.Count;
        for (int i = 0; i <= pooled; i++) audio.PlayEffectAudio("door", false);
        // With every pooled source busy, pooled + 1 plays add exactly one source. After 1.1 s, the
        // same number of plays adds none.
        Assert.Equal(pooled + 1, audio.effectAudioSources.Count);
        Engine.Run(1.1f);
        for (int i = 0; i <= pooled; i++) audio.PlayEffectAudio("door", false);
        Assert.Equal(pooled + 1, audio.effectAudioSources.Count);

        audio.PlayMianAudio("bgm_case");
        // Passing true mutes and saves 1 under each SaveConstant key; false unmutes and saves 0.
        audio.SetMainAuidoAble(true);
        audio.SetEffectAuidoAble(true);
        Assert.True(audio.mainSource.mute);
        Assert.All(audio.effectAudioSources, s => Assert.True(s.mute));
        // A source made while effects are muted starts muted.
        audio.PlayEffectAudio("door", false);
        Assert.True(audio.effectAudioSources[audio.effectAudioSources.Count - 1].mute);
        Assert.Equal((1, 1), (Singleton<SaveGameTools>.Instance.GetPlayerIntData(SaveConstant.MAINSOURCEMUTE, 0),
            Singleton<SaveGameTools>.Instance.GetPlayerIntData(SaveConstant.EFFECTSOURCEMUTE, 0)));
        audio.SetMainAuidoAble(false);
        audio.SetEffectAuidoAble(false);
        Assert.False(audio.mainSource.mute);
        // With default 1, reading 0 shows a stored value.
        Assert.Equal(0, Singleton<SaveGameTools>.Instance.GetPlayerIntData(SaveConstant.EFFECTSOURCEMUTE, 1));
    }

    [Fact]
    public void AdManagerRetriesHoldsBackAndCountsAsTheAdServiceNeeds()
    {
        AdManager ads = AdManager.Get();
        TextWriter stderr = Console.Error;
        StringWriter calls = new StringWriter();
        Console.SetError(calls);
        // Debug writes to standard error in the stub, so swapping Console.Error captures its
        // lines. Count gives how many lines read "android: " plus the call name.
        int Count(string call) { return calls.ToString().Split("android: " + call + "\n").Length - 1; }
        try
        {
            ads.OnBannerClosed();
            ads.OnNative2Closed();
            ads.OnNative1Closed();
            ads.PlayNative1();
            Engine.Run(10.1f);
            ads.PlayNative1();
            // Two PlayNative1 calls 10.1 s apart send one call, so one of them is held back.
            Assert.Equal(1, Count("PlayNative1"));
            Engine.Run(4.9f);
            Assert.Equal(0, Count("PlayBanner"));
            Engine.Run(0.2f);
            // No banner has come at 15.0 s; one has come by 15.2 s.
            Assert.Equal(1, Count("PlayBanner"));
            Engine.Run(15.1f);
            // By 30.3 s, native2 has played once and the banner has not played again; the
            // PlayNative1 after that is still held back.
            Assert.Equal((1, 1), (Count("PlayBanner"), Count("PlayNative2")));
            ads.PlayNative1();
            Assert.Equal(1, Count("PlayNative1"));

            ads.CurrentChannel = ChannelType.ChannelType_Mi;
            // On Mi, only the third of four requests shows a video; Oppo refuses.
            // fullscreenVideoTimes holds the count, so finally zeroes it with the channel.
            Assert.Equal((false, false, true, false), (ads.PlayFullScreenVideo(), ads.PlayFullScreenVideo(), ads.PlayFullScreenVideo(), ads.PlayFullScreenVideo()));
            ads.CurrentChannel = ChannelType.ChannelType_Oppo;
            Assert.False(ads.PlayFullScreenVideo());
            ads.Agreedment();
            ads.MoreGames();
            Assert.Equal((1, 1, 1), (Count("PlayFullScreenVideo"), Count("Agreedment"), Count("MoreGames")));
        }
        finally
        {
            Console.SetError(stderr);
            ads.CurrentChannel = ChannelType.ChannelType_Nothing;
            ads.fullscreenVideoTimes = 0;
        }
    }

    [Fact]
    public void CloseCaseTablesLoadAndGiveTheCaseOptions()
    {
        Singleton<CaseChooseDataSystem>.Instance.InitJsonData();
        Singleton<CloseCaseDataSystem>.Instance.InitJsonData();
        // Row 1 expects murderer 2, true time 1 and score 100; its false times come back as items
        // carrying their text in content.
        CloseCaseItem closeCase = Singleton<CloseCaseDataSystem>.Instance.GetDataById(1);
        Assert.Equal((2, 1, 100), (closeCase.trueMurdererId, closeCase.trueTimeId, closeCase.sScore));
        Assert.Equal(new[] { "晚上九点", "晚上十一点" }, closeCase.GetFalseTimeList().ConvertAll(o => o.content));
    }
}
