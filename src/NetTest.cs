/*
 * Logs in to the server through NetMng and keeps the server-issued player id in PlayerPrefs under
 * "uuid". loginPostTest posts loginType together with any saved uuid to the "login" route.
 * handleLoginCallBack checks errorCode, stores the returned uuid unless a different one is already
 * saved, and logs the remaining player fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class NetTest : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

        loginGetText();
    }

    public void loginGetText()
    {
        if (PlayerPrefs.HasKey("uuid"))
        {
            string uuid = PlayerPrefs.GetString("uuid");
        }
    }

    public void loginPostTest()
    {
        // With no saved uuid, the entry becomes "uuid=", which httpPostRequest drops, so the
        // server receives only loginType.
        string uuid = "";

        if (PlayerPrefs.HasKey("uuid"))
        {
            uuid = PlayerPrefs.GetString("uuid");
        }
        
        NetMng.instance.httpPostRequest("login", new string[] { "loginType=1", "uuid=" + uuid }, handleLoginCallBack);
    }

    public void handleLoginCallBack(bool res, Dictionary<string, object> msg)
    {       
        
        if (res)
        {
            // The reply is expected to carry errorCode, where 0 means success with the player data
            // as a nested object under "msg"; other codes come with a text under "errorInfo".
            int errorCode = (int)msg["errorCode"];
            if (0 == errorCode)
            {
                Dictionary<string, object> playerInfo = (Dictionary<string, object>)msg["msg"];
                
                if (playerInfo.ContainsKey("uuid"))
                {
                    
                    string newUUID = (string)playerInfo["uuid"];
                    string oldUUID = PlayerPrefs.GetString("uuid");

                    // A saved uuid that differs from the server's is logged as an error and kept
                    // unchanged. A matching uuid, or none at all, leads to the server's value
                    // being written.
                    if ( PlayerPrefs.HasKey("uuid") && oldUUID != newUUID)
                    {
                        Debug.LogError("客户端已经有UUID，服务器又重新给了UUID，要做处理");
                        return;
                    }

                    PlayerPrefs.SetString("uuid", newUUID);

                    Debug.Log("登录服务器成功");
                    Debug.Log("玩家的信息:");
                    // Logs every player field except uuid.
                    foreach (var item in playerInfo)
                    {
                        if (item.Key == "uuid")
                        {
                            continue;
                        }
                        Debug.Log(item.Key + "=" + item.Value);                       
                    }
                }
            }
            else
            {
                string errorInfo = (string)msg["errorInfo"];
                Debug.Log(errorInfo);
            }
           
        }
        else
        {
            Debug.Log("发送登录请求失败");
        }
    }
}
