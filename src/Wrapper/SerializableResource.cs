/*
 * Copies a resource's type, cost and availability periods, and links the resource to the snapshot
 * calendar the caller resolved.
 */
using System;
using System.Collections.Generic;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    [Serializable()]
    internal class SerializableResource : SerializableBase
    {
        internal ResType ResType { get; set; }
        internal decimal Cost { get; set; }
        /// <summary>
        /// Null when the resource had no calendar or that calendar was not among the calendar
        /// inputs.
        /// </summary>
        internal SerializableCalendar serializableCalendar { get; set; }
        internal ResourceError ErrorCode { get; set; }

        /// <summary>
        /// The constructor replaces this initializer's empty list, so a source with null
        /// Availabilities ends up with an empty list rather than null.
        /// </summary>
        internal List<SerializableAvailability> SerializableAvailabilities = new List<SerializableAvailability>();

        internal SerializableResource(IResource source, SerializableCalendar calendar)
            : base(source)
        {
            ResType = source.ResType;
            Cost = source.Cost;
            serializableCalendar = calendar;

            var availabilityList = new List<SerializableAvailability>();

            if (source.Availabilities != null)
            {
                foreach (var availability in source.Availabilities)
                {
                    availabilityList.Add(new SerializableAvailability(availability));
                }
            }
            SerializableAvailabilities = availabilityList;
        }
    }
}
