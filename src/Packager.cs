/*
 * Holds the persistent-folder paths used by the updater and a recursive file scan whose results
 * sit in shared static lists. It also hashes files with MD5 and loads all downloaded bundles into
 * LoadResources. StartRecursive must run before GetFiles or GetPaths, because it clears and
 * refills both lists.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 打包
/// 脚本功能:
/// 生成本地资源:方便额外下载使用.
/// </summary>
public class Packager
{

    public static string readBundleFilePath = "Assets/ResBundleFile/Resources";

    public static string hotDownloadPath {
        get
        {
            return Application.persistentDataPath;
        }
    }

    /// <summary>
    /// Computed once, when the class is first used.
    /// </summary>
    public static string gameDataVerFiles = hotDownloadPath + "/" + "versionfile.txt";


    //存储目录下所有的文件名称
    private static List<string> files = new List<string>();
    //待设置的路径
    private static List<string> paths = new List<string>();

    //返回所有的待打包的文件名称
    public static List<string> GetFiles()
    {
        // Returns the live list, which the next StartRecursive clears.
        return files;
    }
    //返回待设置的路径
    public static List<string> GetPaths()
    {
        return paths;
    }

    //用于递归生成本地文件资源表
    //1.检查无效资源
    public static void StartRecursive(string path)
    {
        files.Clear();
        paths.Clear();
        Recursive(path);
    }
    /// <summary>
    /// Walks depth first, adding a folder's files before walking its subfolders. It leaves out
    /// .meta and zero-length files and turns backslashes into forward slashes.
    /// </summary>
    private static void Recursive(string path)
    {
        ///Directory.GetFiles 方法。 返回指定目录中的文件的名称（包括其路径）。
        string[] tempFiles = Directory.GetFiles(path);
        string[] tempPaths = Directory.GetDirectories(path);

        foreach (string @temp in tempFiles)
        {
            if (Path.GetExtension(@temp).Equals(".meta")) continue;
            if (new FileInfo(@temp).Length == 0)
            {
                Debug.LogError("文件大小为0" + @temp);
            }
            else
            {
                files.Add(@temp.Replace('\\', '/'));
            }
        }
        foreach (string @temp in tempPaths)
        {
            paths.Add(@temp.Replace('\\', '/'));
            Recursive(@temp);
        }
    }
    //复制文件
    public static void CopyFile(string f, string newpath)
    {
        if (!Directory.Exists(newpath))
        {
            Directory.CreateDirectory(newpath);
        }
        string filename = Path.GetFileName(f);
        string newfile = newpath + "/" + filename;
        // Overwrites an existing file of the same name.
        File.Copy(f, newfile, true);
    }

    /// <summary>
    /// 取文件MD5值
    /// </summary>
    public static string GetMD5file(string file)
    {
        try
        {
            // The hash is 16 bytes, written as 32 lowercase hex characters. Any failure is
            // rethrown with the original message.
            FileStream fs = new FileStream(file, FileMode.Open);
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(fs);
            fs.Close();

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }
            return sb.ToString();
        }
        catch (Exception ex)
        {
            throw new Exception("md5file() fail, error:" + ex.Message);
        }
    }

    public static void LoadAllAssetBundle()
    {
        // Only .unity3d files count, and each is registered under its file name without the
        // extension.
        string[] allFile = Directory.GetFiles(hotDownloadPath + "/" + "prefab");
        foreach (var file in allFile)
        {
            if (Path.GetExtension(file).Equals(".unity3d"))
            {
                string bundleName = Path.GetFileNameWithoutExtension(file);
                AssetBundle assetBundle = AssetBundle.LoadFromFile(file);
                if (assetBundle)
                {
                    LoadResources.AddAssetBundles(bundleName, assetBundle);
                }
            }
        }
    }

    /// <summary>
    /// 目前使用资源文件
    /// </summary>
    public static void DeleteGameData()
    {
        // With this file gone, the next rebuild starts the version at 0.00.
        File.Delete(Packager.gameDataVerFiles);
    }


    
}
