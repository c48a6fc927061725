using System;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// ユーティリティ機能を定義するインターフェイスです。
    /// </summary>
    public interface IUtility
    {
        /// <summary>
        /// 指定された期間に時間、カレンダのタイムユニットを考慮した期間加算を行い、結果日を返します。
        /// </summary>
        /// <param name="start">期間の起源日</param>
        /// <param name="finish">期間の終端日</param>
        /// <param name="timeUnit">時間の単位</param>
        /// <param name="calendar">カレンダ指定</param>
        /// <param name="origin">加算の起点日</param>
        /// <param name="duration">加算する期間</param>
        DateTime? AddDate(DateTime start, DateTime finish, TimeSpan timeUnit, ICalendar calendar, DateTime origin, TimeSpan duration);

        /// <summary>
        /// 指定された期間に時間、カレンダのタイムユニットを考慮した期間減算を行い、結果の期間を返します。
        /// </summary>
        /// <param name="timeUnit">時間の単位</param>
        /// <param name="calendar">カレンダ指定</param>
        /// <param name="from">期間の起源日</param>
        /// <param name="until">期間の終端日</param>
        TimeSpan? SubtractDate(TimeSpan timeUnit, ICalendar calendar, DateTime from, DateTime until);

        /// <summary>
        /// 指定された期間における資源の合計数量を返します。
        /// </summary>
        /// <param name="start">期間の起源日</param>
        /// <param name="finish">期間の終端日</param>
        /// <param name="timeUnit">時間の単位</param>
        /// <param name="resource">資源</param>
        /// <param name="from">集計の開始日</param>
        /// <param name="until">集計の終了日</param>
        decimal GetTotalQuantity(DateTime start, DateTime finish, TimeSpan timeUnit, IResource resource, DateTime from, DateTime until);
    }
}
