/*
 * Decides at startup whether a hot update runs. If it does, it compares a local file list with one
 * fetched from updateUrl and downloads the files that differ. With useUpdateMode off, the
 * completion callback runs at once. Otherwise a first run copies the packaged files from
 * StreamingAssets to the persistent folder. Every path then rebuilds the local versionfile.txt
 * from the files on disk, fetches the server list and asks the player to confirm. On confirm the
 * panel calls BeginDownload, which queues one coroutine per file; each one starts the next when it
 * succeeds. When the queue empties, stale files are deleted and the callback from
 * SetDownloadCompleteFun runs. A failed check or file instead offers to play on with the current
 * files.
 */
using DG.Tweening;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using LitJson;


/*
 更新流程：
 ①进入游戏时进行android端首次打开的判断，如果是首次打开就将streamingasset下的文件复制到persistent目录中

 ②进入 viewhotupatepanel，执行 hotupdate类的CheckUpdateFile()，执行导入本地文件的代码

 在导入本地文件 initlocalversionfile()里执行了生成有变化文件的versionfile.txt文件,并在修改后检查需要下载文件checkneeddownloadfile()
 然后再执行checkneeddownloadfile()检查需要下载的代码

 在checkNeedUpdateFile() 检查需要下载的文件.里面再执行checkneeddownloadfile() 检查需要下载文件.
 最后执行beginDownload() 开始下载.

 ③ 更换线上的网址后，即可实现文件的下载.
        downloadversionfile() 下载.
     */
public class HotUpdate : MonoSingleton<HotUpdate>
{
    /// <summary>
    /// Off: CheckUpdateFile skips all checking, and LoadResources.Load reads from Resources instead
    /// of from downloaded bundles.
    /// </summary>
    public bool useUpdateMode = false;

    

    /// <summary>
    /// Root of the server. versionfile.txt sits here, and the files sit under root/folder/json or
    /// root/folder/prefab, where the folder comes from the first line of the server list.
    /// </summary>
    public string updateUrl = "https://updates.example/android";

    /// <summary>
    /// Server list parsed by CheckNeedUpdateFile: bare file name to md5 here, and to size in bytes
    /// in webFileSizes. Dictionary.Add throws if a name appears twice.
    /// </summary>
    private Dictionary<string, string> webFiles = new Dictionary<string, string>();
    /// <summary>
    /// Local file name to md5, read back from the versionfile.txt that InitLocalVersionFile has
    /// just rebuilt.
    /// </summary>
    private Dictionary<string, string> localFiles = new Dictionary<string, string>();
    private Dictionary<string, long> webFileSizes = new Dictionary<string, long>();
    /// <summary>
    /// Holds names whose md5 differs or that exist only on the server; needDeleteFiles holds names
    /// that exist only locally.
    /// </summary>
    private List<string> needUpdateFiles = new List<string>();
    private List<string> needDeleteFiles = new List<string>();
    /// <summary>
    /// Text after "ver:" in the server list's first line. It names the server folder the files are
    /// fetched from and is saved as the version on completion.
    /// </summary>
    private string downloadDirectory = "";

    /// <summary>
    /// Pending file downloads in order. Index 0 is the one running, and it removes itself once it
    /// has succeeded.
    /// </summary>
    private List<IEnumerator> allDownLoadMission = new List<IEnumerator>();


    /// <summary>
    /// Runs on finishing, when update mode is off, and as the confirm action after a failure.
    /// </summary>
    System.Action compeleteFun;


    /// <summary>
    /// needDownSize sums the server sizes of needUpdateFiles in bytes. curDownSize is an estimate
    /// scaled from the overall fraction, not a count of bytes received.
    /// </summary>
    long needDownSize=0;
    long curDownSize=0;

    /// <summary>
    /// totalProgress counts the queued files, curProgress those finished, and addProgress the
    /// running file's 0 to 1 fraction.
    /// </summary>
    float totalProgress=0;//总进度
    float addProgress=0;//单个进度
    float curProgress=0;//已经完成

