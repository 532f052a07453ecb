/*
 * Gives lazy access to one component of type T; the static field exists once per closed type, so
 * MonoSingleton<A> and MonoSingleton<B> cache separately.
 */
using UnityEngine;
/// <summary>
/// mono对象的单例父类
/// Instance 先从场景中查找，找不到就新建一个以类型命名的物体挂上自己，并且切换场景时不销毁
/// 不依赖自己的Awake（子类可能自己写了Awake）
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_Instance;

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<T>();
                if (m_Instance == null)
                {
                    m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                DontDestroyOnLoad(m_Instance.gameObject);
            }
            return m_Instance;
        }
    }
}
