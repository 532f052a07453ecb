// 分辨率
public class ResolutionItem
{
    public int id;
    public string name;
    public int width;
    public int height;
    public int isFullScreen;    // 是否全屏
    /// <summary>
    /// Any non-zero isFullScreen counts as full screen; only 0 gives false.
    /// </summary>
    public bool GetIsFullScreen()
    {
        if(this.isFullScreen == 0)
        {
            return false;
        }else{
            return true;
        }
    }
}
