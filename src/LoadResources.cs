/*
 * Resolves assets for the game, either from Resources or, in update mode, from the downloaded
 * bundles registered through AddAssetBundles. It also reads downloaded JSON tables from the
 * persistent folder. Packager.LoadAllAssetBundle registers the bundles.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 热更新加载资源
/// 因为没有安装包所以只能卡这个操作了.
/// 替换原理：
///     根据热更新下载文件，捕捉其读取内容，并且进行热更新的替换.
///    **注意:
///     读取是倡assetbundle中读文件，移动中进行load时读取物体
///     （遵循（prefab1），预制件物体名称要对应预制件名称.
///       load("路径，预制体名称",物体名称）
///     2)若是图片非图集类型,读取时需要且图片物体名称需要一样
/// </summary>
public class LoadResources
{
    /// <summary>
    /// 加载资源
    /// </summary>
    /// <param name="path"></param>
    public static T Load<T>(string path) where T : UnityEngine.Object
    {
        //如果未开启更新直接返回
        if (!MonoSingleton<HotUpdate>.Instance.useUpdateMode)
        {
            // The full path is used only here; bundle lookup uses just the last segment.
            return Resources.Load<T>(path);
        }

        string[] pathstr = path.Split('/');
        // Example: "UI/Atlas/main" looks up "main" in each bundle.
        string name = pathstr[pathstr.Length - 1];



        //遍历所有的bundle 读取文件中的资源.
        //外部调用统一的工具加载
        T t;
        t = null;
        // Bundles are tried in dictionary order and the first hit wins, so a name found in two
        // bundles resolves to whichever comes first.
        foreach (KeyValuePair<string, AssetBundle> pair in assetBundles)
        {
            //仅对有效的bundle加以判断
            if (pair.Value != null)
            {
                //应为prefab文件打包后可能内部带有多个对象，自动会读取资源，当要做图集类型的物体也会被加载 但是预制件类型的对象会优先被读取，所以使用的时候需要注意.
                if (typeof(T) == typeof(UIAtlas))
                {
                    // Atlases live on prefabs, so the GameObject is loaded and its component
                    // returned. A GameObject without the component returns null without trying the
                    // other bundles.
                    GameObject obj = pair.Value.LoadAsset<GameObject>(name);
                    if (obj)
                    {
                        t = obj.GetComponent<T>();
                        return t;
                    }
                }
                //加载通过热更新下载过来的文件.t为load过来的模型.
                t = pair.Value.LoadAsset<T>(name);

                if (t)
                {
                    return t;
                }
            }
        }

        Debug.LogError("bundle中未找到" + name);
        return null;
    }

    /// <summary>
    /// 记录加载模型
    /// </summary>
    /// <param name="key">模型名称</param>
    /// <param name="assetBundle">模型</param>
    public static void AddAssetBundles(string key, AssetBundle assetBundle)
    {
        // The first bundle registered under a key is kept; later ones with the same key are
        // ignored.
        if (!assetBundles.ContainsKey(key))
        {
            assetBundles.Add(key, assetBundle);
        }
    }

    //存储加载的assetbundle对象文件
    private static Dictionary<string, AssetBundle> assetBundles = new Dictionary<string, AssetBundle>();

    public static string LoadJsonText(string jsonName)
    {
        // Reads json/name.json from the persistent folder; File.ReadAllText throws if the file is
        // missing.
        return File.ReadAllText(Packager.hotDownloadPath + "/json/" + jsonName + ".json");
    }
}
