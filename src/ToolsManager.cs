/*
 * Shared UI helpers for NGUI objects. They wire hover and click handlers with DOTween scale
 * feedback and sounds, switch label colors, gradients and effects, enable or gray out buttons, and
 * route sound requests to the AudioManager singleton. The button helpers build on the font and
 * sprite helpers. The handlers assign UIEventListener delegates, so each call replaces any handler
 * set earlier on that object. The random, string-split, move and shake helpers wrap Unity and
 * DOTween calls.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class ToolsManager : Singleton<ToolsManager>
{
    #region 设置按钮
    public void SetOnHover(GameObject gameObject, Action<bool> callBack = null)
    {
        // Hover-in plays the hover sound and tweens to scale 1.1 over 0.2 s, and hover-out tweens
        // back to 1. callBack runs right after the tween starts, not when it ends.
        UIEventListener.Get(gameObject).onHover =delegate (GameObject go, bool state)
        {
            if (state)
            {
                PlayShortEffectAudio("hover");
                gameObject.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.2f);
            }
            else
            {
                gameObject.transform.DOScale(Vector3.one, 0.2f);
            }
            if (callBack != null)
            {
                callBack(state);
            }

        };
    }
    public void SetOnHoverNoScaleChange(GameObject gameObject, Action<bool> callBack = null)
    {
        UIEventListener.Get(gameObject).onHover =delegate (GameObject go, bool state)
        {
            if (callBack != null)
            {
                callBack(state);
            }

        };
    }

    public void RemoveOnHover(GameObject gameObject)
    {
        UIEventListener.Get(gameObject).onHover = null;
    }

    public void SetButton(GameObject gameObject, Action callback)
    {
        UIEventListener.Get(gameObject).onClick = delegate (GameObject go)
        {
            // Clicks during the animation each start their own tween chain, so callback runs once
            // per click, about 0.15 s after that click.
            Vector3 v3 = go.transform.localScale;//原缩放值

            PlayShortEffectAudio("click");
            // The first tween shrinks from the scale captured at click time to 0.85 over 0.1 s. The
            // second grows from where the first ended to scale 1 over 0.05 s.
            DOTween.To(() => v3, scale => go.transform.localScale = scale, new Vector3(0.85f, 0.85f, 0.85f), 0.1f)
            .OnComplete(() =>
            {

                DOTween.To(() => go.transform.localScale, scale => go.transform.localScale = scale, Vector3.one, 0.05f).OnComplete(() =>
                {
                    callback();
                });

            });
        };
    }

    /// <summary>
    /// 设置点击没有声音的按钮
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="callback"></param>
    public void SetClick(GameObject gameObject, Action callback)
    {
        UIEventListener.Get(gameObject).onClick = delegate (GameObject go)
        {

            // Runs callback at once, with no scale tween.
            callback();
        };
    }

    #endregion


    #region 控制文字置灰
    public void SetFontGary(UILabel label)
    {
        SetFontColor(label, Color.gray);
    }


    public void SetFontColor(UILabel label, Color color)
    {
        // The gradient is turned off so that only the given color applies to the text.
        label.applyGradient = false;
        label.color = color;
    }


    public void SetFontEffect(UILabel label, UILabel.Effect effect, Color effectColor, int x = 1, int y = 1)
    {
        label.effectStyle = effect;
        // With Effect.None, the previous effectColor and effectDistance stay as they were.
        if (effect != UILabel.Effect.None)
        {
            label.effectColor = effectColor;
            label.effectDistance = new Vector2(x, y);
        }
    }

    public void SetFontColor(UILabel label, Color topColor, Color bottomColor)
    {
        label.applyGradient = true;
        label.gradientTop = topColor;
        label.gradientBottom = bottomColor;
    }

    #endregion

    /// <summary>
    /// 置灰UI  根据传进来的布尔值 
    /// </summary>
    /// <param name="sprite"></param>
    /// <param name="isGary"></param>
    public void SetSpriteGary(UIBasicSprite sprite, bool isGary)
    {
        if (isGary)
        {
            // The gray state tints the sprite with the color (129/255, 0, 0), and the other state
            // restores white.
            sprite.color = new Color(129 / 255f, 0, 0);
        }
        else
        {
            sprite.color = Color.white;
        }
    }

    /// <summary>
    /// 设置界面上的按钮状态
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="isEnable"></param>
    public void SetButtonEnable(GameObject gameObject, bool isEnable, Color fontColor)
    {
        // Requires a BoxCollider on the object; otherwise GetComponent returns null and this
        // access throws. The next line sets the scale back to 1 at once, clearing scale left by
        // hover or click tweens.
        gameObject.GetComponent<BoxCollider>().enabled = isEnable;
        gameObject.transform.localScale = Vector3.one;
        UIBasicSprite bSprite = gameObject.GetComponent<UIBasicSprite>();
        if (bSprite != null)
        {
            SetSpriteGary(bSprite, !isEnable);
        }

        if (isEnable)
        {
            // Only a direct child named Label is recolored. Disabling also clears that label's
            // effect, and enabling does not restore it.
            if (gameObject.transform.Find("Label") != null)
            {
                UILabel label = gameObject.transform.Find("Label").GetComponent<UILabel>();
                SetFontColor(label, fontColor);
            }
        }
        else
        {
            if (gameObject.transform.Find("Label") != null)
            {
                UILabel label = gameObject.transform.Find("Label").GetComponent<UILabel>();
                SetFontGary(label);
                SetFontEffect(label, UILabel.Effect.None, Color.black);
            }

        }
    }
    public void SetButtonEnable(GameObject gameObject, bool isEnable)
    {
        // Enabled labels default to black.
        SetButtonEnable(gameObject, isEnable, Color.black);
    }
    #region 播放音效
    public void PlayShortEffectAudio(string clipName)
    {
        MonoSingleton<AudioManager>.Instance.PlayEffectAudio(clipName, true);
    }

    public void PlayLongEffectAudio(string clipName)
    {
        MonoSingleton<AudioManager>.Instance.PlayEffectAudio(clipName, false);
    }
    public void StopLongEffectAudio()
    {
        MonoSingleton<AudioManager>.Instance.StopEffectAudio();
    }

    /// <summary>
    /// 播放主背景音乐
    /// </summary>
    /// <param name="clipName"></param>
    public void PlayMainAudio(string clipName)
    {
        MonoSingleton<AudioManager>.Instance.PlayMianAudio(clipName, true);
    }
    #endregion
    public string[] GetStringSplit(string text, string breakMark)
    {
        // StringSplitOptions.None keeps empty entries, so splitting "a,,b" on "," gives "a", ""
        // and "b".
        return text.Split(new string[] { breakMark }, StringSplitOptions.None);
    }

    /// <summary>
    /// 移动一个节点
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="startPosition"></param>
    /// <param name="targetPosition"></param>
    /// <param name="time"></param>
    public void MoveGameObject(GameObject gameObject, Vector3 startPosition, Vector3 targetPosition, float time, Action completeCallBack = null)
    {
        // Snaps to startPosition before tweening. The true argument makes the tween snap to
        // whole-number positions.
        gameObject.transform.localPosition = startPosition;
        gameObject.transform.DOLocalMove(targetPosition, time, true).OnComplete(() =>
        {
            if (completeCallBack != null)
            {
                completeCallBack();
            }
        });
    }
    public float GetRandomNum(float a, float b)
    {
        // The float form of Range can return either bound.
        return UnityEngine.Random.Range(a, b);
    }

    public int GetRandomNum(int a, int b)
    {
        // The int form of Range excludes the upper bound, so (0, 3) returns 0, 1 or 2.
        return UnityEngine.Random.Range(a, b);
    }

    public void ShakeEffect(GameObject gameObject, float time, Vector3 resetPos, Action callBack = null)
    {
        // Shakes up to 20 units on x and y with vibrato 70 and randomness 80, fading out.
        // Afterwards the position is forced to resetPos, which need not equal where the shake
        // began.
        gameObject.transform.DOShakePosition(time, new Vector3(20.0f, 20.0f, 0.0f), 70, 80.0f, false, true).OnComplete(() =>
        {
            gameObject.transform.localPosition = resetPos;
            if (callBack != null)
            {
                callBack();
            }
        });
    }







}
