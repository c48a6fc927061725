// Stand-in for the scheduling engine the library is built on: the time grid of a horizon.
using System;

namespace ZalriTra.Kamui
{
    /// <summary>
    /// The horizon [Start, Finish] cut into slots of TimeUnit; slot i is [Start + i·TimeUnit, Start + (i+1)·TimeUnit).
    /// </summary>
    public class TimeRange
    {
        public DateTime Start { get; }
        public DateTime Finish { get; }
        public TimeSpan TimeUnit { get; }
        public int Length { get; }

        public TimeRange(DateTime start, DateTime finish, TimeSpan timeUnit)
        {
            if (start > finish || timeUnit <= TimeSpan.Zero)
            {
                throw new ArgumentException("The horizon needs start <= finish and a positive time unit.");
            }
            Start = start;
            Finish = finish;
            TimeUnit = timeUnit;
            Length = CeilIndex(finish);
        }

        /// <summary>
        /// The slot that holds the date, not clamped: negative before Start, Length at an aligned Finish.
        /// </summary>
        public int ConvDate2Index(DateTime date)
        {
            var ticks = (date - Start).Ticks;
            var index = ticks / TimeUnit.Ticks;
            return (int)(ticks < 0 && ticks % TimeUnit.Ticks != 0 ? index - 1 : index);
        }

        /// <summary>
        /// The first slot boundary at or after the date, or null outside the horizon.
        /// </summary>
        public DateTime? Push(DateTime date)
        {
            if (date < Start || date > Finish)
            {
                return null;
            }
            return SlotStart(CeilIndex(date));
        }

        internal int CeilIndex(DateTime date)
        {
            var index = ConvDate2Index(date);
            return SlotStart(index) < date ? index + 1 : index;
        }

        internal DateTime SlotStart(int index)
        {
            return Start + TimeSpan.FromTicks(TimeUnit.Ticks * index);
        }

        internal DateTime SlotEnd(int index)
        {
            var end = SlotStart(index + 1);
            return end < Finish ? end : Finish;
        }
    }
}
