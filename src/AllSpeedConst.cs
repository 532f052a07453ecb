/*
 * Static timing values for text and role movement. The roll-speed table maps the keys 0, 0.5 and 1
 * to values that shrink as the key grows.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllSpeedConst {
    public static float specialRollText {
        get { return 0.13f; }
    }

    public static Dictionary<float, float> mainRollTextSpeed = new Dictionary<float, float>();
    public static float textWaitNormal = 1.8f;
    public static float textWaitFast = 0.25f;

    // 移动场景/对话/带话 相关
    public static float moveRole = 0.3f;

    /// <summary>
    /// Uses Add, so a second call throws on the duplicate keys.
    /// </summary>
    public static void InitMainRollSpeed() {
        mainRollTextSpeed.Add(0f, 0.13f);
        mainRollTextSpeed.Add(0.5f, 0.065f);
        mainRollTextSpeed.Add(1f, 0.023f);
    }
}
