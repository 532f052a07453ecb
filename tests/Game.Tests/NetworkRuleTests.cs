/*
 * Tests for the HTTP request helper and the update checker. The first test serves a temporary
 * folder from a local server, points NetMng's static gate URL at it, waits for the reply callback,
 * and then checks both the parsed reply and the server's request log. The other two tests reach
 * HotUpdate's private fields and method by reflection, to seed version data and then read back the
 * download and delete lists and the formatted sizes. The gate URL is shared static state, so it is
 * put back before any assertion can throw.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("game")]
public class NetworkRuleTests
{
    /// <summary>
    /// Looks the field up on HotUpdate only, so target must be a HotUpdate instance; a wrong name
    /// makes GetField return null and the call throw.
    /// </summary>
    static object Field(object target, string name)
    {
        return typeof(HotUpdate).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
    }

    [Fact]
    public void NetMngJoinsGetParametersAndHandsOnTheReply()
    {
        string root = GameProcess.NewFolder();
        Directory.CreateDirectory(root);
        File.WriteAllText(Path.Combine(root, "table.json"), "{\"errorCode\":0,\"count\":3}");
        using (ServerProcess server = new ServerProcess(root))
        {
            string old = NetMng.netGateUrl;
            NetMng.netGateUrl = server.Url;
            Dictionary<string, object> reply = null;
            // The callback keeps the parsed dictionary only when res is true, so a failed request
            // leaves reply null and the count assertion throws.
            NetMng.instance.httpGetRequest("table.json", new[] { "a=1", "b=2" }, (res, msg) => reply = res ? msg : null);
            // Gives the request half a second of engine time to finish before the reply is read.
            Engine.Run(0.5f);
            NetMng.netGateUrl = old;
            Assert.Equal(3, reply["count"]);
            // The log line shows the query pairs joined after '?' with '&', in the order given.
            Assert.True(server.Logged("GET /table.json?a=1&b=2 200"));
        }
    }

    [Fact]
    public void VersionFilesAreComparedByMd5ForChangedNewAndRemovedFiles()
    {
        HotUpdate update = new GameObject("update").AddComponent<HotUpdate>();
        // Local list is a header line and then name|md5|… entries. Against the web list, same.json
        // matches, changed.json differs (bb vs b2), new.unity3d exists only on the web and
        // removed.json only locally, so two files are downloaded and one is deleted.
        File.WriteAllLines(Packager.gameDataVerFiles, new[] { "ver:1", "same.json|aa|1", "changed.json|bb|1", "removed.json|cc|1" });
        Dictionary<string, string> web = (Dictionary<string, string>)Field(update, "webFiles");
        web.Add("same.json", "aa");
        web.Add("changed.json", "b2");
        web.Add("new.unity3d", "dd");
        typeof(HotUpdate).GetMethod("CheckNeedDownloadFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(update, null);
        // The version file is removed before asserting, so a failure does not leave it for other
        // tests.
        File.Delete(Packager.gameDataVerFiles);
        Object.Destroy(update.gameObject);
        Assert.Equal(new[] { "changed.json", "new.unity3d" }, (List<string>)Field(update, "needUpdateFiles"));
        Assert.Equal(new[] { "removed.json" }, (List<string>)Field(update, "needDeleteFiles"));
    }

    [Fact]
    public void SizesShowInKUpTo1000KAndInMAbove()
    {
        HotUpdate update = new GameObject("update").AddComponent<HotUpdate>();
        FieldInfo need = typeof(HotUpdate).GetField("needDownSize", BindingFlags.NonPublic | BindingFlags.Instance);
        FieldInfo cur = typeof(HotUpdate).GetField("curDownSize", BindingFlags.NonPublic | BindingFlags.Instance);
        // 1024000 / 1024 = 1000.0, which is still shown in k at the boundary; 2097152 / 1024 =
        // 2048 is over 1000, so it becomes 2097152 / 1048576 = 2.0 m.
        need.SetValue(update, 1024000L);
        cur.SetValue(update, 2097152L);
        Assert.Equal(("1000.0k", "2.0m"), (update.GetTotalSize(), update.GetCurSize()));
        Object.Destroy(update.gameObject);
    }
}
