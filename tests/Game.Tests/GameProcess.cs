using System;
using System.Diagnostics;
using System.IO;

/// <summary>Runs the built game the way a person does: a fresh --data folder, terminal commands on its input.</summary>
public static class GameProcess
{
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
