/*
 * Record of a quantity over a From-To span whose values only the constructor can set; it does not
 * check that from precedes to.
 */
using System;

namespace ZalriTra.Kamui.Sayaka.Models
{
    public class Availability : IAvailability
    {
        public DateTime From { get; private set; }
        public DateTime To { get; private set; }
        public decimal Quantity { get; private set; }

        public Availability(DateTime from, DateTime to, decimal quantity)
        {
            this.From = from;
            this.To = to;
            this.Quantity = quantity;
        }
    }
}
