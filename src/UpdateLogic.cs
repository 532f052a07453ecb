/*
 * Runs registered callbacks every frame from Update: keyed ones first, then unkeyed ones in the
 * order they were added.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// 每帧更新逻辑工具类
/// </summary>
public class UpdateLogic : MonoSingleton<UpdateLogic>
{
    public Dictionary<string, Action> funKeyList = new Dictionary<string, Action>();
    public List<Action> funList = new List<Action>();

    public void SetUpdateFun(string key,Action fun)
    {
        // Removing first makes a repeated key replace the old callback instead of throwing.
        RemoveUpdateFun(key);
        funKeyList.Add(key, fun);
    }

    public void SetUpdateFun(Action fun)
    {
        funList.Add(fun);
    }

    public void RemoveUpdateFun(Action fun)
    {
        funList.Remove(fun);
    }

    public void RemoveUpdateFun(string key)
    {
        funKeyList.Remove(key);
    }

    public void RemoveAll()
    {
        funKeyList.Clear();
        funList.Clear();
    }

    void Update()
    {
        // Callbacks must not add or remove entries during this loop, because the collection
        // enumerators throw on modification.
        foreach (var item in funKeyList)
        {
            item.Value();
        }
        foreach (var item in funList)
        {
            item();
        }
    }

}
