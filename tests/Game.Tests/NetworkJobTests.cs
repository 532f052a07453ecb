/*
 * Runs the built program against a local ServerProcess, first for the hot update set by --update
 * and then for the login set by --server. ServerFolder copies the shipped resources, lets a test
 * change their tables, and packs them as a server version, so each test decides which files differ
 * from what the game ships. Checks read the printed screen, the error stream, the files left in
 * the data folder and the requests the server logged.
 */
using System;
using System.IO;
using Xunit;

/// <summary>The hot update against the update server stand-in, played through the built program.</summary>
public class HotUpdateJobTests
{
    const string Panel = "UI Root/ViewHotUpdatePanel/";
    const string Title = "UI Root/ViewMainPanel/Bg/rightPanel/";
    const string ChapterName = "UI Root/ViewChapterPanel/Bg/rightRoot/chapterItem(Clone)[1]/chapterName ";

    /// <summary>An update server's folder packed from a copy of the game's resources, changed by CHANGE first.</summary>
    static string ServerFolder(string ver, Action<string> change = null)
    {
        // NewFolder only makes a path, and the copies create their directories as they go.
        string resources = GameProcess.NewFolder();
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), "*", SearchOption.AllDirectories))
        {
            // Each file keeps its path below Resources, so the copy mirrors the shipped tree.
            string target = resources + file.Substring(Path.Combine(AppContext.BaseDirectory, "Resources").Length);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        change?.Invoke(Path.Combine(resources, "JsonData"));
        string root = GameProcess.NewFolder();
        // Pack writes versionfile.txt at the root and the packed files under root/ver, which is
        // where the tests below read and change them.
        ServerProcess.Pack(resources, root, ver);
        return root;
    }

    [Fact]
    public void FirstRunCopiesTheShippedFilesAndStartsWhenNothingChanged()
    {
        using (ServerProcess server = new ServerProcess(ServerFolder("1.0")))
        {
            string data = GameProcess.NewFolder();
            // Version 1.0 is packed from unchanged resources, so nothing is downloaded. The
            // shipped files are copied into the data folder, only the version file is fetched, and
            // the kept version file still carries the shipped version.
            var (output, errors) = GameProcess.PlayIn(data, "wait 3\nclick " + Title + "saveBtn\nlook\n", "--update", server.Url);
            Assert.Contains(ChapterName + "\"书房疑案\"", output);
            Assert.True(File.Exists(Path.Combine(data, "prefab", "views.unity3d")));
            Assert.True(File.Exists(Path.Combine(data, "json", "tb_z_client_talk.json")));
            Assert.StartsWith("ver:0.01", File.ReadAllText(Path.Combine(data, "versionfile.txt")));
            Assert.True(server.Logged("GET /versionfile.txt 200"));
            Assert.DoesNotContain("/1.0/", server.Log);
        }
    }

    [Fact]
    public void ChangedTablesAreDownloadedAfterAskingAndTheGameShowsThem()
    {
        // Version 2.0 renames chapter 1, removes one table and adds an empty one.
        string root = ServerFolder("2.0", json =>
        {
            string chapters = Path.Combine(json, "tb_z_client_chapter.json");
            File.WriteAllText(chapters, File.ReadAllText(chapters).Replace("书房疑案", "书房新案"));
            File.Delete(Path.Combine(json, "tb_z_client_close_case.json"));
            File.WriteAllText(Path.Combine(json, "tb_z_client_extra.json"), "{\"RECORDS\":[]}");
        });
        // The size is the changed chapter table plus 14 bytes, the length of the new table's text,
        // so it counts both downloads. It is shown in kilobytes to one decimal place.
        long size = new FileInfo(Path.Combine(root, "2.0", "json", "tb_z_client_chapter.json")).Length + 14;
        string total = (size / 1024f).ToString("0.0") + "k";
        using (ServerProcess server = new ServerProcess(root))
        {
            string data = GameProcess.NewFolder();
            var (output, errors) = GameProcess.PlayIn(data,
                "wait 3\nlook\nclick " + Panel + "beSurePanel/btnSure\nlook\nwait 3\nclick " + Title + "saveBtn\nlook\n", "--update", server.Url);
            Assert.Contains(Panel + "beSurePanel/Label \"需要更新" + total + "资源，确定下载吗？\"", output);
            Assert.Contains(Panel + "sliderBg/progressLabel \"已下载：" + total + "/" + total + "\"", output);
            Assert.Contains(Panel + "sliderBg/value \"100%\"", output);
            Assert.Contains(ChapterName + "\"书房新案\"", output);
            Assert.True(File.Exists(Path.Combine(data, "json", "tb_z_client_extra.json")));
            // The table the server dropped is deleted from the data folder too, and the deletion
            // is logged.
            Assert.False(File.Exists(Path.Combine(data, "json", "tb_z_client_close_case.json")));
            Assert.Contains("删除tb_z_client_close_case.json", errors);

            (output, _) = GameProcess.PlayIn(data, "look\n", "--update", server.Url);
            Assert.Contains(Panel + "verLabel \"ver:2.0\"", output);
        }
    }

    [Fact]
    public void OfflineAfterAFirstRunStartsFromTheDataFolder()
    {
        string data = GameProcess.NewFolder();
        using (ServerProcess server = new ServerProcess(ServerFolder("1.0")))
            GameProcess.PlayIn(data, "wait 3\n", "--update", server.Url);
        File.WriteAllText(Path.Combine(data, "json", "tb_z_client_chapter.json"),
            File.ReadAllText(Path.Combine(data, "json", "tb_z_client_chapter.json")).Replace("书房疑案", "本地的案子"));
        var (output, _) = GameProcess.PlayIn(data,
            "wait 1\nlook\nclick " + Panel + "beSurePanel/btnSure\nwait 3\nclick " + Title + "saveBtn\nlook\n", "--update", "http://127.0.0.1:" + ServerProcess.FreePort(), "--offline");
        Assert.Contains(Panel + "beSurePanel/Label \"检测到您未打开网络，游戏更新需要联网操作，点击确定以当前版本进行游戏\"", output);
        Assert.Contains(ChapterName + "\"本地的案子\"", output);
    }

    [Fact]
    public void AFailedCheckOrFileKeepsTheFilesThereAreAndStartsThem()
    {
        string root = ServerFolder("2.0", json =>
            File.WriteAllText(Path.Combine(json, "tb_z_client_chapter.json"), File.ReadAllText(Path.Combine(json, "tb_z_client_chapter.json")).Replace("书房疑案", "书房新案")));
        // The version file still lists the changed chapter table, but its file is removed, so that
        // download gets a 404.
        File.Delete(Path.Combine(root, "2.0", "json", "tb_z_client_chapter.json"));
        string play = "look\nclick " + Panel + "beSurePanel/btnSure\nwait 3\nclick " + Title + "saveBtn\nlook\n";
        using (ServerProcess server = new ServerProcess(root))
        {
            string data = GameProcess.NewFolder();
            // One run fails on the missing file, the other on a version check at a path the server
            // lacks. Both keep the files already there and start with them, so the old chapter
            // name shows.
            var (download, _) = GameProcess.PlayIn(data, "wait 3\nclick " + Panel + "beSurePanel/btnSure\n" + play, "--update", server.Url);
            var (check, _) = GameProcess.PlayIn(data, "wait 3\n" + play, "--update", server.Url + "/nosuch");
            foreach (string output in new[] { download, check })
            {
                Assert.Contains(Panel + "beSurePanel/Label \"更新失败，点击确定以当前版本进行游戏\"", output);
                Assert.Contains(ChapterName + "\"书房疑案\"", output);
            }
            Assert.True(server.Logged("GET /2.0/json/tb_z_client_chapter.json 404"));
        }
    }

    [Fact]
    public void AServerFileNameHoldingAPathIsIgnored()
    {
        string root = ServerFolder("1.0");
        // An added version file line names a file outside its folder. The game has to skip it and
        // still reach the title.
        File.AppendAllText(Path.Combine(root, "versionfile.txt"), "../evil.json|0123|5\r\n");
        File.WriteAllText(Path.Combine(root, "1.0", "evil.json"), "{}");
        using (ServerProcess server = new ServerProcess(root))
        {
            string data = GameProcess.NewFolder();
            var (output, errors) = GameProcess.PlayIn(data, "wait 3\nlook\n", "--update", server.Url);
            Assert.Contains("忽略无效的文件名../evil.json", errors);
            Assert.False(File.Exists(Path.Combine(data, "evil.json")));
            Assert.Contains(Title + "saveBtn [click]", output);
        }
    }
}

