/*
 * Public record tying a calendar entry's date range, time-of-day strings, optional weekday and
 * HolidayType to one OriginalResource.
 */
using System;

namespace ZalriTra.Kamui.Sayaka
{
    public class Calendar
    {
        public OriginalResource Resource;
        public DateTime DateFrom;
        public DateTime DateTo;
        public string TimeFrom;
        public string TimeTo;
        public DayOfWeek? Week;
        public HolidayType Type;
    }
}
