/*
 * Sizes and positions a UIWidget against the screen size from ScreenData, according to the MaoType
 * held in mvValue. In Awake, onlyCollider mode only stretches a BoxCollider to the screen;
 * otherwise, unless awakeRun is false, reSetMaoValueLogic runs checkMaoFullNew, which resizes the
 * widget, moves its local position to an edge or corner, or does both. Several public bools act as
 * one-shot triggers checked in Update: each is cleared and then runs its action once. init derives
 * width and height from the widget's anchor settings. The setter methods only change mvValue; the
 * layout applies on the next reSetMaoValueLogic call.
 */
using UnityEngine;

public class UseMao : MonoBehaviour
{
    
    /// <summary>
    /// Selects the branch in checkMaoFullNew; a value with no matching case only logs an error.
    /// </summary>
    public MaoType mvValue;

    /// <summary>
    /// Filled by init from the widget's anchors rather than by the layout code.
    /// </summary>
    public int width;
    public int height;

    //是否开始执行逻辑
    public bool runStart = true;

    //awake执行逻辑
    public bool awakeRun = true;
    
    //不做修改 只增加碰撞体积
    public bool onlyCollider;
    void Awake()
    {
        //只执行碰撞体积大小修改 不做位置修改 处理遮罩使用
        if (onlyCollider)
        {
            // With no BoxCollider nothing changes, yet Awake still returns here without applying
            // any layout.
            var tempCollider = GetComponent<BoxCollider>();
            if (tempCollider != null)
            {
                // The collider gets the plain ScreenData size, without the DIFF_LEFT and DIFF_TOP
                // margins the layout cases add, and zero depth.
                tempCollider.size = new Vector3(ScreenData.Instance().width,ScreenData.Instance().height,0);
            }
            return;
        }
        if (!awakeRun)
        {
            // With awakeRun off, layout waits until reSetMaoValue is set in the Inspector or
            // another caller runs reSetMaoValueLogic.
            return;
        }
        reSetMaoValueLogic();

    }

    public bool printFlag ;

    public bool checkFlag;

    /// <summary>
    /// Filled lazily by getWidget and overwritten by init.
    /// </summary>
    private UIWidget tempWidget = null;

    public bool reSetMaoValue;

    public bool startRunLogic;

    public bool checkCollider;

    /// <summary>
    /// Inward offsets from the edge in pixels; diffX is used by the corner, LEFT, RIGHT, LEFT_FULL
    /// and RIGHT_FULL cases, diffY only by the four corner cases.
    /// </summary>
    public int diffX;
    public int diffY;
    
    public int screenWidth;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (printFlag)
        {
            // Each flag is cleared before its action, so setting it once runs the action exactly
            // once.
            printFlag = false;
            Debug.LogError(tempWidget.topAnchor.rect.ToString());
            Debug.LogError(tempWidget.topAnchor.absolute);
            Debug.LogError(tempWidget.topAnchor.relative);
            Debug.LogError(tempWidget.bottomAnchor.relative);
            Debug.LogError(tempWidget.leftAnchor.relative);
            Debug.LogError(tempWidget.rightAnchor.relative);
        }
        if (checkFlag)
        {
            checkFlag = false;
            init();
        }
        
