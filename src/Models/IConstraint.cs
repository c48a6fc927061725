using System;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// コンストレイントのインターフェイスです。
    /// </summary>
    public interface IConstraint
    {
        /// <summary>
        /// 先行アクティビティを取得します。
        /// </summary>
        IActivity PrecedingActivity { get; }

        /// <summary>
        /// 後続アクティビティを取得します。
        /// </summary>
        IActivity SucceedingActivity { get; }

        /// <summary>
        /// コンストレイントの種類を取得します。
        /// </summary>
        ConstraintType ConstraintType { get; }

        /// <summary>
        /// アクティビティ間隔日を取得します。
        /// </summary>
        TimeSpan Duration { get; }

        /// <summary>
        /// コンストレイント最大間隔を取得します。
        /// </summary>
        TimeSpan? MaxDuration { get; }

        /// <summary>
        /// 基本時間制約カレンダです。
        /// </summary>
        ICalendar Calendar { get; }

        /// <summary>
        /// 固定間隔IDを取得します。
        /// </summary>
        string FixedIntervalId { get; }

        /// <summary>
        /// スケジューリング結果を取得・設定します。
        /// </summary>
        IConstraintResult ConstraintResult { get; set; }
    }
}
