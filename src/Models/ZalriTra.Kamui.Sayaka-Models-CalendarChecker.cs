/*
 * Validates a calendar's items before use and throws ArgumentException on the first item whose
 * dates or times are reversed, or whose start or end time lies outside 0:00 to 24:00. The message
 * carries the item's ToString, and a null item collection passes without any check.
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Models
{
	using ZalriTra.Kamui.Sayaka;

	internal static class CalendarChecker
    {
        /// <summary>
        /// The bound is inclusive, so an end time of exactly 24:00 passes the range checks and
        /// 24:00:01 fails.
        /// </summary>
        private static readonly TimeSpan Time24 = new TimeSpan(24, 0, 0);

        internal static void CheckCalendar(ICalendar calendar)
        {
            if (calendar.CalendarItems != null)
            {
                foreach (var item in calendar.CalendarItems)
                {
                    if (item.DateFrom > item.DateTo)
                    {
                        throw new ArgumentException(
                            "カレンダ設定に誤りがあります。休止開始日が休止終了日より遅い日付になっています。"
                            + Environment.NewLine + item.ToString());
                    }
                    // The order check runs before the range checks, so an item from 25:00 to 1:00
                    // is reported as reversed, not as out of range.
                    if (item.TimeFrom > item.TimeTo)
                    {
                        throw new ArgumentException(
                            "カレンダ設定に誤りがあります。休止開始時刻が休止終了時刻より遅い時刻になっています。"
                            + Environment.NewLine + item.ToString());
                    }
                    if (item.TimeFrom > Time24 || item.TimeFrom < TimeSpan.Zero)
                    {
                        throw new ArgumentException(
                            "カレンダ設定に誤りがあります。休止開始時刻は0:00から24:00の値を入力してください。"
                            + Environment.NewLine + item.ToString());
                    }
                    if (item.TimeTo > Time24 || item.TimeTo < TimeSpan.Zero)
                    {
                        throw new ArgumentException(
                            "カレンダ設定に誤りがあります。休止終了時刻は0:00から24:00の値を入力してください。"
                            + Environment.NewLine + item.ToString());
                    }
                }
            }
        }
    }
}
