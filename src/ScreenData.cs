/*
 * Computes per-edge pixel margins from the gap between the current Screen size and a 1920 by 1080
 * default, and keeps them in a lazily created singleton. Instance() always builds it with the
 * aspect-ratio-based constructor. ResetSceneData rebuilds it with either that constructor or the
 * simpler per-axis one, depending on IsNewlogic. Positive margins widen UI past the edges and
 * negative ones pull it in, and MaoData.SetWidget reads them through the instance. The static
 * screen-size helpers and UI scale methods read Screen directly rather than the cached width and
 * height.
 */
using UnityEngine;

public class ScreenData
{
    private static ScreenData instance = null;

    //默认宽1920高1080
    public static int DEFAULT_WIDTH = 1920;
    public static int DEFAULT_HEIGHT = 1080;

    /// <summary>
    /// Chooses the constructor for ResetSceneData only; Instance() ignores it.
    /// </summary>
    public static bool IsNewlogic = false;

    public int width;
    public int height;

    public int DIFF_LEFT;
    public int DIFF_RIGHT;

    public int DIFF_TOP;
    public int DIFF_BOTTOM;

    public static ScreenData Instance()
    {
        if (instance == null)
        {
            instance = new ScreenData(true);
        }
        return instance;
    }

    /// <summary>
    /// Replaces any existing instance, so the margins are recomputed from the current Screen size.
    /// Values already written into widgets are not updated by this call.
    /// </summary>
    public static void ResetSceneData()
    {
        if (IsNewlogic)
        {
            instance = new ScreenData(true);
        }
        else
        {
            instance = new ScreenData();

        }
    }
    //获取屏幕宽高
    public void ResetScreenWidthAndHeightOfResolution()
    {
        // currentResolution is the display mode, while Screen.width is the game window size.
        // Neither reset method recomputes the DIFF margins.
        width = Screen.currentResolution.width;
        height = Screen.currentResolution.height;

        Debug.LogError(" 当前的屏幕分辨率 宽:" + width + ",高:" + height);
    }

    public void ResetScreenWidthAndHeight()
    {
        width = Screen.width;
        height = Screen.height;

        Debug.LogError("重新初始化 屏幕分辨率 宽:" + width + ",高:" + height);
    }

    /// <summary>
    /// Per-axis rule: each margin is half the gap to the default on that axis, truncated toward
    /// zero. For 1280 by 720 this gives left and right (1920 - 1280) / 2 = 320, and top and bottom
    /// (1080 - 720) / 2 = 180. Horizontal margins turn negative only when the screen is both wider
    /// and taller than the default. A wider screen that is not also taller keeps horizontal margins
    /// at 0.
    /// </summary>
    private ScreenData()
    {
        width = Screen.width;
        height = Screen.height;

        Debug.LogError("屏幕分辨率 宽:" + width + ",高:" + height);
        if (width < DEFAULT_WIDTH)
        {
            DIFF_LEFT = (DEFAULT_WIDTH - width) / 2;
            DIFF_RIGHT = (DEFAULT_WIDTH - width) / 2;
        }
        if (height < DEFAULT_HEIGHT)
        {
            DIFF_TOP = (DEFAULT_HEIGHT - height) / 2;
            DIFF_BOTTOM = (DEFAULT_HEIGHT - height) / 2;
        }
        else if (height > DEFAULT_HEIGHT)
        {
            DIFF_TOP = (DEFAULT_HEIGHT - height) / 2;
            DIFF_BOTTOM = (DEFAULT_HEIGHT - height) / 2;
            if (width > DEFAULT_WIDTH)
            {
                DIFF_LEFT = (DEFAULT_WIDTH - width) / 2;
                DIFF_RIGHT = (DEFAULT_WIDTH - width) / 2;
            }

        }
    }

    public static int GetScreenWidth()
    {
        return Screen.width;
    }
    public static int GetScreenHeight()
    {
        return Screen.height;
    }

