/*
 * Calendar holds a sequence of entries, each a date range, a time-of-day range and an optional
 * weekday, and both types override ToString for display.
 */
using System;
using System.Collections.Generic;

namespace ZalriTra.Kamui.Sayaka.Models
{

    public class Calendar : ICalendar
    {
        public IEnumerable<ICalendarItem> CalendarItems { get; set; }


        public override string ToString()
        {
            return string.Format("カレンダ：{0}", base.ToString());
        }
    }
    public class CalendarItem : ICalendarItem
    {
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public TimeSpan TimeFrom { get; set; }
        public TimeSpan TimeTo { get; set; }
        public DayOfWeek? Week { get; set; }

        /// <summary>
        /// Hours print as Days * 24 + Hours, dropping minutes: a TimeFrom of 1 day 6 h 30 min
        /// prints 30; Environment.NewLine splits the dates from the times.
        /// </summary>
        public override string ToString()
        {
            return string.Format("休止開始日：{0} 休止終了日：{1}{2}休止開始時刻：{3} 休止終了時刻：{4} 適用曜日：{5}",
                this.DateFrom, this.DateTo, Environment.NewLine, this.TimeFrom.Days * 24 + this.TimeFrom.Hours, this.TimeTo.Days * 24 + this.TimeTo.Hours, this.Week);
        }
    }
}
