/*
 * Connects the game to ad and platform methods on the Android activity. Each Play method calls a
 * named method on the activity, and the matching played or closed callbacks set flags that Update
 * reads to schedule repeats. While their timers run, the banner is retried every 15 seconds and
 * native2 is reloaded every 30 seconds. A played callback stops its timer and a closed callback
 * restarts it from the current time. Nothing here schedules native1; after it closes, it is only
 * blocked for 10 seconds.
 */
using System;
using UnityEngine;

public class AdManager : SingletonMonoBehaviour<AdManager> {
    private float switchBannerTime = 15;
    private float switchNative1Time = 10;
    private float switchNative2Time = 30;

    private AndroidJavaClass jc;
    private AndroidJavaObject jo;

    public ChannelType CurrentChannel = ChannelType.ChannelType_Nothing;

    private Action onAdPlayed;

    private bool switchBannerStart = false;
    private float switchBannerTimer;
    private bool bannerIsOpened = false;

    private bool switchNative1Start = false;
    private float switchNative1Timer;
    private bool native1Block;

    private bool switchNative2Start = false;
    private float switchNative2Timer;
    private bool native2IsOpened = false;

    public int fullscreenVideoTimes = 0;

    protected override void Awake() {
        base.Awake();
        // Keeps the object and its timers alive across scene loads, so the ad cycles continue.
        DontDestroyOnLoad(gameObject);
        //安卓接口对象创建
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // Every jo.Call below invokes a method by name on this current activity object.
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace))
            Quit();


        if (switchBannerStart && Time.time - switchBannerTimer >= switchBannerTime) {
            switchBannerTimer = Time.time;
            PlayBanner();
        }
        // This only lifts the block. After 10 seconds a later PlayNative1 call may show it again,
        // but nothing here replays it.
        if (switchNative1Start && Time.time - switchNative1Timer >= switchNative1Time) {
            native1Block = false;
        }
        if (switchNative2Start && Time.time - switchNative2Timer >= switchNative2Time) {
            switchNative2Timer = Time.time;
            PlayNative2();
        }
    }

    public void InitAd() {
        PlayBanner();
        switchBannerStart = true;
        switchBannerTimer = Time.time;

        PlayNative2();
        switchNative2Start = true;
        switchNative2Timer = Time.time;
    }

    public void GetChannel(string channel) {
        // The channel string must hold an integer; otherwise int.Parse throws FormatException.
        CurrentChannel = (ChannelType)int.Parse(channel);
    }

    public void Quit() {
        jo.Call("Quit");
    }

    public void PlayBanner() {
        if (!bannerIsOpened) {
            jo.Call("PlayBanner");
        }
    }

    public void OnBannerPlayed() {
        switchBannerStart = false;
        bannerIsOpened = true;
    }

    public void OnBannerClosed() {
        switchBannerStart = true;
        switchBannerTimer = Time.time;
        bannerIsOpened = false;
    }

    public void PlayNative1() {
        if (!native1Block && !native2IsOpened) {
            jo.Call("PlayNative1");
        }
    }

    public void OnNative1Played() {
        switchNative1Start = false;
    }

    public void OnNative1Closed() {
        switchNative1Start = true;
        switchNative1Timer = Time.time;
        native1Block = true;
    }

    public void PlayNative2() {
        // An open native2 is closed before the new one is requested, so each 30-second tick
        // replaces it.
        if (native2IsOpened) {
            jo.Call("CloseNative2");
        }
        jo.Call("PlayNative2");
    }

    public void OnNative2Played() {
        switchNative2Start = false;
        native2IsOpened = true;
    }

    public void OnNative2Closed() {
        switchNative2Start = true;
        switchNative2Timer = Time.time;
        native2IsOpened = false;
    }

    public void PlayRewardVideo(Action onAdPlayed) {
        // Only the latest callback is kept, so a second request made before the reward arrives
        // replaces the first.
        this.onAdPlayed = onAdPlayed;
        jo.Call("PlayRewardVideo");
    }

    public void OnRewardVideoPlayed() {
        onAdPlayed();
    }

    /// <summary>
    /// Only the Mi channel counts calls. The 1st and 2nd calls return false; the 3rd plays the
    /// video, resets the count to 0 and returns true.
    /// </summary>
    public bool PlayFullScreenVideo() {
        if (CurrentChannel == ChannelType.ChannelType_Mi) {
            fullscreenVideoTimes++;
            if (fullscreenVideoTimes == 3) {
                fullscreenVideoTimes = 0;
                jo.Call("PlayFullScreenVideo");
                return true;
            }
        }
        return false;
    }

    public void MoreGames() {
        jo.Call("MoreGames");
    }

    public void Agreedment() {
        jo.Call("Agreedment");
    }
}
