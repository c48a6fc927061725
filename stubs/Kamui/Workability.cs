// Stand-in for the scheduling engine the library is built on: a quantity for each slot of the horizon.
using System;

namespace ZalriTra.Kamui
{
    /// <summary>
    /// Slot quantities over a horizon. A slot is open when its quantity is above 0; a negative quantity is overload.
    /// </summary>
    public class Workability : TimeRange
    {
        public decimal[] Qty { get; }

        public Workability(TimeRange range) : base(range.Start, range.Finish, range.TimeUnit)
        {
            Qty = new decimal[Length];
        }

        /// <summary>
        /// Sets the slots of from through to, both included, clamped to the horizon.
        /// </summary>
        public void SetQty(DateTime from, DateTime to, decimal qty)
        {
            for (var index = Math.Max(ConvDate2Index(from), 0); index <= Math.Min(ConvDate2Index(to), Length - 1); index++)
            {
                Qty[index] = qty;
            }
        }

        public void SetQty(DateTime at, decimal qty)
        {
            var index = ConvDate2Index(at);
            if (index >= 0 && index < Length)
            {
                Qty[index] = qty;
            }
        }

        public void AddQty(DateTime from, DateTime to, decimal qty)
        {
            for (var index = Math.Max(ConvDate2Index(from), 0); index <= Math.Min(ConvDate2Index(to), Length - 1); index++)
            {
                Qty[index] += qty;
            }
        }

        public decimal GetQty(DateTime at)
        {
            var index = ConvDate2Index(at);
            return index >= 0 && index < Length ? Qty[index] : 0;
        }

        /// <summary>
        /// Counts the span over open time only and returns where it runs out; a negative span walks back.
        /// Null when the origin is null or outside the horizon, or when the horizon ends first.
        /// </summary>
        public DateTime? AddDate(DateTime? origin, TimeSpan span)
        {
            if (origin == null || origin < Start || origin > Finish)
            {
                return null;
            }
            var at = origin.Value;
            var remaining = span.Duration();
            if (span >= TimeSpan.Zero)
            {
                for (var index = ConvDate2Index(at); remaining > TimeSpan.Zero; index++)
                {
                    if (index >= Length)
                    {
                        return null;
                    }
                    var from = at > SlotStart(index) ? at : SlotStart(index);
                    if (Qty[index] > 0)
                    {
                        if (remaining <= SlotEnd(index) - from)
                        {
                            return from + remaining;
                        }
                        remaining -= SlotEnd(index) - from;
                    }
                }
                return at;
            }
            for (var index = CeilIndex(at) - 1; remaining > TimeSpan.Zero; index--)
            {
                if (index < 0)
                {
                    return null;
                }
                var until = at < SlotEnd(index) ? at : SlotEnd(index);
                if (Qty[index] > 0)
                {
                    if (remaining <= until - SlotStart(index))
                    {
                        return until - remaining;
                    }
                    remaining -= until - SlotStart(index);
                }
            }
            return at;
        }

        /// <summary>
        /// The open time in [from, until), or null when a date lies outside the horizon.
        /// </summary>
        public TimeSpan? SubtractDate(DateTime until, DateTime from)
        {
            if (from < Start || from > Finish || until < Start || until > Finish)
            {
                return null;
            }
            var total = TimeSpan.Zero;
            for (var index = ConvDate2Index(from); index < Length && SlotStart(index) < until; index++)
            {
                if (Qty[index] > 0)
                {
                    var slotFrom = from > SlotStart(index) ? from : SlotStart(index);
                    var slotUntil = until < SlotEnd(index) ? until : SlotEnd(index);
                    total += slotUntil - slotFrom;
                }
            }
            return total;
        }
    }
}