    //1.首先比对本地和线上的文件，是否有版本不一致的。
    //2.若是存在版本不一致的文件，那么就下载那些文件。
    //3.若是文件没有更新，那么就不做任何动作任继续进入游戏。
    public void CheckUpdateFile()
    {
        // In update mode a first run must copy the packaged files before the local list can be
        // built; later runs build it straight away.
        if (useUpdateMode)
        {
            //如果是第一次打开游戏
            if (Singleton<SaveGameTools>.Instance.IsFirstRun())
            {
                // The copy ends by calling InitLocalVersionFile, so both branches reach the same
                // check.
                StartCoroutine(MoveGameResToAndroidDataPath());
            }
            else
            {
                InitLocalVersionFile();
            }
        }
        else
        {
            if (compeleteFun != null)
                compeleteFun();
        }

           
    }



    /// <summary>
    /// 初始化本地文件的md5值
    /// </summary>
    void InitLocalVersionFile()
    {
        // Rebuilds versionfile.txt from what is actually in the persistent folder, so a file that
        // is missing or changed on disk shows up as a difference against the server list.
        Debug.LogError("初始化本地文件md5值");
        //生成非第一次生成versionfile.txt文件
        if (!Directory.Exists(Packager.hotDownloadPath))
            Directory.CreateDirectory(Packager.hotDownloadPath);

        // Keeps the version from the old first line, minus its 4-character "ver:" prefix. A file
        // with no entry lines, or no file at all, gives 0.00. Example: "ver:v2" followed by
        // entries keeps v2.
        string ver = "0.00";
        if (File.Exists(Packager.gameDataVerFiles))
        {
            string[] allStr = File.ReadAllLines(Packager.gameDataVerFiles);
            if (allStr.Length > 1)
            {
                ver = allStr[0].Substring(4);
            }
        }


        //生成新的版本号
        StreamWriter sw = File.CreateText(Packager.gameDataVerFiles);
        // CreateText truncates the old list, so it had to be read above first. Entries follow this
        // header as "name|md5|size", one per line.
        sw.WriteLine("ver:" + ver);

        //当新生成多个文件的时候，添加差异文件
        Packager.StartRecursive(Packager.hotDownloadPath);
        // Paths come from StartRecursive with .meta and empty files already dropped. Only .json,
        // .unity3d and .manifest files get entries; everything else, including the list itself, is
        // skipped.
        var files = Packager.GetFiles();
        foreach (string fileName in files)
        {
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
            string extension = Path.GetExtension(fileName);
            //在传输的时候忽略meta文件和versionfile文件布等于他自己
            if (extension.Equals(".json"))
            {
                long size = new FileInfo(fileName).Length;
                WriteFile(sw, fileName, size);
            }
            else if (fileNameWithoutExtension.Equals("StreamingAssets") || extension.Equals(".meta"))
            {
                continue;
            }
            else if(extension.Equals(".unity3d")|| extension.Equals(".manifest"))
            { 
                long size = new FileInfo(fileName).Length;
                WriteFile(sw, fileName, size);
            }

        }

        // Closed before the check, because CheckNeedDownloadFile reads this file back.
        sw.Close();

        //接下来检查和线上md5信息不一致的文件并下载
        StartCoroutine(CheckNeedUpdateFile());
    }

    /// <summary>
    /// Writes one "name|md5|size" entry keyed by the bare file name, without its folder. A file
    /// that has vanished since the scan gets no entry.
    /// </summary>
    void WriteFile(StreamWriter streamWriter, string fileName,long size)
    {
        if (!File.Exists(fileName))
            return;

        //获取文件名
        string fileNameWith = Path.GetFileName(fileName);
        //得到md5值
        string md5 = Packager.GetMD5file(fileName);

        streamWriter.WriteLine(fileNameWith + "|" + md5 + "|" + size);
    }

