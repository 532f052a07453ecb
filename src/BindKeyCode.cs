/*
 * Binds keyboard and mouse input to actions by registering per-frame checks with UpdateLogic. Each
 * check is stored under the key code's name or a mouse key string. Each check calls its action
 * only when Unity's Input reports the matching state for that frame. The class also plays two
 * short interface sounds through ToolsManager.
 */
using UnityEngine;

public class BindKeyCode:Singleton<BindKeyCode>
{
    // MouseDown字符
    public string[] KEYMOUSEDOWN = new string[3]{"KEYMOUSEDOWN_0","KEYMOUSEDOWN_1","KEYMOUSEDOWN_2"};
    // 注册按键回调
    public void SetKeyFun(KeyCode code,System.Action action)
    {
        // All three key methods register under code.ToString(), so they share one name per
        // KeyCode, and RemoveKeyFun(code) targets that same name.
        MonoSingleton<UpdateLogic>.Instance.SetUpdateFun(code.ToString(),()=>{
            // GetKey is true on every frame the key is held, so the action repeats while the key
            // stays down.
            if(Input.GetKey(code))
            {
                action();
            }
        });
    }
    // 注册按键弹起回调
    public void SetKeyUpFun(KeyCode code,System.Action action)
    {
        MonoSingleton<UpdateLogic>.Instance.SetUpdateFun(code.ToString(),()=>{
            if(Input.GetKeyUp(code))
            {
                action();
            }
        });
    }
    // 注册按键按下回调
    public void SetKeyDownFun(KeyCode code,System.Action action)
    {
        MonoSingleton<UpdateLogic>.Instance.SetUpdateFun(code.ToString(),()=>{
            if(Input.GetKeyDown(code))
            {
                action();
            }
        });
    }
    // 注册鼠标按下方法
    public void SetMouseDownFun(int button,System.Action action)
    {
        MonoSingleton<UpdateLogic>.Instance.SetUpdateFun(KEYMOUSEDOWN[button],()=>{
            if(Input.GetMouseButtonDown(button))
            {
                action();
            }
        });
    }

    // 取消按键回调
    public void RemoveKeyFun(KeyCode code)
    {
        MonoSingleton<UpdateLogic>.Instance.RemoveUpdateFun(code.ToString());
    }
    // 取消mousedown回调
    public void RemoveKeyFun(int index)
    {
        // Uses the same index-to-string table as SetMouseDownFun, so the index must again be 0 to
        // 2.
        MonoSingleton<UpdateLogic>.Instance.RemoveUpdateFun(KEYMOUSEDOWN[index]);
    }

    // 鼠标点击音效
    public void PlayClick()
    {
        Singleton<ToolsManager>.Instance.PlayShortEffectAudio("knock");
    }
    
    // 按键音效
    public void PlayButton()
    {
        Singleton<ToolsManager>.Instance.PlayShortEffectAudio("click_1");
    }
}
