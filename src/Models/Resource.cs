/*
 * Public IResource implementation holding resource type, cost, calendar, availability spans and an
 * error code, all as settable properties.
 */
using System.Collections.Generic;

namespace ZalriTra.Kamui.Sayaka.Models
{
    public class Resource : IResource
    {
        public ResType ResType { get; set; }
        public decimal Cost { get; set; }

        public ICalendar Calendar { get; set; }

        public IEnumerable<IAvailability> Availabilities { get; set; }

        public ResourceError ErrorCode { get; set; }
    }
}