    //1.指定下载服务器网址与信息的文本文件。
    //2.读取线上文件的数据。
    //3.判断是否需要更新。执行检查本地文件是否存在。
    IEnumerator CheckNeedUpdateFile()
    {
        // Fetches the server list, fills webFiles, works out the differences, and then either asks
        // to download or completes at once.
        Debug.LogError("开始检查需要下载的文件");
        //download 检查版本文件...
        UnityWebRequest request = UnityWebRequest.Get(updateUrl + "/" + "versionfile.txt");
        yield return request.Send();

        // A failed request is not parsed: the player is told and goes on with the files there are.
        if (request.isNetworkError || request.isHttpError)
        {
            Debug.LogError(request.error);
            request.Dispose();
            RunFailSubLogic();
            yield break;
        }

        //将线上文件改为回车为，分割，读入到webfiles中
        string[] downloadStr = request.downloadHandler.text.Replace("\r\n", ",").Split(',');
        request.Dispose();
        // Line breaks become commas before splitting. Element 0 is the "ver:folder" header, and
        // the last element is the empty text after the final line break, which the loop skips.
        // Example: "ver:v2\r\na.json|abc|10\r\n" gives ["ver:v2","a.json|abc|10",""] and the
        // folder v2.
        downloadDirectory = downloadStr[0].Substring(4);
        for (int i = 1; i < downloadStr.Length; i++)
        {
            if (i == downloadStr.Length - 1)
                break;
            string[] webFileStr = downloadStr[i].Split('|');
            // Names with folder parts or path characters are dropped, because each name is later
            // joined into save and delete paths.
            if (!IsPlainFileName(webFileStr[0]))
            {
                Debug.LogError("忽略无效的文件名" + webFileStr[0]);
                continue;
            }
            webFiles.Add(webFileStr[0], webFileStr[1]);
            // The third field is the size in bytes; long.Parse throws if it is not a number.
            webFileSizes.Add(webFileStr[0], long.Parse(webFileStr[2]));
        }

        CheckNeedDownloadFile();

        // Only files that need updating count toward the size shown to the player.
        foreach (var file in needUpdateFiles)
        {
            needDownSize += webFileSizes[file];
        }

        //有需要更新的文件时提示下载
        if (needUpdateFiles.Count > 0)
        {
            string desc = "需要更新" + GetTotalSize() + "资源，确定下载吗？";
            // The confirm button hands control to the panel, which hides the dialog and calls
            // BeginDownload.
            ViewHotUpdatePanel.instance.OpenSurePanel(desc, () =>
            {
                ViewHotUpdatePanel.instance.StartDownload();         
            });
        }
        else 
        {
            // Nothing differs, so deletions and the callback run straight away.
            RunCompeleteSubLogic();
        }

       
    }

    /// <summary>
    /// Must be set before CheckUpdateFile runs; the panel does this in its Awake.
    /// </summary>
    public void SetDownloadCompleteFun(System.Action action)
    {
        compeleteFun = action;
    }

    //文件名不能包含目录部分
    private static bool IsPlainFileName(string name)
    {
        // Example: "a.json" passes, while "json/a.json", "..\\a.json", "." and "" all fail.
        return !string.IsNullOrEmpty(name)
            && name != "." && name != ".."
            && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
            && name.IndexOf('/') < 0 && name.IndexOf('\\') < 0
            && Path.GetFileName(name) == name;
    }


    /// <summary>
    /// 1.遍历检查需要下载的文件
    /// 2.最后使用needupdatefiles集合，判断是否有这个needupdatefiles.
    /// </summary>
    void CheckNeedDownloadFile()
    {
        // Reads back the list InitLocalVersionFile just wrote, skipping its header line; the first
        // two fields of each entry become name and md5.
        if (File.Exists(Packager.gameDataVerFiles))
        {
            string[] localFileStr = File.ReadAllLines(Packager.gameDataVerFiles);
            for (int i = 1; i < localFileStr.Length; i++)
            {
                string[] readFileStr = localFileStr[i].Split('|');
                localFiles.Add(readFileStr[0], readFileStr[1]);
            }
        }

        //在web仓库中遍历判断本地是否有需要更新或者没有的文件
        foreach (KeyValuePair<string, string> webFile in webFiles)
        {
            // A server name is needed when it is missing locally or when its md5 differs. Equal
            // md5s mean the local file is kept.
            if (localFiles.ContainsKey(webFile.Key))
            {
                if (localFiles[webFile.Key] != webFile.Value)
                {
                    needUpdateFiles.Add(webFile.Key);
                }
            }
            else
            {
                needUpdateFiles.Add(webFile.Key);
            }
        }

        //使用文件仓库中的信息对比本地信息不一致的清除
        foreach (KeyValuePair<string, string> localFile in localFiles)
        {
            // Local names the server no longer lists are removed only after a successful finish,
            // in DeleteFile.
            if (!webFiles.ContainsKey(localFile.Key))
            {
                needDeleteFiles.Add(localFile.Key);
            }
        }

    }

