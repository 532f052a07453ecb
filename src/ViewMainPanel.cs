/*
 * Title-screen panel. On Awake it registers itself as the static instance, starts the main
 * background music, finds its buttons under the Bg hierarchy, and wires hover and click handlers
 * through ToolsManager. Clicks open other panels (chapter select, save/load in read mode,
 * settings): each creates its prefab through UIManage, then calls BeginShow on the static instance
 * that the new panel sets. The background texture runs an endless cycle in PlayAnimation that
 * fades in, tints, fades out and then restarts itself on the next round texture, panning the image
 * across the screen as it goes.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class ViewMainPanel : MonoBehaviour
{
    public static ViewMainPanel instance;

    public GameObject newGameBtn;
    public GameObject continueBtn;
    public GameObject settingBtn;
    public UITexture mainTexture;
    /// <summary>
    /// Filled once, when the component is created, from the list held by RoundTextureDataSystem;
    /// PlayAnimation indexes into it.
    /// </summary>
    public List<RoundTextureItem> roundTextureItems = Singleton<RoundTextureDataSystem>.Instance.roundDatas;

    public GameObject moregamesbtn;
    public GameObject contactus;

    public void Awake()
    {
        Init();
    }

    public void Init()
    {
        // Set first so that PlayAnimation's continuation check sees a live instance.
        instance = this;
        Singleton<ToolsManager>.Instance.PlayMainAudio("MainBackGround");

        newGameBtn = transform.Find("Bg/rightPanel/saveBtn").gameObject;
        continueBtn = transform.Find("Bg/rightPanel/continue").gameObject;
        settingBtn = transform.Find("Bg/rightPanel/setting").gameObject;
        mainTexture = transform.Find("Bg/mainBg").GetComponent<UITexture>();

        Singleton<ToolsManager>.Instance.SetOnHover(newGameBtn, (state) =>
        {
            OnHoverLogic(newGameBtn, state);
        });
        Singleton<ToolsManager>.Instance.SetOnHover(continueBtn, (state) =>
        {
            OnHoverLogic(continueBtn, state);
        });
        Singleton<ToolsManager>.Instance.SetOnHover(settingBtn, (state) =>
        {
            OnHoverLogic(settingBtn, state);
        });

        Singleton<ToolsManager>.Instance.SetButton(newGameBtn, () =>
        {
            StartNewGame();
        });
        Singleton<ToolsManager>.Instance.SetButton(continueBtn, () =>
        {
            ContinueGameLogic();
        });
        Singleton<ToolsManager>.Instance.SetButton(settingBtn, () =>
        {
            ClickSettingBtn();
        });

        // Marks the game as being at the start screen.
        Singleton<GameManager>.Instance.curGameType = GameType.Start;

        moregamesbtn = transform.Find("Bg/leftBg/moregamesbtn").gameObject;
        Singleton<ToolsManager>.Instance.SetOnHover(moregamesbtn, (state) =>
        {
            OnHoverLogic(moregamesbtn, state);
        });
        Singleton<ToolsManager>.Instance.SetButton(moregamesbtn, () =>
        {
            MoreGames();
        });

        // The more-games button is visible only for the ChannelType_Oppo channel; every other
        // channel hides it.
        moregamesbtn.SetActive(AdManager.Get().CurrentChannel == ChannelType.ChannelType_Oppo);

        contactus = transform.Find("Bg/rightPanel/contactus").gameObject;
        // Contact-us is hidden only for ChannelType_Mi and shown for every other channel.
        contactus.SetActive(!(AdManager.Get().CurrentChannel == ChannelType.ChannelType_Mi));

        // 开始背景循环动画
        PlayAnimation(0);
    }

    /// <summary>
    /// 获取服务器时间的回调
    /// </summary>
    /// <param name="res">网络状态</param>
    /// <param name="msg">服务端传来的字符串</param>
    public void handleGetTimeCallBack(bool res, Dictionary<string, object> msg)
    {
        // There are three logged outcomes: a request failure when res is false, the server time
        // when errorCode is 0 and the reply carries it, and otherwise the server's errorInfo text.
        if (res)
        {
            //发送成功
            int errorcode = (int)msg["errorCode"];
            if (errorcode == 0)
            {
                //通信成功，并正确返回
                Dictionary<string, object> Message = (Dictionary<string, object>)msg["msg"];
                // A successful reply without a "time" key logs nothing.
                if (Message.ContainsKey("time"))
                {
                    Debug.Log((long)Message["time"]);
                }
            }
            else
            {
                //通信成功，未正确返回
                Debug.Log((string)msg["errorInfo"]);
            }
        }
        else
        {
            Debug.Log("发送登录请求失败");
        }
    }

    public void PlayAnimation(int index)
    {
        // Wraps past the end, so with 3 textures the indexes run 0, 1, 2, 0, 1 and so on.
        if (index >= roundTextureItems.Count)
        {
            index = 0;
        }
        // Each cycle shows the round texture of its index.
        mainTexture.mainTexture = LoadResources.Load<Texture>(roundTextureItems[index].texturePath);

        float alpha = 0;
        Color color = mainTexture.color;
        // These steps are chained: the color goes to white in 0.3 s, then to red over 15 s, then
        // alpha goes from 1 to 0 over 3 s, then a 1 s scale tween to 1 on the panel runs, and its
        // completion starts the next call.
        DOTween.To(() => color, c => mainTexture.color = c, Color.white, 0.3f).OnComplete(() =>
        {
            color = Color.white;
            DOTween.To(() => color, c => mainTexture.color = c, Color.red, 15).OnComplete(() =>
            {
                alpha = 1;
                DOTween.To(() => alpha, a => mainTexture.alpha = a, 0, 3).OnComplete(() =>
                {
                    index++;
                    // The cycle continues only while the static instance is set; once it is null,
                    // no further call is made after the current fade.
                    if (instance != null)
                    {
                        this.transform.DOScale(1f, 1f).OnComplete(() =>
                        {
                            PlayAnimation(index);
                        });
                    }                  
                });
            });
        });

        // The pan direction follows the position. From x ≤ 0 the image scales to 1.3 and moves to
        // x = 130; the next cycle then sees x > 0, scales to 1.8 and moves back to x = -220.
        if (mainTexture.transform.localPosition.x <= 0)
        {
            mainTexture.transform.DOScale(1.3f, 13);
            mainTexture.transform.DOLocalMoveX(130, 18, false);
        }
        else
        {
            mainTexture.transform.DOScale(1.8f, 13);
            mainTexture.transform.DOLocalMoveX(-220, 18, false);
        }
    }

    public void ContinueGameLogic()
    {
        MonoSingleton<UIManage>.Instance.CreatePrefab("ViewReadAndSavePanel");
        // Read mode must be set before BeginShow, because the save/load panel picks its title
        // sprite and passes the type to each slot when it is shown.
        ViewReadAndSavePanel.instance.SetPanelType(ViewReadAndSavePanel.PanelType.Read);
        ViewReadAndSavePanel.instance.BeginShow();
    }

    public void ClickSettingBtn()
    {
        MonoSingleton<UIManage>.Instance.CreatePrefab("ViewSettingPanel");
        ViewSettingPanel.instance.BeginShow();
    }

    public void OnHoverLogic(GameObject gameObject, bool state)
    {
        // Expects each hoverable button to have children named Label and line.
        UILabel label = gameObject.transform.Find("Label").GetComponent<UILabel>();
        UISprite line = gameObject.transform.Find("line").GetComponent<UISprite>();
        if (state)
        {
            // Hover on applies the two-color gradient from ColorConstant and a red underline;
            // hover off restores white for both.
            Singleton<ToolsManager>.Instance.SetFontColor(label, ColorConstant.mainLabelTopColor, ColorConstant.mainLabelBottomColor);
            line.color = Color.red;
        }
        else
        {
            Singleton<ToolsManager>.Instance.SetFontColor(label, Color.white);
            line.color = Color.white;
        }
    }

    public void StartNewGame()
    {
        MonoSingleton<UIManage>.Instance.CreatePrefab("ViewChapterPanel");
        ViewChapterPanel.instance.BeginShow();
    }

    public void MoreGames()
    {
        AdManager.Get().MoreGames();
    }
}
