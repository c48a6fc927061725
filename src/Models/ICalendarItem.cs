using System;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// カレンダアイテムのインターフェイスです。
    /// </summary>
    public interface ICalendarItem
    {
        /// <summary>
        /// 設定期間起算日を取得します。
        /// </summary>
        DateTime DateFrom { get; }

        /// <summary>
        /// 設定期間終了日を取得します。
        /// </summary>
        DateTime DateTo { get; }

        /// <summary>
        /// 始業時刻を取得します。
        /// </summary>
        TimeSpan TimeFrom { get; }

        /// <summary>
        /// 就業時刻を取得します。
        /// </summary>
        TimeSpan TimeTo { get; }

        /// <summary>
        /// 曜日を取得します。
        /// </summary>
        DayOfWeek? Week { get; }
    }
}
