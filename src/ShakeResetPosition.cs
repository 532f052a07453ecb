/*
 * Four shared static Vector3 slots: two roles, main background, talk.
 */
using UnityEngine;

public class ShakeResetPosition
{
    public static Vector3 role_1Pos;
    public static Vector3 role_2Pos;
    public static Vector3 mainBgPos;
    public static Vector3 talkPos;
}
