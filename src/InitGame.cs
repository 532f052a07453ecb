/*
 * Starts the whole game from this scene object's Awake by calling GameManager.InitGame.
 */
using UnityEngine;

/// <summary>
/// 初始化游戏
/// </summary>
public class InitGame : MonoBehaviour
{
    private void Awake()
    {
        Singleton<GameManager>.Instance.InitGame();
    }
}