    /// <summary>
    /// Maps each stale name to the folder its extension would download into. Names with other
    /// extensions are logged, but nothing is deleted for them. File.Delete does nothing for a path
    /// that no longer exists.
    /// </summary>
    public void DeleteFile()
    {
        foreach (var deleteFile in needDeleteFiles)
        {
            if (!IsPlainFileName(deleteFile))
                continue;
            string extension = Path.GetExtension(deleteFile);
            //如果是json文件，从json目录中删除
            if(extension.Equals(".json"))
                File.Delete(Packager.hotDownloadPath+"/json/"+ deleteFile);
            if (extension.Equals(".unity3d")||extension.Equals(".manifest"))
                File.Delete(Packager.hotDownloadPath + "/prefab/" + deleteFile);
            Debug.LogWarning("删除" + deleteFile);
        }
    }
   

    //1.开始加载update文件.
    public void BeginDownload()
    {
        Debug.LogError("开始下载");
        ViewHotUpdatePanel.instance.downloadProgress.value = 0;
        curProgress = 0;
       // Resets progress so that totalProgress counts only the files queued below.
       totalProgress = 0;

        //下载对应的version文件,覆盖本地文件
        DownloadVersionFile();

        // The server list was just started beside the queue, outside the count, and replaces the
        // local versionfile.txt; its header gives the ver kept at the next rebuild. Each name is
        // queued by extension: .json to json/, and .unity3d and .manifest to prefab/. Other
        // extensions queue nothing.
        foreach (var updateFile in needUpdateFiles)
        {
            string extension = Path.GetExtension(updateFile);
            //如果是json文件，下载到json目录中
            if (extension.Equals(".json"))
                Download(Packager.hotDownloadPath + "/" + "json" + "/" + updateFile, updateUrl + "/" +downloadDirectory +"/"+ "json" + "/" + updateFile );
            if (extension.Equals(".unity3d"))
                Download(Packager.hotDownloadPath + "/" + "prefab" + "/" + updateFile, updateUrl + "/" + downloadDirectory + "/" + "prefab" + "/" + updateFile);

            if (extension.Equals(".manifest"))
                Download(Packager.hotDownloadPath + "/" + "prefab" + "/" + updateFile, updateUrl + "/" + downloadDirectory + "/" + "prefab" + "/" + updateFile);
        }

        //开始下载协程队列中的任务，没有任务时直接完成
        if (allDownLoadMission.Count > 0)
            StartCoroutine(allDownLoadMission[0]);
        else
            RunCompeleteSubLogic();
    }

    /// <summary>
    /// Runs right away and is not counted in progress; if it fails, the failure is only logged.
    /// </summary>
    public void DownloadVersionFile()
    {
        Download(Packager.hotDownloadPath + "/" + "versionfile.txt", updateUrl + "/" + "versionfile.txt",false);
    }


    //savePath:保存文件的文件夹名和名称.
    // downloadPath:在仓库哪个文件中检索
    public void Download(string savePath, string downloadPath,bool needAdd=true)
    {
        // Creating the coroutine does not run it. Queued files wait for the chain started in
        // BeginDownload, while needAdd false starts immediately.
        IEnumerator ie= DownloadFile(savePath, downloadPath, needAdd);
        if (needAdd)
        {
            totalProgress++;
            allDownLoadMission.Add(ie);
        }
        else 
        {
            StartCoroutine(ie);    
        }
       
    }

