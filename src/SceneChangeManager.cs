/*
 * Switches scenes behind a one-second black transition from UIManage, clearing UI items and
 * stopping long effect audio before the new scene loads. The async path loads in a coroutine and
 * can then create a named UI prefab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 场景转换管理器
/// </summary>
public class SceneChangeManager : MonoSingleton<SceneChangeManager>
{
    //异步操作  
    AsyncOperation async;

    public void ChangeScene(string sceneName)
    {
        MonoSingleton<UIManage>.Instance.BlackCrossing(1f, () => {
            MonoSingleton<UIManage>.Instance.ClearUIItem();
            // This is a synchronous load, so the frame stalls until the scene is ready.
            SceneManager.LoadScene(sceneName);
            Singleton<ToolsManager>.Instance.StopLongEffectAudio();
        });
    }
    public void ChangeSceneAsync(string sceneName,string prefabName = "")
    {
        MonoSingleton<UIManage>.Instance.BlackCrossing(1f, () => {
            MonoSingleton<UIManage>.Instance.ClearUIItem();
            Singleton<ToolsManager>.Instance.StopLongEffectAudio();
            StartCoroutine(BeginLoading(sceneName, prefabName));
        });
    }

    IEnumerator BeginLoading(string sceneName, string prefabName = "")
    {
        //异步读取场景。  
        async = SceneManager.LoadSceneAsync(sceneName);
        yield return async;
        if(async.isDone)
        {
            // An empty prefab name, the default, loads the scene without creating a prefab. A
            // named prefab is created only after loading finishes.
            if (prefabName != "")
            {
                MonoSingleton<UIManage>.Instance.CreatePrefab(prefabName);
            }
        }
    }
}
