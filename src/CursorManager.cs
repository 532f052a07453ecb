/*
 * Holds the chosen cursor texture, which SetNormalCursor loads from Resources. OnGUI draws
 * nothing, so this class never applies the texture to the screen.
 */
using UnityEngine;

/// <summary>
/// 光标管理器
/// </summary>
public class CursorManager : MonoSingleton<CursorManager>
{
    public Texture cursorTexture;
    /// <summary>
    /// 设置光标纹理
    /// </summary>
    public void SetCursorTexture(Texture texture)
    {
        cursorTexture = texture;
    }
    /// <summary>
    /// 显示普通的光标
    /// </summary>
    public void SetNormalCursor()
    {
        Texture texture = Resources.Load<Texture>("Texture/cursor/normalCursor");
        SetCursorTexture(texture);
    }

    void OnGUI()
    {
    }
}
