/*
 * Runs Server.dll under dotnet as a child process for tests. The constructor picks a free loopback
 * port and passes it along with a users file and an optional root folder. It then copies the
 * child's standard output into a log and blocks until a line starting with "listening" appears or
 * 10 s pass. Tests read the log directly or through Logged, which polls it, and Dispose kills the
 * child and waits for it to end. Pack runs the same program once with the pack command and waits
 * for it to exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>The server stand-in, started on a free loopback port; its request log is kept.</summary>
public sealed class ServerProcess : IDisposable
{
    readonly Process process;
    readonly StringBuilder log = new StringBuilder();
    public readonly string Url;

    public ServerProcess(string root = null, string users = null)
    {
        Url = "http://127.0.0.1:" + FreePort();
        // The port is the text after the URL's last ':'; with no users path, a fresh NewFolder
        // path plus ".json" is passed.
        ProcessStartInfo start = Start("--port", Url.Substring(Url.LastIndexOf(':') + 1), "--users", users ?? GameProcess.NewFolder() + ".json");
        if (root != null)
        {
            start.ArgumentList.Add("--root");
            start.ArgumentList.Add(root);
        }
        process = Process.Start(start);
        ManualResetEventSlim listening = new ManualResetEventSlim();
        // The handler is attached before BeginOutputReadLine, so no line is lost. It runs off the
        // test thread, hence the lock; a null line at stream end is appended as an empty line.
        process.OutputDataReceived += (sender, line) =>
        {
            lock (log) log.AppendLine(line.Data);
            if (line.Data != null && line.Data.StartsWith("listening")) listening.Set();
        };
        process.BeginOutputReadLine();
        // On timeout the exception carries the output seen so far.
        if (!listening.Wait(10000)) throw new Exception("server did not start: " + Log);
    }

    public string Log
    {
        get { lock (log) return log.ToString(); }
    }

    /// <summary>Whether the request log shows LINE within a few seconds (a request is logged once answered).</summary>
    public bool Logged(string line)
    {
        // Up to 50 checks 100 ms apart, about 5 s, then one final check decides the result.
        for (int i = 0; i < 50 && !Log.Contains(line); i++) Thread.Sleep(100);
        return Log.Contains(line);
    }

    public static int FreePort()
    {
        // Port 0 makes the OS choose a free port, which is read back and released for the server
        // to bind.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>Packs a resources folder into an update server's folder, under the version VER.</summary>
    public static void Pack(string resources, string outDir, string ver)
    {
        using (Process pack = Process.Start(Start("pack", resources, outDir, ver))) pack.WaitForExit();
    }

    static ProcessStartInfo Start(params string[] args)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Server.dll"));
        // ArgumentList passes each value as one argument, so paths with spaces need no quoting.
        foreach (string arg in args) start.ArgumentList.Add(arg);
        return start;
    }

    public void Dispose()
    {
        process.Kill();
        process.WaitForExit();
    }
}
