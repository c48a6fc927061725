/*
 * Copies one calendar entry's date range, time-of-day range and optional weekday as plain values.
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    [Serializable()]
    internal class SerializableCalendarItem : SerializableBase
    {
        internal DateTime DateFrom;
        internal DateTime DateTo;
        internal TimeSpan TimeFrom;
        internal TimeSpan TimeTo;
        /// <summary>
        /// Null when the source entry has no weekday.
        /// </summary>
        internal DayOfWeek? Week;
        internal SerializableCalendarItem(ICalendarItem source)
            : base(source)
        {
            DateFrom = source.DateFrom;
            DateTo = source.DateTo;
            TimeFrom = source.TimeFrom;
            TimeTo = source.TimeTo;
            Week = source.Week;
        }
    }
}
