/*
 * Builds a resource whose only usable slots are fixed start times of day. FixedTimes holds the
 * normalised set of times. The chain closes the whole range, then reopens one slot at each of
 * those times on every day. Two such chains compare equal when their time sets match, whatever
 * their ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalriTra.Kamui.Sayaka
{
    internal class FixedTimes
    {
        internal IEnumerable<TimeSpan> Elements { get; private set; }

        internal FixedTimes(IEnumerable<TimeSpan> elements)
        {
            // Seconds are dropped, duplicates are removed and the times are sorted, so 08:00:30
            // and 08:00 become one entry.
            this.Elements = elements
                .Select(fst => new TimeSpan(fst.Hours, fst.Minutes, 0))
                .Distinct()
                .OrderBy(fst => fst);
        }

        public override int GetHashCode()
        {
            // Sums the minutes since midnight; for example {08:00, 13:30} gives 480 + 810 = 1290.
            // Equal sets always give equal sums, which keeps this consistent with Equals.
            return Elements.Sum(ele => (ele.Hours * 60) + ele.Minutes);
        }

        public override bool Equals(object obj)
        {
            return obj is FixedTimes other &&
                other.Elements.Count() == Elements.Count() &&
                !other.Elements.Except(Elements).Any();
        }
    }

    /// <summary>
    /// 開始時間指定型のカレンダーリソースクラス。
    /// </summary>
    internal class FixedStartCalendarResourceChain : CalendarResourceChain
    {
        private FixedTimes FixedTimes;

        internal FixedStartCalendarResourceChain(TimeRange timeRange, FixedTimes fixedTimes)
            : base(null, timeRange)
        {
            this.FixedTimes = fixedTimes;
            // Everything is closed first, so any slot that does not match a fixed time stays at 0.
            this.Workability.SetQty(this.Workability.Start, this.Workability.Finish, 0);
            for (DateTime day = this.Workability.Start.Date; day <= this.Workability.Finish.Date; day = day.AddDays(1))
            {
                foreach (TimeSpan time in this.FixedTimes.Elements)
                {
                    this.Workability.SetQty(day.Add(time), 1);
                }
            }
        }

        public override int GetHashCode()
        {
            return this.FixedTimes.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is FixedStartCalendarResourceChain other && other.FixedTimes.Equals(this.FixedTimes);
        }
    }
}
