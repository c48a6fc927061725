using System.Collections.Generic;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// カレンダのインターフェイスです。
    /// </summary>
    public interface ICalendar
    {
        /// <summary>
        /// カレンダアイテムを取得します。
        /// </summary>
        IEnumerable<ICalendarItem> CalendarItems { get; }
    }
}
