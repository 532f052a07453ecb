/// <summary>
/// Maps 1 to 10 to their Chinese numerals; any other number, including 0, negatives and 11 and
/// above, falls through to an empty string.
/// </summary>
public class ChineseWord
{
    /// <summary>
    /// 根据数字获取汉字
    /// </summary>
    /// <param name="index">数字</param>
    public static string GetChineseWordByNum(int index)
    {
        switch(index)
        {
            case 1:return "一";
            case 2:return "二";
            case 3:return "三";
            case 4:return "四";
            case 5:return "五";
            case 6:return "六";
            case 7:return "七";
            case 8:return "八";
            case 9:return "九";
            case 10:return "十";
        }
        return "";
    }
}
