using System;
using System.Collections.Generic;
using System.Linq;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// 統合計算用の作業情報を定義するインタフェース。
    /// </summary>
    public interface IActivity
    {
        /// <summary>
        /// 作業の方向を取得する。
        /// </summary>
        Direction Direction { get; }

        /// <summary>
        /// 作業の所要期間を取得する。
        /// </summary>
        TimeSpan Duration { get; }

        /// <summary>
        /// 作業の計算結果を取得または設定する。
        /// </summary>
        IActivityResult ActivityResult { get; set; }

        /// <summary>
        /// 作業の必須開始日を取得する。
        /// </summary>
        DateTime? CompulsoryStart { get; }

        /// <summary>
        /// 作業の必須完了日を取得する。
        /// </summary>
        DateTime? CompulsoryFinish { get; }

        /// <summary>
        /// 作業の目標早出日を取得する。
        /// </summary>
        DateTime? TargetStartEarly { get; }

        /// <summary>
        /// 作業の目標遅出日を取得する。
        /// </summary>
        DateTime? TargetFinishLate { get; }

        /// <summary>
        /// 作業の優先度を取得する。
        /// </summary>
        int Priority { get; }

        /// <summary>
        /// 開始制限カレンダを取得する。
        /// </summary>
        ICalendar StartLimit { get; }

        /// <summary>
        /// 作業がボトルネックであるかを取得する。
        /// </summary>
        bool IsBottleneck { get; }

        /// <summary>
        /// 作業のカレンダ
        /// </summary>
        ICalendar Calendar { get; }
    }

    /// <summary>
    /// 作業タスク情報を表現するインタフェース
    /// </summary>
    public interface IActivityPrioritization
    {
        /// <summary>
        /// 作業優先度。
        /// </summary>
        int Priority { get; }
        /// <summary>
        /// 作業の早出日。
        /// </summary>
        DateTime? EarlyStart { get; }
        /// <summary>
        /// 作業作業の遅出日。
        /// </summary>
        DateTime? LateStart { get; }
        /// <summary>
        /// 作業の遅出完了日。
        /// </summary>
        DateTime? LateFinish { get; }
        /// <summary>
        /// 作業の早出完了日。
        /// </summary>
        DateTime? EarlyFinish { get; }
        /// <summary>
        /// 作業のトータルフロート
        /// </summary>
        TimeSpan TotalFloat { get; }
        /// <summary>
        /// 作業の所要時間
        /// </summary>
        TimeSpan Duration { get; }
        /// <summary>
        /// 作業の方向
        /// </summary>
        Direction Direction { get; }
        /// <summary>
        /// 作業のコスト(コスト指定がない場合0)
        /// </summary>
        decimal Cost { get; }
    }

    /// <summary>
    /// 作業の資源要件を表現するインタフェース。
    /// </summary>
    public interface IActivityRequirement : IRequirement
    {
        /// <summary>
        /// 作業を取得する。
        /// </summary>
        IActivity Activity { get; }
    }

    /// <summary>
    /// 作業の計算結果を表現するインターフェース
    /// </summary>
    public interface IActivityResult
    {
        /// <summary>
        /// 作業の早出開始日
        /// </summary>
        DateTime? EarlyStart { get; }

        /// <summary>
        /// 作業の早出終了日
        /// </summary>
        DateTime? EarlyFinish { get; }

        /// <summary>
        /// 作業の遅出開始日
        /// </summary>
        DateTime? LateStart { get; }

        /// <summary>
        /// 作業の遅出終了日
        /// </summary>
        DateTime? LateFinish { get; }

        /// <summary>
        /// 作業のスケジュール早出開始日
        /// </summary>
        DateTime? ScheduledEarlyStart { get; }

        /// <summary>
        /// 作業のスケジュール遅出終了日
        /// </summary>
        DateTime? ScheduledLateFinish { get; }

        /// <summary>
        /// 作業の作業方向
        /// </summary>
        Direction AnalyzedDirection { get; }

        /// <summary>
        /// 作業のトータルフロート
        /// </summary>
        TimeSpan? TotalFloat { get; }

        /// <summary>
        /// 作業のフリーフロート
        /// </summary>
        TimeSpan? FreeFloat { get; }

        /// <summary>
        /// 作業の必須日エラー
        /// </summary>
        bool CompulsoryDateError { get; }

        /// <summary>
        /// ループ作業
        /// </summary>
        bool Loop { get; }

        /// <summary>
        /// 作業のスケジュール済み期間
        /// </summary>
        TimeSpan? ScheduledDuration { get; }

        /// <summary>
        /// 作業のスケジュール日付
        /// </summary>
        DateTime? ScheduledStart { get; }

        /// <summary>
        /// 作業のスケジュール日付
        /// </summary>
        DateTime? ScheduledFinish { get; }

        /// <summary>
        /// スケジュールステータス
        /// </summary>
        ScheduleStatus Status { get; }

        /// <summary>
        /// 割り当てが行われた資源要件情報。
        /// </summary>
        IEnumerable<IRequirement> ScheduledRequirements { get; }

        /// <summary>
        /// 作業のスケジュール順位。
        /// </summary>
        int ScheduleOrder { get; }
    }

    /// <summary>
    /// 代替資源グループ情報を定義するインターフェース
    /// </summary>
    public interface IAlternativeGroup
    {
        /// <summary>
        /// 代替資源グループのタイプ。
        /// </summary>
        AlternativeGroupType Type { get; }

        /// <summary>
        /// 上位の代替資源グループ。
        /// </summary>
        IAlternativeGroup Parent { get; }
    }

    /// <summary>
    /// 代替資源情報を定義するインターフェース
    /// </summary>
    public interface IAlternativeResource
    {
        /// <summary>
        /// 資源情報を取得する。
        /// </summary>
        IResource Resource { get; }

        /// <summary>
        /// 優先度を取得する。
        /// </summary>
        int Priority { get; }

        /// <summary>
        /// 資材数量比率を取得する。
        /// </summary>
        decimal QtyRatio { get; }

        /// <summary>
        /// 作業期間比率を取得する。
        /// </summary>
        decimal DurationRatio { get; }
    }

    /// <summary>
    /// 資源の可用情報を定義するインタフェース。
    /// </summary>
    public interface IAvailability
    {
        /// <summary>
        /// 開始日を取得する。
        /// </summary>
        DateTime From { get; }

        /// <summary>
        /// 終了日を取得する。
        /// </summary>
        DateTime To { get; }

        /// <summary>
        /// 最大数量を取得する。
        /// </summary>
        decimal Quantity { get; }

    }

    /// <summary>
    /// カレンダ情報を定義するインターフェース
    /// </summary>
    public interface ICalendar
    {
        /// <summary>
        /// カレンダ情報を取得する。
        /// </summary>
        IEnumerable<ICalendarItem> CalendarItems { get; }
    }

    /// <summary>
    /// カレンダ情報を定義するインターフェース
    /// </summary>
    public interface ICalendarItem
    {
        /// <summary>
        /// 開始年を取得する。
        /// </summary>
        DateTime DateFrom { get; }

        /// <summary>
        /// 終了年を取得する。
        /// </summary>
        DateTime DateTo { get; }

        /// <summary>
        /// 開始時刻を取得する。
        /// </summary>
        TimeSpan TimeFrom { get; }

        /// <summary>
        /// 終了時刻を取得する。
        /// </summary>
        TimeSpan TimeTo { get; }

        /// <summary>
        ///  曜日を取得する。
        /// </summary>
        DayOfWeek? Week { get; }
    }

    /// <summary>
    /// 作業間の拘束条件を定義するインタフェース。
    /// </summary>
    public interface IConstraint
    {
        /// <summary>
        /// 先行する作業を取得する。
        /// </summary>
        IActivity PrecedingActivity { get; }

        /// <summary>
        /// 後続する作業を取得する。
        /// </summary>
        IActivity SucceedingActivity { get; }

        /// <summary>
        /// 拘束条件の種別を取得する。
        /// </summary>
        ConstraintType ConstraintType { get; }

        /// <summary>
        /// 拡張期間を取得する。
        /// </summary>
        TimeSpan Duration { get; }

        /// <summary>
        /// 最大拡張期間を取得する。
        /// </summary>
        TimeSpan? MaxDuration { get; }

        /// <summary>
        /// 拡張カレンダを取得する。
        /// </summary>
        ICalendar Calendar { get; }

        /// <summary>
        /// 固定間隔識別子。
        /// </summary>
        string FixedIntervalId { get; }

        /// <summary>
        /// 制約条件計算結果。
        /// </summary>
        IConstraintResult ConstraintResult { get; set; }
    }

    /// <summary>
    /// 拘束要件を定義するインタフェース。
    /// </summary>
    public interface IConstraintRequirement : IRequirement
    {
        /// <summary>
        /// 拘束条件を取得する。
        /// </summary>
        IConstraint Constraint { get; }
    }

    /// <summary>
    /// 拘束条件の計算結果を表現するインターフェース
    /// </summary>
    public interface IConstraintResult
    {
        /// <summary>
        /// 拘束条件のステータス。
        /// </summary>
        ConstraintStatus Status { get; }
    }

    /// <summary>
    /// 作業の開始日が制限される作業を定義するインタフェース。
    /// </summary>
    public interface IFixedStartableActivity : IActivity
    {
        /// <summary>
        /// 作業の開始制限日候補を取得する。
        /// </summary>
        IEnumerable<TimeSpan> FixedStarts { get; }
    }

    /// <summary>
    /// 作業の要件情報を定義するインタフェース。
    /// </summary>
    public interface IRequirement
    {
        /// <summary>
        /// 要件の資源を取得する。
        /// </summary>
        IResource Resource { get; }

        /// <summary>
        /// 要件の資源の利用状態を取得する。
        /// </summary>
        RequirementProfile ProType { get; }

        /// <summary>
        /// 要件の資源の数量。
        /// </summary>
        decimal Quantity { get; }

        /// <summary>
        /// 要件の資源のリードタイム。
        /// </summary>
        TimeSpan Lead { get; }

        /// <summary>
        /// 要件の資源の実行期間。
        /// </summary>
        TimeSpan? Duration { get; }

        /// <summary>
        /// 要件の資源が分割できるか。
        /// </summary>
        bool IsBreakable { get; }

        /// <summary>
        /// 代替資源グループ。
        /// </summary>
        Object AlternateGroup { get; }
    }

    /// <summary>
    /// 計算対象の資源情報を定義するインタフェース。
    /// </summary>
    public interface IResource
    {
        /// <summary>
        /// 資源の種別を取得する。
        /// </summary>
        ResType ResType { get; }

        /// <summary>
        /// 資源のコストを取得する。
        /// </summary>
        decimal Cost { get; }

        /// <summary>
        /// 資源のカレンダを取得する。
        /// </summary>
        ICalendar Calendar { get; }

        /// <summary>
        /// 資源の可用情報を取得する。
        /// </summary>
        IEnumerable<IAvailability> Availabilities { get; }

        /// <summary>
        /// 資源のエラーコード。
        /// </summary>
        ResourceError ErrorCode { set; }
    }

    /// <summary>
    /// 段取り作業の情報を定義するインターフェース
    /// </summary>
    public interface ISetupActivity
    {
        /// <summary>
        /// 段取り作業の所要時間
        /// </summary>
        TimeSpan Duration { get; }

        /// <summary>
        /// 段取り作業のカレンダ
        /// </summary>
        ICalendar Calendar { get; }

        /// <summary>
        /// 段取り作業の資源要件
        /// </summary>
        IEnumerable<IActivityRequirement> Requirements { get; }
    }

    /// <summary>
    /// 作業間の段取りを管理するインターフェース
    /// </summary>
    public interface ISetupManager
    {
        /// <summary>
        /// 段取り作業を取得する
        /// </summary>
        /// <param name="precedor">先行作業</param>
        /// <param name="successor">後続作業</param>
        /// <param name="resource">資源情報</param>
        /// <returns>段取り作業情報</returns>
        ISetupActivity GetSetup(IActivity precedor, IActivity successor, IResource resource);
    }

    /// <summary>
    /// スキル情報の要素。
    /// </summary>
    public interface ISkill
    {
        /// <summary>
        /// 換算資源を取得する。
        /// </summary>
        IResource EquivalentResource { get; }

        /// <summary>
        /// 代替資源要素を取得する。
        /// </summary>
        IEnumerable<IAlternativeResource> Alternatives { get; }
    }

    /// <summary>
    /// A skill that uses this interface overrides the run's AlternativeMethod for that skill alone.
    /// </summary>
    public interface ISkillWithAlternativeMethod : ISkill
    {
        AlternativeMethod AlternativeMethod { get; }
    }

    /// <summary>
    /// カムイユーティリティ機能を提供するインターフェース
    /// </summary>
    public interface IUtility
    {
        /// <summary>
        /// 開始日から期間後の日付を求める。
        /// </summary>
        /// <param name="start">資材登録開始日</param>
        /// <param name="finish">資材登録終了日</param>
        /// <param name="timeUnit">登録時間単位</param>
        /// <param name="calendar">稼働カレンダ</param>
        /// <param name="origin">起算日</param>
        /// <param name="duration">期間</param>
        /// <returns>開始日から期間後の日付</returns>
        DateTime? AddDate(DateTime start, DateTime finish, TimeSpan timeUnit, ICalendar calendar, DateTime origin, TimeSpan duration);

        /// <summary>
        /// 開始日から終了日までの期間を求める。
        /// </summary>
        /// <param name="timeUnit">登録時間単位</param>
        /// <param name="calendar">稼働カレンダ</param>
        /// <param name="from">開始日</param>
        /// <param name="until">終了日</param>
        /// <returns>開始日から終了日までの期間</returns>
        TimeSpan? SubtractDate(TimeSpan timeUnit, ICalendar calendar, DateTime from, DateTime until);

        /// <summary>
        /// 指定期間内の稼働時間を求める。
        /// </summary>
        /// <param name="start">資材登録開始日</param>
        /// <param name="finish">資材登録終了日</param>
        /// <param name="timeUnit">登録時間単位</param>
        /// <param name="resource">資源情報</param>
        /// <param name="from">開始日</param>
        /// <param name="until">終了日</param>
        /// <returns>指定期間内の稼働時間</returns>
        decimal GetTotalQuantity(DateTime start, DateTime finish, TimeSpan timeUnit, IResource resource, DateTime from, DateTime until);
    }

    /// <summary>
    /// 統合計算用の作業情報を定義するインタフェース。
    /// </summary>
    public interface IWCSActivity : IFixedStartableActivity, IActivity
    {
        /// <summary>
        /// 最大分割数を取得する。
        /// </summary>
        int MaximumSplits { get; }

        /// <summary>
        /// 最大拡張期間を取得する。
        /// </summary>
        TimeSpan? MaximumElapse { get; }

        /// <summary>
        /// 最短分割期間を取得する。
        /// </summary>
        TimeSpan? ShortestSplits { get; }

        /// <summary>
        /// 最大分割間隔を取得する。
        /// </summary>
        TimeSpan? MaximumInterval { get; }
    }

    /// <summary>
    /// 統合計算用の作業情報を定義するインタフェース。
    /// </summary>
    public interface IWCSActivityRequirement : IActivityRequirement, IRequirement
    {
        /// <summary>
        /// 作業時間あたりの最大数量。
        /// </summary>
        decimal MaximumQuantity { get; }

        /// <summary>
        /// 作業時間あたりの最小数量。
        /// </summary>
        decimal MinimumQuantity { get; }

        /// <summary>
        /// 使用上限制限を取得する。
        /// </summary>
        ProfileLimit ProfileLimit { get; }
    }

    /// <summary>
    /// 資源の種別を記述する。
    /// </summary>
    public enum ResType
    {
        /// <summary>
        /// 反復資源種別。
        /// </summary>
        Recurring = 0,
        /// <summary>
        /// 消費資源種別。
        /// </summary>
        Consumable = 1,
        /// <summary>
        /// スキル資源種別。
        /// </summary>
        Skill = 2,
        /// <summary>
        /// 作業内容資源種別。
        /// </summary>
        WorkContents = 3,
        /// <summary>
        /// 均等割当スキル
        /// </summary>
        EqualizedSkill = 4,
        /// <summary>
        /// 段取り資源
        /// </summary>
        SetupEquipment = 5,
    }

    /// <summary>
    /// 資源のエラーコードのenum
    /// </summary>
    [Flags]
    public enum ResourceError
    {
        /// <summary>
        /// エラー無し
        /// </summary>
        None = 0,
        /// <summary>
        /// 変換警告エラー
        /// </summary>
        ConvertWorkabilityWarningError = 1,
        /// <summary>
        /// 開始資源警告エラー
        /// </summary>
        StartResourceWarningError = 2,
    }
}