    public static int GetScreenWidthOfResolution()
    {
        return Screen.currentResolution.width;
    }
    public static int GetScreenHeightOfResolution()
    {
        return Screen.currentResolution.height;
    }


    /// <summary>
    /// Reads the field without creating the singleton, so Instance() or ResetSceneData must have
    /// run first or this throws NullReferenceException. The same holds for the other three getters.
    /// </summary>
    public static int GetDiffLeft()
    {
        return instance.DIFF_LEFT;
    }
    public static int GetDiffRight()
    {
        return instance.DIFF_RIGHT;
    }
    public static int GetDiffTop()
    {
        return instance.DIFF_TOP;
    }
    public static int GetDiffBottom()
    {
        return instance.DIFF_BOTTOM;
    }

    /// <summary>
    /// Overrides the computed margins with one value per axis, applied equally to both sides.
    /// </summary>
    public void ResetDiffValue(int diffWidth, int diffHeight)
    {
        this.DIFF_LEFT = diffWidth;
        this.DIFF_RIGHT = diffWidth;
        this.DIFF_TOP = diffHeight;
        this.DIFF_BOTTOM = diffHeight;
    }

    public static bool IsIpad()
    {
        // True only for these two exact sizes with width as the larger value. The result is logged
        // either way.
        if (Screen.width == 1024 && Screen.height == 768 || Screen.width == 2048 && Screen.height == 1536)
        {
            Debug.LogError("IsIpad");
            return true;
        }
        else
        {
            Debug.LogError("NotIpad");
            return false;
        }
    }

