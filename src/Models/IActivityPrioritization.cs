using System;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// スケジュール優先度を表すインターフェイスです。
    /// </summary>
    public interface IActivityPrioritization
    {
        /// <summary>
        /// 優先度を取得します。
        /// </summary>
        int Priority { get; }

        /// <summary>
        /// 最早開始日を取得します。
        /// </summary>
        DateTime? EarlyStart { get; }

        /// <summary>
        /// 最遅開始日を取得します。
        /// </summary>
        DateTime? LateStart { get; }

        /// <summary>
        /// 最遅終了日を取得します。
        /// </summary>
        DateTime? LateFinish { get; }

        /// <summary>
        /// 最早終了日を取得します。
        /// </summary>
        DateTime? EarlyFinish { get; }

        /// <summary>
        /// トータルフロートを取得します。
        /// </summary>
        TimeSpan TotalFloat { get; }

        /// <summary>
        /// 時間を取得します。
        /// </summary>
        TimeSpan Duration { get; }

        /// <summary>
        /// 順逆区分を取得します。
        /// </summary>
        Direction Direction { get; }

        /// <summary>
        /// コストを取得します。
        /// </summary>
        decimal Cost { get; }
    }
}
