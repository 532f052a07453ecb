using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// gameOBject缓存池
/// </summary>
public class GameObjectBuffer<T> where T:Object
{
    /// <summary>
    /// 目前存在类型为T(参数为类型)的obeject列表
    /// </summary>
    public List<T> curItemList = new List<T>();
    /// <summary>
    /// 已经回收的列表
    /// </summary>
    public List<T> bufferItemList = new List<T>();
    /// <summary>
    /// 创建方法
    /// </summary>
    public System.Func<T> createFun;
    /// <summary>
    /// 取消方法
    /// </summary>
    public System.Action<T> clearFun;
    /// <summary>
    /// 设置创建方法
    /// </summary>
    public void SetCreateFun(System.Func<T> fun)
    {
        // createFun must be set before CreateNewItem runs with an empty pool. Otherwise the null
        // delegate throws.
        createFun = fun;
    }
    /// <summary>
    /// 设置销毁方法
    /// </summary>
    public void SetClearFun(System.Action<T> fun)
    {
        // clearFun runs on every object returned to the pool, in both RemoveGoOfIndex and
        // RemoveAll.
        clearFun = fun;
    }
    /// <summary>
    /// 返回值是T（参数是类型）的方法：创建新的gameobject或取缓存池中的gameobject并将该项目加入到当前的物体集合中
    /// </summary>
    public T CreateNewItem()
    {
        // 对当前物体结合赋值
        T returnGo;
        // 如果缓存池为空
        if(bufferItemList.Count==0)
        {
            // 创建新的物体
            returnGo = createFun();
        }else{
            // 取第一个，给返回值并从已经回收的列表中删除
            returnGo = bufferItemList[0];
            // Reuse takes the oldest recycled object first. Nothing undoes clearFun on reuse, so
            // the caller must reactivate or reset the object.
            bufferItemList.RemoveAt(0);
        }
        
        // 将该物体加入到当前的物体集合中
        curItemList.Add(returnGo);
        return returnGo;
    }

    /// <summary>
    /// 移除指定位置的物体并将其加入到缓存池中
    /// </summary>
    /// <param name="index"></param>
    public void RemoveGoOfIndex(int index)
    {
        // 从当前物体集合中取出指定索引的Go
        T go = curItemList[index];
        // 放入列表的末尾
        bufferItemList.Add(go);
        // 执行取消回调
        clearFun(go);
        // 移除指定索引的物体
        curItemList.RemoveAt(index);
    }

    /// <summary>
    /// 从缓存池中创建指定数量的物体添加到当前物体列表中
    /// </summary>
    public void RemoveBufferListToCurList(int num)
    {

        // Moves objects from the front of the pool without createFun or any reset. A num larger
        // than the pool size throws ArgumentOutOfRangeException.
        for (int i = 0; i < num; i++)
        {
            curItemList.Add(bufferItemList[0]);
            bufferItemList.RemoveAt(0);
        }
    }
    /// <summary>
    /// 取消对数据的引用
    /// </summary>
    public void ClearAllData()
    {
        // Drops both lists without calling clearFun, so no object is hidden or destroyed here.
        curItemList.Clear();
        bufferItemList.Clear();
    }
    /// <summary>
    /// 获取目前管理物体的数量
    /// </summary>
    public int GetCurListSize()
    {
        return curItemList.Count;
    }
    /// <summary>
    /// 根据index获取目前管理物体中指定的物体
    /// </summary>
    public T GetGoOfIndex(int index)
    {
        // Indexes follow insertion order and shift down after RemoveGoOfIndex.
        return curItemList[index];
    }
    /// <summary>
    /// 移除所有物体
    /// </summary>
    public void RemoveAll()
    {
        // 从当前物体集合的第一个开始取出，装入缓存池，执行销毁回调
        foreach (T go in curItemList)
        {
            // Each object is pooled before clearFun runs on it. clearFun must not change
            // curItemList while this foreach enumerates it.
            bufferItemList.Add(go);
            clearFun(go);
        }
        // 清空当前集合
        curItemList.Clear();
    }
}

/// <summary>
/// 管理GameObject的GameObjectBuffer
/// </summary>
public class GameObjectBuffer
{
    private GameObjectBuffer<GameObject> gameObjectBuffer;

    public GameObjectBuffer()
    {
        // The default only hides the object. SetClearFun replaces it entirely, so a replacement
        // must hide the object itself if that is still wanted.
        gameObjectBuffer = new GameObjectBuffer<GameObject>();
        // 如果没用管理额外的方法，就只执行setActive
        gameObjectBuffer.SetClearFun((go)=>{go.SetActive(false);});
    }

    /// <summary>
    /// 目前存在的物体列表
    /// </summary>
    public List<GameObject> curItemList
    {
        // Returns the inner list itself, so changes made through it change the pool.
        get { return gameObjectBuffer.curItemList; }
    }
    /// <summary>
    /// 已经回收的列表
    /// </summary>
    public List<GameObject> bufferItemList
    {
        get { return gameObjectBuffer.bufferItemList; }
    }
    /// <summary>
    /// 设置创建方法
    /// </summary>
    public void SetCreateFun(System.Func<GameObject> fun)
    {
        gameObjectBuffer.createFun = fun;
    }
    /// <summary>
    /// 设置销毁方法
    /// </summary>
    public void SetClearFun(System.Action<GameObject> fun)
    {
        gameObjectBuffer.clearFun = fun;
    }
    /// <summary>
    /// 创建新的物体或取缓存池中的物体
    /// </summary>
    public GameObject CreateNewItem()
    {
        return gameObjectBuffer.CreateNewItem();
    }
    /// <summary>
    /// 移除指定位置的物体并将其加入到缓存池中
    /// </summary>
    public void RemoveGoOfIndex(int index)
    {
        gameObjectBuffer.RemoveGoOfIndex(index);
    }
    /// <summary>
    /// 从缓存池中取指定数量的物体添加到当前物体列表中
    /// </summary>
    public void RemoveBufferListToCurList(int num)
    {
        gameObjectBuffer.RemoveBufferListToCurList(num);
    }
    /// <summary>
    /// 取消对数据的引用
    /// </summary>
    public void ClearAllData()
    {
        gameObjectBuffer.ClearAllData();
    }
    /// <summary>
    /// 获取目前管理物体的数量
    /// </summary>
    public int GetCurListSize()
    {
        return gameObjectBuffer.GetCurListSize();
    }
    /// <summary>
    /// 根据index获取目前管理物体中指定的物体
    /// </summary>
    public GameObject GetGoOfIndex(int index)
    {
        return gameObjectBuffer.GetGoOfIndex(index);
    }
    /// <summary>
    /// 移除所有物体
    /// </summary>
    public void RemoveAll()
    {
        gameObjectBuffer.RemoveAll();
    }
}
