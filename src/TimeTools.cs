/*
 * Converts between the current time, Windows file times and Unix-epoch milliseconds, and stores
 * the current millisecond time in player save data.
 */
using System;
using UnityEngine;

public class TimeTools
{
    /// <summary>
    /// Holds the epoch as a tick count. Ticks are 100 ns, so dividing a tick difference by 10000
    /// yields milliseconds.
    /// </summary>
    private static long Jan1st1970Ms = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks;

    //获取当前文件时间
    public static long GetCurFileTime()
    {
        return DateTime.Now.ToFileTimeUtc();
    }
    //时间格式化一下
    public static DateTime GetTimeByFileTime(long fileTime)
    {
        return DateTime.FromFileTimeUtc(fileTime);
    }

    //时间转换成时分秒的格式
    public static string GetLongTimeStringByFileTime(long fileTime,string format="HH:mm:ss")
    {
        DateTime currentDate = GetTimeByFileTime(fileTime);
        return currentDate.ToString(format);
    }

    //保存当前的服务器时间
    public static void SaveCurServerTime()
    {
         Singleton<SaveGameTools>.Instance.SetPlayerData(SaveConstant.LASTSAVESERVERTIME,GetCurrentTimeMillis().ToString());
    }


    public static long GetCurrentTimeMillis()
    {
        return (DateTime.UtcNow.Ticks - Jan1st1970Ms) / 10000;
    }

    public static DateTime GetDateTime(long timeMillis)
    {
        // Adds 28800000 ms, which is eight hours, so the result reads as UTC+8 wall time. The
        // result's Kind is Unspecified.
        DateTime dt = new DateTime((timeMillis + 28800000) * 10000 + Jan1st1970Ms);
        return dt;
    }

    public static DateTime GetDateTimeUTC(long timeMillis)
    {
        DateTime dt = new DateTime(timeMillis * 10000 + Jan1st1970Ms);
        return dt;
    }



}
