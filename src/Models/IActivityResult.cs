using System;
using System.Collections.Generic;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// アクティビティの暫定結果を表します。
    /// </summary>
    public interface IActivityResult
    {
        /// <summary>
        /// 最早スタート日を取得すます。
        /// </summary>
        DateTime? EarlyStart { get; }

        /// <summary>
        /// 最早終了日を取得すます。
        /// </summary>
        DateTime? EarlyFinish { get; }

        /// <summary>
        /// 最遅スタート日を取得すます。
        /// </summary>
        DateTime? LateStart { get; }

        /// <summary>
        /// 最遅終了日を取得すます。
        /// </summary>
        DateTime? LateFinish { get; }


        /// <summary>
        /// 確定した順算開始日を取得すます。
        /// </summary>
        DateTime? ScheduledEarlyStart { get; }

        /// <summary>
        /// 確定した逆算終了日を取得すます。
        /// </summary>
        DateTime? ScheduledLateFinish { get;}

        /// <summary>
        /// 順不分を取得します。
        /// </summary>
        Direction AnalyzedDirection { get; }

        /// <summary>
        /// アクティビティのトータルフロートを取得します
        /// </summary>
        TimeSpan? TotalFloat { get; }

        /// <summary>
        /// アクティビティのフリーフロートを取得します
        /// </summary>
        TimeSpan? FreeFloat { get; }

        /// <summary>
        /// アクティビティが強制スケジュールを満たさないときtrue
        /// </summary>
        bool CompulsoryDateError { get; }

        /// <summary>
        /// [計算用]原因不明の自己が作成したループ制約による計算対象から除外
        /// </summary>
        bool Loop { get; }

        /// <summary>
        /// 具体的に決まったデュレーションを取得すます。
        /// </summary>
        TimeSpan? ScheduledDuration { get; }

        /// <summary>
        /// 具体的に決まった開始日を取得すます。
        /// </summary>
        DateTime? ScheduledStart { get; }

        /// <summary>
        /// 具体的に決まった終了日を取得すます。
        /// </summary>
        DateTime? ScheduledFinish { get; }

        /// <summary>
        /// スケジュールの状態を取得します。
        /// </summary>
        ScheduleStatus Status { get; }

        /// <summary>
        /// スケジュールされた資源
        /// </summary>
        IEnumerable<IRequirement> ScheduledRequirements { get; }

        /// <summary>
        /// スケジュールの順序
        /// </summary>
        int ScheduleOrder { get; }
    }
}
