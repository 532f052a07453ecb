using DG.Tweening;
using UnityEngine;

/// <summary>
/// Energy meter shown through changeLabel and changeSlider; both must be assigned before any add,
/// reduce or refresh call.
/// </summary>
public class PowerSystem : Singleton<PowerSystem>
{
    //总精力区间值
    public int totalPower = 100;

    //当前精力值
    public int curPower = 0;

    //每次恢复精力的时间
    public float secondNeed = 300;

    //缺少精力值是否弹框提示
    public int remindNeed = 30;

    //是否提示
    private bool isPrompt = true;

    //精力改变时用于显示动态文本的text组件
    public UILabel changeLabel;

    //精力改变时用于显示动态进度条的slider组件
    public UISprite changeSlider;

    /// <summary>
    /// True while the reduce tween runs, so AddPower does not redraw over the animation in
    /// progress.
    /// </summary>
    private bool isDynamic = false;

    //给当前精力值增加value点
    public bool AddPower(int value)
    {
        if (value < 0)
        {
            Debug.LogError("传入了一个错误的增长值" + value);
            return false;
        }
        // No cap at totalPower here, unlike AddPowerWithoutLogic; for example 90 plus the 30 from
        // an ad gives 120, and GetRate returns 1.2.
        curPower += value;
        Debug.Log("增加" + value + "精力值");

        // The redraw is skipped mid-tween; the tween's OnComplete refreshes from curPower instead.
        if (!isDynamic)
        {
            RefreshSlider();
        }

        TimeTools.SaveCurServerTime();
        return true;
    }

    /// <summary>
    /// 增加精力时不走原本逻辑，一般用于引导对话精力值增加
    /// </summary>
    public bool AddPowerWithoutLogic(int value)
    {
        if (value < 0)
        {
            Debug.LogError("传入了一个错误的增长值" + value);
            return false;
        }
        curPower += value;
        Debug.Log("增加" + value + "精力值");

        if (curPower > totalPower)
        {
            curPower = totalPower;
        }
        RefreshSlider();
        TimeTools.SaveCurServerTime();
        return true;
    }

    //刷新精力进度条
    public void RefreshSlider()
    {
        changeLabel.text = curPower.ToString()+"/"+totalPower;
        changeSlider.fillAmount = GetRate();
        // The kept value comes with the time it was kept, from which the next visit counts the
        // energy that came back.
        Singleton<SaveGameTools>.Instance.SetPlayerData(SaveConstant.POWERVALUE, curPower);
        TimeTools.SaveCurServerTime();
    }

    /// <summary>
    /// 精力值减少一定值,同时更新界面上的text和slider
    /// </summary>
    /// <param name="value">改变的量</param>
    /// <param name="type">暂时无用</param>
    /// <returns>True 精力值足够并已扣除</returns>
    public bool ReducePower(int value, int type)
    {

        // Equal is enough: 30 energy pays a cost of 30 and leaves 0.
        if (curPower >= value)
        {
            //动态减少curPower
            int changedPower = curPower - value;
            int lastPower = curPower;

            isDynamic = true;
            // The cost is taken at once, so a second reduce within 1.5 s checks against what is
            // left; the tween only runs the UI down from the old value.
            curPower = changedPower;
            DOTween.To(() => lastPower, v =>
            {
                changeLabel.text = v + "/"+ totalPower;
                changeSlider.fillAmount = v / float.Parse(totalPower.ToString());
            }, changedPower, 1.5f).OnComplete(() => {
                // An AddPower made during the tween is kept in curPower and shown here.
                RefreshSlider();
                isDynamic = false;

            });

            return true;
        }
        else 
        {
            // When energy is short, nothing is deducted; the player is offered a rewarded ad that
            // adds 30 through AddPower.
            MonoSingleton<UIManage>.Instance.CreatePrefab("ViewBeSurePanel");
            ViewBeSurePanel.instance.ShowPanel("提示", "当前精力值不足，[ff0000]观看广告[-]可恢复体力", () =>
            {
                SingletonMonoBehaviour<AdManager>.Get().PlayRewardVideo(() => {
                    AddPower(30);
                });
            },null,"看广告","等待恢复");
            return false;
        }

    }

    //得到精力值百分比
    public float GetRate()
    {
        //转换为float类型，方便计算
        return curPower / float.Parse(totalPower.ToString());
    }

    //判断是否还需要增长精力值
    public bool NeedGrowing()
    {
        return curPower < totalPower;
    }


    public string GetTimeStr()
    {
        // A value of exactly 1 returns only the unit, with no number.
        if (secondNeed < 60f)
        {
            if (secondNeed == 1f)
                return "秒";
            return secondNeed + "秒";
        }
        else if (secondNeed < 3600)
        {
            if (secondNeed % 60 > 0)
                return (int)(secondNeed / 60) + "分" + secondNeed % 60 + "秒";

            if ((secondNeed / 60) > 1)
                return (int)(secondNeed / 60) + "分钟";

            return "分钟";
        }
        else
        {
            // From an hour up the value is divided by 3600 and rounded, so 3600 through 5399 all
            // show only the unit.
            if (Mathf.Round(secondNeed / 3600f) > 1f)
                return Mathf.Round(secondNeed / 3600f) + "小时";
            return "小时";
        }
    }


}
