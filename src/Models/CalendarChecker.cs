/*
 * Validates every holiday item of a calendar and throws ArgumentException with the item's text on
 * the first bad one.
 */
using System;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// カレンダチェッカー
    /// </summary>
    static class CalendarChecker
    {
        /// <summary>
        /// Upper bound for time of day; 24:00 itself is allowed.
        /// </summary>
        private static readonly TimeSpan Time24 = new TimeSpan(24, 0, 0);

        /// <summary>
        /// カレンダーをチェックする
        /// </summary>
        /// <param name="calendar">カレンダ</param>
        /// <exception cref="ArgumentException">カレンダ設定に誤りがある場合にスローされる</exception>
        internal static void CheckCalendar(ICalendar calendar)
        {
            // A calendar with null items passes with no checks.
            if (calendar.CalendarItems != null)
            {
                foreach (var item in calendar.CalendarItems)
                {
                    // ① 開始日終了日のチェック
                    if (item.DateFrom > item.DateTo)
                    {
                        throw new ArgumentException("カレンダ設定に誤りがあります。休止開始日が休止終了日より遅い日付になっています。" + Environment.NewLine + item);
                    }
                    // ② 開始時刻終了時刻のチェック
                    if (item.TimeFrom > item.TimeTo)
                    {
                        throw new ArgumentException("カレンダ設定に誤りがあります。休止開始時刻が休止終了時刻より遅い時刻になっています。" + Environment.NewLine + item);
                    }

                    // ③ 休止開始時刻・休止終了時刻の範囲チェック
                    if ((item.TimeFrom > Time24) || (item.TimeFrom < TimeSpan.Zero))
                    {
                        throw new ArgumentException("カレンダ設定に誤りがあります。休止開始時刻は0:00から24:00の値を入力してください。" + Environment.NewLine + item);
                    }

                    if ((item.TimeTo > Time24) || (item.TimeTo < TimeSpan.Zero))
                    {
                        throw new ArgumentException("カレンダ設定に誤りがあります。休止終了時刻は0:00から24:00の値を入力してください。" + Environment.NewLine + item);
                    }
                }
            }
        }
    }
}
