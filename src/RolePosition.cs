/*
 * Fixed x offsets for two role slots: ±530 when placed on screen, ±2000 when moved aside.
 */
using UnityEngine;

public class RolePosition
{
    public static Vector3 role_1_pos = new Vector3(530f, 0f, 0f);
    public static Vector3 role_2_pos = new Vector3(-530f, 0f, 0f);

public static Vector3 role_1_hidepos = new Vector3(2000f, 0f, 0f);
    public static Vector3 role_2_hidepos = new Vector3(-2000f, 0f, 0f);
}
