using System;
using System.Diagnostics;
using System.IO;

/// <summary>Runs the built game the way a person does: a fresh --data folder, terminal commands on its input.</summary>
public static class GameProcess
{
    /// <summary>From the start to chapter 1's first line.</summary>
    public const string StartChapter1 = "wait 3\nclick UI Root/ViewMainPanel/Bg/rightPanel/saveBtn\n" +
        "click UI Root/ViewChapterPanel/Bg/rightRoot/chapterItem(Clone)[1]\nclick UI Root/ViewBeSurePanel/Bg/sureBtn\nwait 4\n";

    /// <summary>A click on the background, and a second for the line to roll.</summary>
    public const string Next = "click UI Root/MainUI/Bg\nwait 1\n";

    /// <summary>From the start through the first lines, the clue, the role card and the choices, to the search of the study.</summary>
    public const string ToExploration = StartChapter1 + Next + Next + Next + "click UI Root/MainUI/rolePresentMask\nwait 1\n" + Next +
        "click UI Root/ViewGetEvidencePanel/Bg/btnSure\nwait 1\n" + Next + Next + "click UI Root/MainUI/btnChoose/moveParent/chooseBtn1\nwait 1\n" +
        Next + "click UI Root/MainUI/btnChoose/moveParent/chooseBtn3\nwait 1\n" + Next + Next + "wait 3\n";

    public static (string output, string errors) Play(string commands, params string[] options)
    {
        return PlayIn(NewFolder(), commands, options);
    }

    public static string NewFolder()
    {
        return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>Plays with the given --data folder, so that a second run finds what the first one kept.</summary>
    public static (string output, string errors) PlayIn(string data, string commands, params string[] options)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Game.dll"));
        start.ArgumentList.Add("--data");
        start.ArgumentList.Add(data);
        foreach (string option in options) start.ArgumentList.Add(option);
        using (Process process = Process.Start(start))
        {
            var errors = process.StandardError.ReadToEndAsync();
            process.StandardInput.Write(commands);
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return (output, errors.Result);
        }
    }
}
