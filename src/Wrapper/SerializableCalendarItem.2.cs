/*
 * Copies one calendar entry into a serializable record: a date range, a time-of-day range and an
 * optional weekday.
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    /// <summary>
    /// シリアル化されたカレンダ項目
    /// </summary>
    [Serializable]
    internal class SerializableCalendarItem : SerializableBase
    {
        #region フィールド

        internal DateTime DateFrom;

        internal DateTime DateTo;

        internal TimeSpan TimeFrom;

        internal TimeSpan TimeTo;

        /// <summary>
        /// Nullable, so an entry may carry no weekday; the value is copied as is.
        /// </summary>
        internal DayOfWeek? Week;
        #endregion
        #region コンストラクタ

        /// <summary>
        /// カレンダ項目のシリアル化する
        /// </summary>
        internal SerializableCalendarItem(ICalendarItem source) : base(source)
        {
            this.DateFrom = source.DateFrom;
            this.DateTo = source.DateTo;
            this.TimeFrom = source.TimeFrom;
            this.TimeTo = source.TimeTo;
            this.Week = source.Week;
        }
        #endregion
    }
}