/// <summary>NetTest's login through NetMng against the game server stand-in, played through the built program.</summary>
public class LoginJobTests
{
    /// <summary>
    /// Reads the uuid that the game kept in its preferences file.
    /// </summary>
    static string StoredUuid(string data)
    {
        return LitJson.JsonMapper.ToObject(File.ReadAllText(Path.Combine(data, "playerprefs.dat")))["uuid"].ToString();
    }

    [Fact]
    public void FirstLoginStoresANewUuidAndSendsNoEmptyField()
    {
        using (ServerProcess server = new ServerProcess())
        {
            string data = GameProcess.NewFolder();
            // A new data folder has no uuid, so the first login makes a 32-character uuid that the
            // game then stores.
            var (_, errors) = GameProcess.PlayIn(data, "wait 3\nsend NetTest loginPostTest\n", "--server", server.Url);
            Assert.Contains("登录服务器成功", errors);
            Assert.Contains("loginCount=1", errors);
            Assert.Equal(32, StoredUuid(data).Length);
            Assert.True(server.Logged("POST /login loginType=1 200"));
        }
    }

    [Fact]
    public void SecondLoginGetsTheStoredUuidBackEvenAfterTheServerRestarts()
    {
        // The first login is sent on the title after an update, the second during a chapter.
        string users = GameProcess.NewFolder() + ".json";
        string data = GameProcess.NewFolder();
        string root = GameProcess.NewFolder();
        // Packing the shipped resources unchanged gives an update with nothing to download.
        ServerProcess.Pack(Path.Combine(AppContext.BaseDirectory, "Resources"), root, "1.0");
        // The users file outlives this server, so the second server still knows the uuid.
        using (ServerProcess server = new ServerProcess(root, users))
            GameProcess.PlayIn(data, "wait 3\nsend NetTest loginPostTest\n", "--update", server.Url, "--server", server.Url);
        string uuid = StoredUuid(data);
        using (ServerProcess server = new ServerProcess(users: users))
        {
            var (_, errors) = GameProcess.PlayIn(data, GameProcess.StartChapter1 + "send NetTest loginPostTest\n", "--server", server.Url);
            Assert.Contains("loginCount=2", errors);
            Assert.Equal(uuid, StoredUuid(data));
            // The second login sends the kept uuid and keeps the same one, and it is counted as
            // the second login.
            Assert.True(server.Logged("uuid=" + uuid));
        }
    }

