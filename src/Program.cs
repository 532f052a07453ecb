/*
 * Starts the game: Main runs Boot, which reads the options into paths and network settings,
 * registers four scenes by name with setup callbacks, loads the first one and, when a server
 * address is given, adds the login object. Main hands standard input and output to Terminal.Run
 * only when Boot returns true.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 游戏入口：读取参数，注册场景，加载第一个场景，然后交给终端
/// --data DIR 存档目录，--update URL 热更新地址，--server URL 服务器地址，--offline 无网络
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (Boot(args))
        {
            Terminal.Run(Console.In, Console.Out);
        }
    }

    /// <summary>
    /// 读取参数，注册场景并加载第一个场景；参数有误时返回false
    /// </summary>
    public static bool Boot(string[] args)
    {
        string dataPath = "./savedata";
        string updateUrl = null;
        string serverUrl = null;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                // A value option consumes the next argument by advancing i, so "--data dir
                // --offline" sets dataPath to dir and still reads --offline as an option of its
                // own.
                case "--data": dataPath = args[++i]; break;
                case "--update": updateUrl = args[++i]; break;
                case "--server": serverUrl = args[++i]; break;
                case "--offline": Application.internetReachability = NetworkReachability.NotReachable; break;
                // Returning false here makes Main exit without starting the terminal.
                default: Console.Error.WriteLine("unknown option " + args[i]); return false;
            }
        }
        // The default ./savedata is resolved against the working directory, and CreateDirectory
        // leaves an existing folder as it is.
        Application.persistentDataPath = Path.GetFullPath(dataPath);
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        Directory.CreateDirectory(Application.persistentDataPath);
        if (serverUrl != null)
        {
            NetMng.netGateUrl = serverUrl;
        }

        Engine.RegisterScene("Load", () =>
        {
            // Only Load checks AdManager.Get() before adding an AdManager; Update always adds a
            // new one.
            if (AdManager.Get() == null)
            {
                new GameObject("AdManager").AddComponent<AdManager>();
            }
            new GameObject("InitGame").AddComponent<InitGame>();
        });
        Engine.RegisterScene("Update", () =>
        {
            new GameObject("AdManager").AddComponent<AdManager>();
            MonoSingleton<HotUpdate>.Instance.useUpdateMode = true;
            MonoSingleton<HotUpdate>.Instance.updateUrl = updateUrl;
            GameObject uiRoot = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/UI Root"));
            uiRoot.name = "UI Root";
            NGUITools.AddChild(uiRoot, Resources.Load<GameObject>("Prefab/ViewHotUpdatePanel")).name = "ViewHotUpdatePanel";
        });
        Engine.RegisterScene("Start", () => { });
        Engine.RegisterScene("Main", () => { });

        // With --update the first scene is Update, which hands that address to the HotUpdate
        // singleton; without it the first scene is Load.
        Engine.LoadSceneNow(updateUrl != null ? "Update" : "Load");
        if (serverUrl != null)
        {
            // The login can be sent for the whole run, in the first scene and every later one.
            GameObject netTest = new GameObject("NetTest");
            netTest.AddComponent<NetTest>();
            netTest.AddComponent<DonotDestroyObject>();
        }
        return true;
    }
}
