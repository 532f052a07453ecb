using UnityEngine;
/// <summary>
/// 普通的单例模式
/// </summary>
public class Singleton<T> where T : new()
{
    /// <summary>
    /// 线程安全的（不太懂 = =）
    /// </summary>
    static readonly object objlock = new object();

    /// <summary>
    /// 饿汉式创建
    /// </summary>
    private class SingletonCreator
    {
        /// <summary>
        /// Never built now: Get returns the object Instance creates, so both give the same one.
        /// </summary>
        internal static readonly T instance = new T();
    }

    private static T _instance;
    public static T Instance
    {

        // Double-checked lock: the second null test stops two threads from both creating an
        // instance.
        get {
            if (_instance == null) {
                lock (objlock) {
                    if (_instance == null) {
                        _instance = new T();
                    }
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// 普通的单例化吧
    /// </summary>
    public static T Get()
    {
        return Instance;
    }

}