    [Fact]
    public void AServerThatIsDownOrAnswersAnErrorFailsTheLogin()
    {
        // Nothing listens on a free port, so the request fails. A path the server lacks answers
        // 404 and fails with the same message.
        var (_, errors) = GameProcess.Play("send NetTest loginPostTest\n", "--server", "http://127.0.0.1:" + ServerProcess.FreePort());
        Assert.Contains("发送登录请求失败", errors);
        using (ServerProcess server = new ServerProcess())
        {
            (_, errors) = GameProcess.Play("send NetTest loginPostTest\n", "--server", server.Url + "/nosuch");
            Assert.Contains("发送登录请求失败", errors);
            Assert.True(server.Logged("POST /nosuch/login loginType=1 404"));
        }
    }

    [Fact]
    public void AnUnknownUuidGetsTheServersErrorInfo()
    {
        using (ServerProcess server = new ServerProcess())
        {
            string data = GameProcess.NewFolder();
            Directory.CreateDirectory(data);
            // Writes a preferences file holding only a uuid the server never gave out.
            File.WriteAllText(Path.Combine(data, "playerprefs.dat"), "{\"uuid\":\"nosuch\"}");
            var (_, errors) = GameProcess.PlayIn(data, "send NetTest loginPostTest\n", "--server", server.Url);
            Assert.Contains("未找到该玩家：nosuch", errors);
            // The failed login leaves the stored uuid as it was.
            Assert.Equal("nosuch", StoredUuid(data));
        }
    }
}
