using System;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// アクティビティのインターフェイスです。
    /// </summary>
    public interface IActivity
    {
        /// <summary>
        /// 方向を取得します。
        /// </summary>
        Direction Direction { get; }

        /// <summary>
        /// 期間を取得します。
        /// </summary>
        TimeSpan Duration { get; }

        /// <summary>
        /// 結果を取得・設定します。
        /// </summary>
        IActivityResult ActivityResult { get; set; }

        /// <summary>
        /// 強制開始日を取得します
        /// </summary>
        DateTime? CompulsoryStart { get; }

        /// <summary>
        /// 強制終了日を取得します
        /// </summary>
        DateTime? CompulsoryFinish { get; }

        /// <summary>
        /// 目標開始日を取得します
        /// </summary>
        DateTime? TargetStartEarly { get; }

        /// <summary>
        /// 目標終了日を取得します
        /// </summary>
        DateTime? TargetFinishLate { get; }

        /// <summary>
        /// 優先度
        /// </summary>
        int Priority { get; }

        /// <summary>
        /// 開始資源のカレンダです。
        /// </summary>
        ICalendar StartLimit { get; }

        /// <summary>
        /// ボトルネックを表します。
        /// </summary>
        bool IsBottleneck { get; }

        /// <summary>
        /// アクティビティの基本時刻制約カレンダです。
        /// </summary>
        ICalendar Calendar { get; }
    }
}