    /// <summary>
    /// Scales the screen so one axis matches the default and splits the overflow on the other axis.
    /// When the screen's ratio is at least 16:9, the vertical gap sets top and bottom, and the
    /// width scaled by 1080 / height sets left and right; otherwise the roles swap. Only screens
    /// smaller than the default on both axes, or larger on both, get margins. A smaller width with
    /// a height of 1080 or more, or a width of exactly 1920 with a larger height, logs an error and
    /// leaves all margins 0. Any other case, such as 1920 by 1080 itself, also leaves them 0.
    /// </summary>
    private ScreenData(bool isNewLogic)
    {
        width = Screen.width;
        height = Screen.height;
        float defaultRatio = (float)DEFAULT_WIDTH / DEFAULT_HEIGHT;//16:9
        float curRatio = (float)width / height; //屏幕的比例
        float ratioDiffValue = 0.0f;
        if (width < DEFAULT_WIDTH)
        {
            if (height < DEFAULT_HEIGHT)
            {

                if (curRatio >= defaultRatio)
                {
                    // For 1600 by 720 (ratio about 2.22), top and bottom are 180, the scale is
                    // 1080 / 720 = 1.5, and left and right are (2400 - 1600) / 2 = 400.
                    DIFF_TOP = (DEFAULT_HEIGHT - height) / 2;
                    DIFF_BOTTOM = DIFF_TOP;
                    ratioDiffValue = (float)DEFAULT_HEIGHT / height;
                    if (ratioDiffValue != 0)
                    {
                        DIFF_LEFT = (Mathf.FloorToInt(ratioDiffValue * width - width) / 2);//左右
                        DIFF_RIGHT = DIFF_LEFT;
                    }
                    else
                    {
                        DIFF_LEFT = (DEFAULT_WIDTH - width) / 2;
                        DIFF_RIGHT = DIFF_LEFT;
                    }
                }
                else
                {
                    // For 1024 by 768 (ratio about 1.33), left and right are 448, the scale is
                    // 1920 / 1024 = 1.875, and top and bottom are (1440 - 768) / 2 = 336.
                    DIFF_LEFT = (DEFAULT_WIDTH - width) / 2;
                    DIFF_RIGHT = DIFF_LEFT;
                    ratioDiffValue = (float)DEFAULT_WIDTH / width;
                    if (ratioDiffValue != 0)
                    {
                        DIFF_TOP = (Mathf.FloorToInt(ratioDiffValue * height - height) / 2);
                        DIFF_BOTTOM = DIFF_TOP;
                    }
                    else
                    {
                        DIFF_TOP = (DEFAULT_HEIGHT - height) / 2;
                        DIFF_BOTTOM = DIFF_TOP;
                    }
                }
            }
            else
            {

                Debug.LogError("不适配这种屏");
            }
        }
        else if (height > DEFAULT_HEIGHT)
        {
            if (width > DEFAULT_WIDTH)
            {
                if (curRatio >= defaultRatio)
                {
                    // For 4320 by 2160, top and bottom are (1080 - 2160) / 2 = -540, the scale is
                    // 0.5, and left and right are (2160 - 4320) / 2 = -1080, which pulls UI
                    // inward.
                    DIFF_TOP = (DEFAULT_HEIGHT - height) / 2;
                    DIFF_BOTTOM = DIFF_TOP;
                    ratioDiffValue = (float)DEFAULT_HEIGHT / height;
                    if (ratioDiffValue != 0)
                    {
                        DIFF_LEFT = (Mathf.FloorToInt(ratioDiffValue * width - width) / 2);//左右
                        DIFF_RIGHT = DIFF_LEFT;
                    }
                    else
                    {
                        DIFF_LEFT = (DEFAULT_WIDTH - width) / 2;
                        DIFF_RIGHT = DIFF_LEFT;
                    }
                }
                else
                {
                    DIFF_LEFT = (DEFAULT_WIDTH - width) / 2;
                    DIFF_RIGHT = DIFF_LEFT;
                    ratioDiffValue = (float)DEFAULT_WIDTH / width;
                    if (ratioDiffValue != 0)
                    {
                        DIFF_TOP = (Mathf.FloorToInt(ratioDiffValue * height - height) / 2);
                        DIFF_BOTTOM = DIFF_TOP;
                    }
                    else
                    {
                        DIFF_TOP = (DEFAULT_HEIGHT - height) / 2;
                        DIFF_BOTTOM = DIFF_TOP;
                    }
                }
            }
            else
            {
                Debug.LogError("不适配这种屏");
            }
        }


    }


    #region

    /// <summary>
    /// For screens narrower than 16:9, returns 1080 divided by the height the screen would have at
    /// 1920 wide. For example, 1024 by 768 maps to 1440, which gives about 0.75. Screens at 16:9 or
    /// wider get 1.
    /// </summary>
    public static float GetCur2DUIScale()
    {
        float defaultRatio = (float)DEFAULT_WIDTH / DEFAULT_HEIGHT;
        float curRatio = (float)Screen.width / Screen.height;
        float srcaleBase = 2f / DEFAULT_HEIGHT;
        if (defaultRatio > curRatio)
        {
            float cacuValue = ((float)DEFAULT_WIDTH / Screen.width * Screen.height);
            float srcale2 = 2.0f / cacuValue / srcaleBase;
            return srcale2;
        }
        else
        {
            return 1f;
        }
    }

    /// <summary>
    /// Uses the same formula with 7680 and 4320, which keep the 16:9 ratio, so it yields the same
    /// scale as GetCur2DUIScale up to float rounding.
    /// </summary>
    public static float GetCurUiRootScale()
    {
        float defaultRatio = (float)DEFAULT_WIDTH / DEFAULT_HEIGHT;
        float curRatio = (float)Screen.width / Screen.height;
        float srcaleBase = 2f / 4320;
        if (defaultRatio > curRatio)
        {
            float cacuValue = (7680f / Screen.width * Screen.height);
            float srcale2 = 2.0f / cacuValue / srcaleBase;
            return srcale2;
        }
        else
        {
            return 1f;
        }

    }




    #endregion





















}