    /// <summary>
    /// Polls every 0.02 s while the request runs, updating the bar and labels for queued files. On
    /// success it writes the bytes, removes itself from the queue and starts the next entry.
    /// </summary>
    IEnumerator DownloadFile(string savePath, string downloadPath,bool needAdd)
    {
        //开始请求地址
        UnityWebRequest webRequest = UnityWebRequest.Get(downloadPath);
        //设置访问超时时间
        webRequest.timeout = 30;
        //设置内部开始请求   
        webRequest.Send();
        //如果下载器还没有完成.
        while (!webRequest.isDone)
        {
            //如果是下载文件，则修改进度(不希望下载虚影)
            if (needAdd)
            {
                addProgress = webRequest.downloadProgress;
                // Example: with 4 files queued, 1 done and the current one at 0.5, this gives (1 +
                // 0.5) / 4 = 0.375, shown as 37%.
                float cur = (curProgress + addProgress) / totalProgress;

                // Assumes files of equal size; it is scaled from the fraction, not from bytes
                // received. The bar below is only ever raised, never moved back.
                curDownSize = (long)(cur * needDownSize);
               
                //限制进度继续走
                if (cur >= ViewHotUpdatePanel.instance.downloadProgress.value)
                    ViewHotUpdatePanel.instance.downloadProgress.value = cur;

                ViewHotUpdatePanel.instance.progressLabel.text = "已下载：" + GetCurSize() + "/" + GetTotalSize();
                ViewHotUpdatePanel.instance.progressValue.text = Math.Floor(cur*100)+"%";
            }
            // Yields between polls so the UI can redraw.
            yield return new WaitForSeconds(0.02f);
        }
        // A failed or timed-out request writes nothing, and a failed file stops the update.
        if (!webRequest.isNetworkError && !webRequest.isHttpError)
        {
            //开始接受一个流数据
            byte[] data = webRequest.downloadHandler.data;
            //确保保存的文件夹已经创建
            string directoryName = Path.GetDirectoryName(savePath);
            // Creates json/ or prefab/ on first use.
            if (!Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }
            // Overwrites any older copy of the file.
            File.WriteAllBytes(savePath, data);

            // Only queued files advance the chain; the version file stops here.
            if (needAdd)
            {
                //下载成功，从队列中移除下载
                allDownLoadMission.RemoveAt(0);
                //如果列表中还有任务执行下一个
                //下载一个文件接着执行下一个
                if (allDownLoadMission.Count > 0)
                {
                    // Counted only when another file follows; after the last file the bar is set
                    // to 1 directly below.
                    curProgress++;
                    //延长下载速度
                    yield return new WaitForSeconds(0.02f);
                    //这里为什么不-1，应为执行下载后，它的所以会相加一个比如没有下载时是0，执行了第一个进行下载就变成了1.
                    StartCoroutine(allDownLoadMission[0]);

                }
                else
                {
                    //资源下载完
                    ViewHotUpdatePanel.instance.downloadProgress.value = 1;
                    // At the end the displayed current size is replaced by the total.
                    ViewHotUpdatePanel.instance.progressLabel.text = "已下载：" + GetTotalSize() + "/" + GetTotalSize();
                    ViewHotUpdatePanel.instance.progressValue.text = 100 + "%";
                    yield return new WaitForSeconds(0.2f);
                    // Runs after a short pause so the full bar is seen.
                    RunCompeleteSubLogic();
                }

            }

        }
        else
        {
            // The queue stays on this entry and no further file starts. The player is offered to
            // continue with what is on disk.
            Debug.LogError(webRequest.error);
            if (needAdd)
                RunFailSubLogic();
        }
        // Disposed on both paths, after the data has been copied out.
        webRequest.Dispose();
    }



