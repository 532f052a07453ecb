/// <summary>
/// 下一步触发时这个对话框应该处于什么状态
/// </summary>
public enum OpenNextType
{
    /// <summary>
    /// 这个情况下，首先隐藏这个对话框，然后打开下一步的对话框
    /// </summary>
    OpenNextHideThis,
    /// <summary>
    /// 这个情况下，隐藏这个对话框，打开下一步的对话框
    /// </summary>
    OpenNextDefult,
    /// <summary>
    /// 首先让这个对话框可以关闭，然后让下一步对话框打开
    /// </summary>
    OpenNextCloseThis
}
