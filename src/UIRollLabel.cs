/*
 * Reveals a label's text one character at a time. RunRoll stores the text and rate and sets
 * running, Update shows a longer prefix each frame, and EndRoll, reached either by finishing or
 * through StopRoll, shows the full text.
 */
using System;
using UnityEngine;

/// <summary>
/// 滚动文字标签：一个字一个字地显示文字
/// SetCompleteFun 设置的回调在当前（或下一次）滚动结束时调用一次，无论是播完还是被StopRoll打断，之后清空
/// </summary>
public class UIRollLabel : UILabel
{
    /// <summary>
    /// 当前滚动需要的总时间（秒）
    /// </summary>
    public float needTime;

    private string rollText = "";
    private float secondsPerChar;
    private float rollTime;
    private bool running;
    private Action completeFun;

    /// <summary>
    /// 开始滚动显示文字，flag为有配音的文字
    /// </summary>
    public void RunRoll(string text, float secondsPerChar, bool flag = false)
    {
        rollText = text ?? "";
        this.secondsPerChar = secondsPerChar;
        needTime = rollText.Length * secondsPerChar;
        rollTime = 0;
        running = true;
        this.text = "";
    }

    public bool isRun()
    {
        return running;
    }

    /// <summary>
    /// 立即显示全部文字并结束滚动
    /// </summary>
    public void StopRoll()
    {
        if (running)
        {
            EndRoll();
        }
    }

    public void SetCompleteFun(Action fun)
    {
        completeFun = fun;
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        rollTime += Time.deltaTime;
        // For example, at 0.05 s per character and 0.12 s elapsed, count is 2 and "ab" of "abcde"
        // shows; a rate of zero or less shows everything on the first update.
        int count = secondsPerChar <= 0 ? rollText.Length : Mathf.FloorToInt(rollTime / secondsPerChar);
        if (count >= rollText.Length)
        {
            EndRoll();
        }
        else
        {
            text = rollText.Substring(0, count);
        }
    }

    private void EndRoll()
    {
        running = false;
        text = rollText;
        // The field is cleared before the call, so a callback that registers a new one through
        // SetCompleteFun keeps it for the next roll.
        Action fun = completeFun;
        completeFun = null;
        if (fun != null)
        {
            fun();
        }
    }
}
