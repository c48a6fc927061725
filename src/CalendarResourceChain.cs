/*
 * Turns a calendar into a slot-by-slot availability grid over a time range. The base constructor
 * first sets every slot to 1. Each calendar item then sets the slots it covers to 0, optionally
 * only on one weekday. A null calendar or a null item list leaves every slot at 1, which is how
 * the always-available calendar is built.
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka
{
    /// <summary>
    /// ICalendarを拡張したクラス。主にWorkabilityの作成を行います。
    /// </summary>
    internal class CalendarResourceChain : ResourceChain
    {
        internal CalendarResourceChain(ICalendar calendar, TimeRange timeRange)
            : base(timeRange)
        {
            Calendar = calendar;
            if (calendar != null && calendar.CalendarItems != null)
            {
                CalendarChecker.CheckCalendar(calendar);
                foreach (var calendarItem in calendar.CalendarItems)
                {
                    DispatchCalendarItem(calendarItem, timeRange);
                }
            }
        }

        /// <summary>
        /// 日単位と時間単位の処理を分ける。
        /// 日単位の時は日付範囲に含まれるインデックスを全て取り、時間単位の時は時間帯も判定する。
        /// </summary>
        private void DispatchCalendarItem(ICalendarItem calendarItem, TimeRange timeRange)
        {
            // A time unit of one day or more treats items as whole days, while shorter units also
            // apply the item's time-of-day window.
            if (timeRange.TimeUnit.Days >= 1)
            {
                for (DateTime date = calendarItem.DateFrom.Date; date <= calendarItem.DateTo.Date; date += timeRange.TimeUnit)
                {
                    // Dateでの指定時は、日付から曜日指定を解決
                    if (calendarItem.Week != null && calendarItem.Week != date.DayOfWeek) continue;

                    Workability.SetQty(date, 0);
                }
            }
            else
            {
                // 日時指定時の処理
                var dateTo = calendarItem.DateTo.Date.Add(calendarItem.TimeTo);
                // 開始日時タイムスパン初日の最初から
                for (DateTime date = calendarItem.DateFrom.Date.Add(calendarItem.TimeFrom);
                    date < dateTo;
                    date += timeRange.TimeUnit)
                {
                    if (calendarItem.Week != null && calendarItem.Week != date.DayOfWeek) continue;

                    // Slots outside TimeFrom..TimeTo on each day are skipped. For example,
                    // 12:00–13:00 on Mon–Wed with 1-hour slots zeroes only the 12:00 slot of each
                    // day.
                    if (date.TimeOfDay >= calendarItem.TimeFrom && date.TimeOfDay < calendarItem.TimeTo)
                    {
                        Workability.SetQty(date, 0);
                    }
                }
            }
        }
    }
}
