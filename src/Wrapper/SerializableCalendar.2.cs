/*
 * Converts a calendar into a serializable record holding one converted entry per calendar item, in
 * the source's order.
 */
using System;
using System.Collections.Generic;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    /// <summary>
    /// シリアル化されたカレンダ
    /// </summary>
    [Serializable]
    internal class SerializableCalendar : SerializableBase
    {
        #region フィールド

        internal IEnumerable<SerializableCalendarItem> InnerCalendarItems;

        #endregion
        #region コンストラクタ

        /// <summary>
        /// さやかが利用可能なカレンダにする
        /// </summary>
        internal SerializableCalendar(ICalendar source) : base(source)
        {
            var sourceCalendarItems = new List<SerializableCalendarItem>();

            // CalendarItems is enumerated once here; a null sequence makes foreach throw
            // NullReferenceException.
            foreach (var item in source.CalendarItems)
            {
                sourceCalendarItems.Add(new SerializableCalendarItem(item));
            }

            InnerCalendarItems = sourceCalendarItems;
        }
        #endregion
    }
}
