// Stand-in for the Android activity (com.unity3d.player.UnityPlayer.currentActivity) and its ad service.
// Each call is logged; the ad requests are answered on the next frame, the way the ad service answers,
// by a message to the object named AdManager; Quit ends the game.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private static readonly Dictionary<string, string> answers = new Dictionary<string, string>
        {
            { "PlayBanner", "OnBannerPlayed" },
            { "PlayNative1", "OnNative1Played" },
            { "PlayNative2", "OnNative2Played" },
            { "CloseNative2", "OnNative2Closed" },
            { "PlayRewardVideo", "OnRewardVideoPlayed" },
        };

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new()
        {
            return new T();
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("android: " + methodName);
            if (methodName == "Quit")
            {
                Engine.Quit();
                return;
            }
            if (answers.TryGetValue(methodName, out string answer))
                Engine.After(Engine.FrameTime, () =>
                {
                    GameObject target = GameObject.Find("AdManager");
                    if (target != null) target.SendMessage(answer);
                });
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass() { }
        public AndroidJavaClass(string className) { }
    }
}