    //热更新下载完成更改面板隐藏 并执行回调
    public void RunCompeleteSubLogic()
    {
        //在执行完成后才去删除文件,并不会导致资源下载过程中出现问题
        DeleteFile();
        // The callback starts the game before the version is saved below.
        if (compeleteFun != null)
            compeleteFun();

        //写入本次游戏文件版本号
        Singleton<SaveGameTools>.Instance.SetPlayerData(SaveConstant.LASTVERSION, "ver:" + downloadDirectory);
        Debug.Log("热更新资源加载完毕");
    }

    //检查或下载失败时提示，确定后以当前版本进行游戏
    void RunFailSubLogic()
    {
        // The dialog may have been hidden by StartDownload, so it is shown again. With no callback
        // set, the confirm button stays hidden.
        ViewHotUpdatePanel.instance.beSurePanel.SetActive(true);
        ViewHotUpdatePanel.instance.OpenSurePanel("更新失败，点击确定以当前版本进行游戏", compeleteFun);
    }

    /// <summary>
    /// First-run copy of the packaged files. StreamingAssets is read through WWW because on Android
    /// it lies inside the package and cannot be opened with File APIs.
    /// </summary>
    IEnumerator MoveGameResToAndroidDataPath()
    {
        Debug.LogError("android首次运行时把streamingasset下的文件移动到persistent中");
        string loadPath = Application.streamingAssetsPath + "/versionfile.txt";
        using (WWW www = new WWW(loadPath))
        {
            yield return www;
            // A read error ends the coroutine here, before any copy or check.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error);
                yield break;
            }

            // Target folders must exist before WriteAllBytes writes into them.
            if (!Directory.Exists(Application.persistentDataPath + "/json"))
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/json");
            }
            if (!Directory.Exists(Application.persistentDataPath + "/prefab"))
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/prefab");
            }

            // The packaged list is stored first; InitLocalVersionFile rebuilds it from the copied
            // files anyway.
            File.WriteAllBytes(Application.persistentDataPath + "/" + "versionfile.txt", www.bytes);
            // Uses the same line splitting as the server list. Entries are copied one at a time,
            // each waiting for its read to finish.
            string[] readStr = www.text.Replace("\r\n", ",").Split(',');
            for (int i = 1; i < readStr.Length; i++)
            {
                // Matched with Contains rather than by extension, so only .json and .unity3d names
                // are copied. The empty last element matches neither.
                string needCopyFile = readStr[i].Split('|')[0];
                //除了meta文件外，其余需要复制的文件.
                if (needCopyFile.Contains(".json"))
                {
                    //使用www读取字节流
                    using (WWW www2 = new WWW(Application.streamingAssetsPath + "/" + "json" + "/" + needCopyFile))
                    {
                        yield return www2;
                        //使用file流写入字节流
                        File.WriteAllBytes(Application.persistentDataPath + "/" + "json" + "/" + needCopyFile, www2.bytes);
                    }

                }
                if (needCopyFile.Contains(".unity3d"))
                {
                    using (WWW www2 = new WWW(Application.streamingAssetsPath + "/" + "prefab" + "/" + needCopyFile))
                    {
                        yield return www2;
                        File.WriteAllBytes(Application.persistentDataPath + "/" + "prefab" + "/" + needCopyFile, www2.bytes);
                    }
                }
            }
            // Continues with the normal check once everything is copied.
            InitLocalVersionFile();
        }

    }


    /// <summary>
    /// Shows bytes in k, or in m above 1000 k, with one decimal. Example: 512000 bytes is 500.0k,
    /// while 2097152 bytes is 2048 k and so shows 2.0m.
    /// </summary>
    public string GetTotalSize()
    {
        float size = needDownSize / 1024f;
        if (size > 1000)
        {
            size /= 1024;
            return size.ToString("0.0") + "m";
        }
        else 
        {
            return size.ToString("0.0") + "k";
        }
    }

    /// <summary>
    /// Applies the same formatting to the estimated curDownSize.
    /// </summary>
    public string GetCurSize()
    {
        float size = curDownSize / 1024f;
        if (size > 1000)
        {
            size /= 1024;
            return size.ToString("0.0") + "m";
        }
        else
        {
            return size.ToString("0.0") + "k";
        }
    }
}
