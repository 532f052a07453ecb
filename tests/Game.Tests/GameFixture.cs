using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Boots the game once for the rule tests (a second boot throws by design) and opens chapter 1.</summary>
public class GameFixture
{
    public GameFixture()
    {
        string data = Path.Combine(Path.GetTempPath(), "game-rules-" + Guid.NewGuid().ToString("N"));
        Program.Boot(new[] { "--data", data });
        Engine.Run(3);
        Singleton<GameManager>.Instance.StartGameUseChapter(1);
        Engine.Run(3);
    }

    /// <summary>A new chapter 1 game at the given line, stage and discovery type.</summary>
    public static GameItemData Fresh(int talkId, int stage = 0, int discovery = 0)
    {
        GameItemData data = Singleton<GameLogic>.Instance.GetStartGameByChapterId(1);
        Singleton<GameLogic>.Instance.SetGameData(data);
        data.talkId = talkId;
        data.stageType = stage;
        data.discoveryType = discovery;
        return data;
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameFixture> { }
