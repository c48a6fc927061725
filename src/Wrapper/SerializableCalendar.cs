/*
 * Copies a calendar's items, in their enumeration order, into a new list of snapshot items.
 */
using System;
using System.Collections.Generic;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    [Serializable()]
    internal class SerializableCalendar : SerializableBase
    {

        internal IEnumerable<SerializableCalendarItem> InnerCalendarItems;
        internal SerializableCalendar(ICalendar source)
            : base(source)
        {

            var serializableCalendarItems = new List<SerializableCalendarItem>();

            // A null CalendarItems throws NullReferenceException here, which aborts the whole
            // snapshot and with it Run.
            foreach (var calendaritem in source.CalendarItems)
            {
                serializableCalendarItems.Add(new SerializableCalendarItem(calendaritem));
            }

            InnerCalendarItems = serializableCalendarItems;

        }
    }
}