        if (reSetMaoValue)
        {
            reSetMaoValue = false;
            reSetMaoValueLogic();
        }
    }

    public UIWidget getWidget()
    {
        // The component lookup happens once; later calls reuse the cached reference.
        if (tempWidget == null)
        {
            tempWidget = gameObject.GetComponent<UIWidget>();
        }
        return tempWidget;
    }
    
    /*
     * 获取原有
     * */
    public void init()
    {
        if (this.gameObject.name == "Bg")
        {
            Debug.Log("当前是bg");
        }
        tempWidget = this.gameObject.GetComponent<UIWidget>();
        
        // A 0.5 relative value, meaning a centred anchor, is only reported; the width and height
        // calculations below still run.
        if (tempWidget.topAnchor.relative == 0.5f || tempWidget.bottomAnchor.relative == 0.5f || tempWidget.leftAnchor.relative == 0.5f || tempWidget.rightAnchor.relative == 0.5f)
        {
            Debug.LogError("存在0.5状态的居中类型 请检查得新置为 左右 上下类型 请不要写0.5f类型避免计算麻烦" + this.gameObject.name + ":" + this.gameObject.transform.parent.name);
            Debug.LogError("存在0.5状态的居中类型 请检查得新置为 左右 上下类型 请不要写0.5f类型避免计算麻烦" + this.gameObject.name + ":" + this.gameObject.transform.parent.name);
            Debug.LogError("存在0.5状态的居中类型 请检查得新置为 左右 上下类型 请不要写0.5f类型避免计算麻烦" + this.gameObject.name + ":" + this.gameObject.transform.parent.name);
            Debug.LogError("存在0.5状态的居中类型 请检查得新置为 左右 上下类型 请不要写0.5f类型避免计算麻烦" + this.gameObject.name + ":" + this.gameObject.transform.parent.name);
        }
        /*
         * 计算高度的逻辑
         * */
        if (tempWidget.topAnchor.relative == tempWidget.bottomAnchor.relative)
        {
            if (tempWidget.topAnchor.relative == 0)
            {
                //高度计算公式  topAnchor偏移 - 底部偏移
                height = -(tempWidget.bottomAnchor.absolute - tempWidget.topAnchor.absolute);
            }
            else
            {
                //高度计算公式 -bottom偏移 + top偏移
                height = -(tempWidget.bottomAnchor.absolute - tempWidget.topAnchor.absolute);
            }
        }
        //上下不是相对布局是混合布局 
        else
        {
            if (tempWidget.topAnchor.relative == 0)
            {
                height = -(Screen.height - tempWidget.topAnchor.absolute + tempWidget.bottomAnchor.absolute);
            }
            else
            {
                // A non-zero top relative adds the screen height: Screen.height 1080, top.absolute
                // -20 and bottom.absolute 40 give 1080 - 20 - 40 = 1020.
                height = Screen.height + tempWidget.topAnchor.absolute - tempWidget.bottomAnchor.absolute;
            }
        }

        /*
         * 左右布局的宽度计算逻辑
         * */
        //如果leftAnchor和rightAnchor的相对值是相等的
        if (tempWidget.leftAnchor.relative == tempWidget.rightAnchor.relative)
        {
            if (tempWidget.leftAnchor.relative == 0)
            {
                //宽度计算逻辑 -left + right
                width = (tempWidget.rightAnchor.absolute - tempWidget.leftAnchor.absolute);
            }
            else
            {
                //宽度计算公式 -left + right
                width = (tempWidget.rightAnchor.absolute - tempWidget.leftAnchor.absolute);
            }
        }
        else
        {
            if (tempWidget.leftAnchor.relative == 0)
            {
                // Mixed anchors with a zero left relative: Screen.width 1920, left.absolute 20 and
                // right.absolute -30 give 1920 - 20 - 30 = 1870.
                width = Screen.width - tempWidget.leftAnchor.absolute + tempWidget.rightAnchor.absolute;
            }
            else
            {
                width = Screen.width - (Screen.width + tempWidget.leftAnchor.absolute) - (Screen.width- tempWidget.rightAnchor.absolute);
            }
        }
    }
    /*
     * 检查数值 并运用逻辑
     * */
    public void checkInit()
    {
    }

    public void reSetMaoValueLogic()
    {
        // This is the single entry point used by Awake and the reSetMaoValue trigger; it leads
        // through checkMaoFull to checkMaoFullNew.
        checkMaoFull();
    }

    /*
     * 左上类型  需要相对父物体 -上间距  +左间距 保留原始宽高
     * */
    void checkMaoLeftTop()
    {
        
    }

    private void checkMaoFull()
    {
        checkMaoFullNew();
    }

    void checkMaoFullNew()
    {
        // The corner cases set the centre from half the ScreenData size minus half the widget
        // size, add DIFF margins outward and subtract diffX and diffY inward; with a 1920x1080
        // screen, a 200x100 widget, zero DIFF, diffX 10 and diffY 20, TOP_RIGHT gives x = 960 -
        // 100 - 10 = 850 and y = 540 - 50 - 20 = 470.
        switch (mvValue)
        {
            case MaoType.FULL_SCREEN:
            {
                // Size grows by the DIFF margin on both sides, for example width + 2 × DIFF_LEFT;
                // the position is left as it is.
                getWidget().SetDimensions(ScreenData.Instance().width + ScreenData.Instance().DIFF_LEFT*2,ScreenData.Instance().height + ScreenData.Instance().DIFF_TOP*2);
                break;
            }
            case MaoType.TOP_RIGHT:
            {
                //使用锚点代码
                Vector3 temp = default(Vector3);
                temp.y = (ScreenData.Instance().height / 2 - getWidget().height / 2 + ScreenData.Instance().DIFF_TOP - diffY);
                temp.x = (ScreenData.Instance().width / 2 - getWidget().width / 2 + ScreenData.Instance().DIFF_LEFT - diffX);
                transform.localPosition = temp;
                break;
            }
            case MaoType.TOP_LEFT:
            {
                //使用锚点代码
                Vector3 temp = default(Vector3);
                temp.y = (ScreenData.Instance().height / 2 - getWidget().height / 2 - diffY + ScreenData.Instance().DIFF_TOP);
                // The whole expression is negated, so diffX moves the widget right, inward, while
                // DIFF_LEFT pushes it further left.
                temp.x = -(ScreenData.Instance().width / 2 - getWidget().width / 2 - diffX + ScreenData.Instance().DIFF_LEFT);
                transform.localPosition = temp;
                break;
            }
            case MaoType.TOP_FULL:
            {
                //使用锚点代码
                Vector3 temp = default(Vector3);
                temp.y = (ScreenData.Instance().height / 2 - getWidget().height / 2 + ScreenData.Instance().DIFF_TOP);
                temp.x = 0;
                // Width stretches across the screen plus both margins, the current height is kept,
                // and x is centred at 0.
                getWidget().SetDimensions(ScreenData.Instance().width + ScreenData.Instance().DIFF_LEFT*2,getWidget().height);
                transform.localPosition = temp;
                break;
            }
            case MaoType.BOTTOM_LEFT:
            {
                //使用锚点代码
                Vector3 temp = default(Vector3);
                temp.y = -(ScreenData.Instance().height / 2 - getWidget().height / 2 - diffY + ScreenData.Instance().DIFF_TOP);
                temp.x = -(ScreenData.Instance().width / 2 - getWidget().width / 2 - diffX + ScreenData.Instance().DIFF_LEFT);
                transform.localPosition = temp;
                break;
            }
            case MaoType.BOTTOM_RIGHT:
            {
                //使用锚点代码
                Vector3 temp = default(Vector3);
                // diffY is subtracted inside the negation here, as in BOTTOM_LEFT, so a positive
                // diffY moves the widget up from the bottom edge.
                temp.y = -(ScreenData.Instance().height / 2 - getWidget().height / 2 - diffY + ScreenData.Instance().DIFF_TOP);
                temp.x = (ScreenData.Instance().width / 2 - getWidget().width / 2 - diffX + ScreenData.Instance().DIFF_LEFT);
                transform.localPosition = temp;
                break;
            }
            case MaoType.BOTTOM_FULL:
            {
                //使用锚点代码
                Vector3 temp = default(Vector3);
                temp.y = -(ScreenData.Instance().height / 2 - getWidget().height / 2 + ScreenData.Instance().DIFF_TOP);
                temp.x = 0;
                getWidget().SetDimensions(ScreenData.Instance().width + ScreenData.Instance().DIFF_LEFT*2,getWidget().height);
                transform.localPosition = temp;
                break;
            }
            case MaoType.COLLIDER_FULL:
            {
                //使用锚点代码
                getWidget().SetDimensions(ScreenData.Instance().width + ScreenData.Instance().DIFF_LEFT*2+20,ScreenData.Instance().height + ScreenData.Instance().DIFF_TOP*2+20);
                break;
            }
            case MaoType.TOP:
            {
                //使用锚点代码
                Vector3 temp = default(Vector3);
                temp.y = (ScreenData.Instance().height / 2 - getWidget().height / 2 + ScreenData.Instance().DIFF_TOP);
                // TOP and BOTTOM keep the current x, and LEFT and RIGHT keep the current y, so
                // only one axis moves.
                temp.x = transform.localPosition.x;
                transform.localPosition = temp;
                break;
            }
            case MaoType.BOTTOM:
            {
                //使用锚点代码
                Vector3 temp = default(Vector3);
                temp.y = -(ScreenData.Instance().height / 2 - getWidget().height / 2 + ScreenData.Instance().DIFF_TOP);
                temp.x = transform.localPosition.x;
                transform.localPosition = temp;
                break;
            }
            case MaoType.LEFT:
            {
                //使用锚点代码
                Vector3 temp = default(Vector3);
                temp.y = transform.localPosition.y;
                temp.x = -(ScreenData.Instance().width / 2 - getWidget().width / 2 - diffX + ScreenData.Instance().DIFF_LEFT);
                transform.localPosition = temp;
                break;
            }
            case MaoType.RIGHT:
            {
                //使用锚点代码
                Vector3 temp = default(Vector3);
                temp.y = transform.localPosition.y;
                temp.x = (ScreenData.Instance().width / 2 - getWidget().width / 2 - diffX + ScreenData.Instance().DIFF_LEFT);
                transform.localPosition = temp;
                break;
            }
            case MaoType.FIT:
            {
                // The comparison uses the widget's current aspect ratio, so after one FIT pass it
                // compares against the near 2500:1440 shape this case produced.
                float _originalRatio = (float)getWidget().width/getWidget().height;
                
                //目标比例
                float _targetRatio;
                
                if(((float)ScreenData.Instance().width/ScreenData.Instance().height) >= _originalRatio)
                {
                    //按照高度剪裁背景
                    //计算出原本背景按照高度裁剪之后需要的高度，这个高度正是我们最后需要的背景大小。
                    //有了背景的高度后再根据2500/1440保证宽高比例不变计算出背景的宽度
                    _targetRatio = (float)ScreenData.DEFAULT_HEIGHT/ScreenData.Instance().height * ScreenData.Instance().width;
                    // The other side follows the fixed 2500:1440 ratio and is floored: a width of
                    // 2500 gives floor(2500 / 2500 × 1440) = 1440.
                    int heightSprite = Mathf.FloorToInt(_targetRatio/2500f * 1440f);
                    //设置背景的大小
                    getWidget().SetDimensions((int)_targetRatio, heightSprite);
                }
                else
                {
                    //按照宽度剪裁背景
                    _targetRatio = (float)ScreenData.DEFAULT_WIDTH/ScreenData.Instance().width * ScreenData.Instance().height;
                    int widthSprite = Mathf.FloorToInt(_targetRatio/1440f * 2500f);

                    getWidget().SetDimensions(widthSprite, (int)_targetRatio);
                }
                break;
            }
            case MaoType.RIGHT_FULL:
            {
                //使用锚点代码
                getWidget().SetDimensions(getWidget().width, ScreenData.Instance().height + ScreenData.Instance().DIFF_TOP*2);
                Vector3 temp = default(Vector3);
                temp.y = transform.localPosition.y;
                temp.x = (ScreenData.Instance().width / 2 - getWidget().width / 2 - diffX + ScreenData.Instance().DIFF_LEFT);
                transform.localPosition = temp;
                break;
            }
            case MaoType.LEFT_FULL:
            {
                //使用锚点代码
                getWidget().SetDimensions(getWidget().width, ScreenData.Instance().height + ScreenData.Instance().DIFF_TOP*2);
                
                Vector3 temp = default(Vector3);
                temp.y = transform.localPosition.y;
                temp.x = -(ScreenData.Instance().width / 2 - getWidget().width / 2 - diffX + ScreenData.Instance().DIFF_LEFT);
                transform.localPosition = temp;
                break;
            }
            default:
            {
                Debug.LogError("错误的类型" + mvValue + ":" + gameObject.name);
                break;
            }
        }
    }

    void checkMaoFullOld()
    {
        MaoData _MaoData = new MaoData();
        _MaoData.maotype = mvValue;
        _MaoData.SetWidget(getWidget(),width,height,diffX,diffY);
    }

    void runCollider()
    {
        tempWidget.ResizeCollider();
    }

    #region editor setting

    /// <summary>
    /// These setters change only the type; nothing moves until reSetMaoValueLogic runs again.
    /// </summary>
    public void setLeft()
    {
        mvValue = MaoType.LEFT;
    }

    public void setRight()
    {
        mvValue = MaoType.RIGHT;
    }

    public void setTopLeft()
    {
        mvValue = MaoType.TOP_LEFT;
    }

    public void setTopRight()
    {
        mvValue = MaoType.TOP_RIGHT;
    }

    public void setBottomLeft()
    {
        mvValue = MaoType.BOTTOM_LEFT;
    }

    public void setBottomRight()
    {
        mvValue = MaoType.BOTTOM_RIGHT;
    }

    #endregion

}
