/*
 * Destroys its own game object delayTime seconds after it is enabled.
 */
using UnityEngine;

/// <summary>
/// 延时销毁
/// </summary>
public class AutoDestroy : MonoBehaviour
{
    public float delayTime;

    void OnEnable()
    {
        Invoke("Destroy", delayTime);
    }

    void Destroy()
    {
        Destroy(gameObject);
    }
}
