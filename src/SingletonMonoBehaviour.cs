using UnityEngine;
/// <summary>
/// mono对象的单例父类
/// 任意继承此类写的类只能加载到场景里
/// 提供了一个getInstance属性
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T: MonoBehaviour {
    /// <summary>
    /// 返回自己的单例对象  如果对象为空，从场景中查找，如果这个类在场景中不存在,返回空
    ///     封装一下，只在第一次查找时查找(这里的代码会运行一次)
    ///只有第一次在场景中查找应该找到的gameobjeck,
    ///后续的awack/start都是直接代入的
    ///那么此后的代码的运行时间比getcomponent运行快
    /// </summary>
    private static T m_Instance;
    /// <summary>
    /// The first read looks in the scene for the object and returns null if none exists; later
    /// reads use the cached reference.
    /// </summary>
    public static T Instance
    {
        get {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<T>();
            }
            return m_Instance;
        }
    }
    /// <summary>
    ///赋值，就这步最关键
    ///将脚本的对象给自己内的单例对象
    ///
    /// 这里将这个gameObject的时候加载进去
    /// </summary>

    virtual protected void Awake() {
        m_Instance = this as T;
    }
 
    /// <summary>
    /// 普通单例类的单例化
    /// </summary>
    public static T Get()
    {
        return Instance;
    }

    /// <summary>
    /// 删除单例，有害的函数。
    /// </summary>
    public static void Destroy() {
        if (m_Instance != null)
        {
            GameObject.Destroy(m_Instance.gameObject);
            m_Instance = null;
        }
    }

}
