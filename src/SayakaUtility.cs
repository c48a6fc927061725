/*
 * Provides calendar-aware date arithmetic and quantity totals. Each method builds a throwaway
 * calendar or resource chain for the requested range and reads its slot grid.
 */
using System;
using System.Linq;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka
{
    public class SayakaUtility : IUtility
    {
        public DateTime? AddDate(DateTime start, DateTime finish, TimeSpan timeUnit, ICalendar calendar, DateTime origin, TimeSpan duration)
        {
            // Without a calendar, time runs continuously, so plain addition gives the answer.
            if (calendar == null)
                return origin.Add(duration);

            var target = new CalendarResourceChain(calendar, new TimeRange(start, finish, timeUnit));
            return target.AddDate(origin, duration);
        }

        public decimal GetTotalQuantity(DateTime start, DateTime finish, TimeSpan timeUnit, IResource resource, DateTime from,
            DateTime until)
        {
            if (resource == null || start >= finish || from >= until)
            {
                return 0.0M;
            }

            var timeRange = new TimeRange(start, finish, timeUnit);

            var resourceChain = new ResourceChain(resource, timeRange);
            var startIndex = timeRange.ConvDate2Index(from);
            var endIndex = timeRange.ConvDate2Index(until);
            // Sums slots from the index of from up to, but not including, the index of until. For
            // example, if from maps to index 8 and until maps to 11, slots 8, 9 and 10 are summed.
            return resourceChain.Workability.Qty.Skip(startIndex).Take(endIndex - startIndex).Sum();
        }

        public TimeSpan? SubtractDate(TimeSpan timeUnit, ICalendar calendar, DateTime from, DateTime until)
        {
            if (calendar == null)
                return until.Subtract(from);

            // Reversed arguments are swapped and the result is negated, so the difference keeps
            // its sign; a null from the swapped call stays null.
            if (from > until)
            {
                var subtract = SubtractDate(timeUnit, calendar, until, from);
                if (!subtract.HasValue)
                    return null;
                return -subtract.GetValueOrDefault();
            }

            if (from == until)
            {
                return TimeSpan.Zero;
            }

            var target = new CalendarResourceChain(calendar, new TimeRange(from, until, timeUnit));
            return target.Workability.SubtractDate(until, from);
        }
    }
}
