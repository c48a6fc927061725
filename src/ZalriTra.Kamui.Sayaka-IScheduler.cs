using System;
using System.Collections.Generic;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka
{
    /// <summary>
    /// スケジュール実行条件を指定するenum。
    /// </summary>
    public enum ScheduleDirection
    {
        /// <summary>
        /// 前方
        /// </summary>
        Forward = 0,
        /// <summary>
        /// 後方
        /// </summary>
        Backward = 1,
        /// <summary>
        /// 作業方向優先
        /// </summary>
        ActivityDirectionForward = 2,
        /// <summary>
        /// 作業方向切り替え
        /// </summary>
        ActivityDirectionCut = 5,
        /// <summary>
        /// ボトルネック前方
        /// </summary>
        BottleneckForward = 3,
        /// <summary>
        /// ボトルネック後方
        /// </summary>
        BottleneckBackward = 4,
    }

    /// <summary>
    /// スケジュール実行条件を指定するenum。
    /// </summary>
    public enum LimitPattern
    {
        /// <summary>
        /// 割当し厳守
        /// </summary>
        ResourceLimitLogicStrict = 1,

        /// <summary>
        /// 割当し不可攻
        /// </summary>
        ResourceLimitLogicLoose = 2,

        /// <summary>
        /// オーバーロード割当 初期日
        /// </summary>
        TimeLimitOverloadInitial = 3,

        /// <summary>
        /// オーバーロード割当 期間ギリギリ
        /// </summary>
        TimeLimitOverloadMinimum = 4,

        /// <summary>
        /// 割当限界厳守BWD
        /// </summary>
        ResourceLimitBackwardLogicStrict = 5,

        /// <summary>
        /// 割当限界厳守FWD
        /// </summary>
        ResourceLimitForwardLogicStrict = 6,
    }

    /// <summary>
    /// Can also be set for a single skill through ISkillWithAlternativeMethod.
    /// </summary>
    public enum AlternativeMethod
    {
        NonAlternativeSchedule = 0,
        DelaySchedule = 1,
        AlternativeSchedule = 2,
        AlternativeDelaySchedule = 3,
        DelayAlternativeSchedule = 4
    }

    /// <summary>
    /// カムイ作業方向から適用優先度へ変換する際の作業方向
    /// </summary>
    internal enum ConvertFlag
    {
        /// <summary>
        /// 変換しない
        /// </summary>
        NonConvert = 0,
        /// <summary>
        /// 流用
        /// </summary>
        Converted = 1,
        /// <summary>
        /// 流用前
        /// </summary>
        Original = 2,
        /// <summary>
        /// 流用しない
        /// </summary>
        NonUse = 3,
        /// <summary>
        /// Has the same number as ResultCode.DanglingWarningError.
        /// </summary>
        Dangling = 4,
    }

    /// <summary>
    /// リザルトコード。
    /// </summary>
    [Flags]
    public enum ResultCode
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success = 0,
        /// <summary>
        /// 変換警告エラーの資源を含む
        /// </summary>
        ConvertWorkabilityWarningError = 1,
        /// <summary>
        /// 開始警告エラーの資源を含む
        /// </summary>
        StartResourceWarningError = 2,
        /// <summary>
        /// ぶら下がり警告エラーの拘束条件を含む
        /// </summary>
        DanglingWarningError = 4,
    }

    /// <summary>
    /// スケジューラーの機能を提供するインターフェース。
    /// </summary>
    public interface IScheduler
    {
        /// <summary>
        /// 計算対象の作業情報を設定する。
        /// </summary>
        /// <param name="activities">計算対象の作業情報</param>
        void SetActivities(IEnumerable<IActivity> activities);

        /// <summary>
        /// 計算対象の拘束条件を設定する。
        /// </summary>
        /// <param name="constraints">計算対象の拘束条件</param>
        void SetConstraints(IEnumerable<IConstraint> constraints);

        /// <summary>
        /// 計算対象の資源情報を設定する。
        /// </summary>
        /// <param name="resources">計算対象の資源情報</param>
        void SetResources(IEnumerable<IResource> resources);

        /// <summary>
        /// 計算対象のスキル情報を設定する。
        /// </summary>
        /// <param name="skills">計算対象のスキル情報</param>
        void SetSkills(IEnumerable<ISkill> skills);

        /// <summary>
        /// 計算対象の資源要件を設定する。
        /// </summary>
        /// <param name="requirements">計算対象の資源要件</param>
        void SetActivityRequirements(IEnumerable<IActivityRequirement> requirements);

        /// <summary>
        /// 計算対象の拘束条件要件を設定する。
        /// </summary>
        /// <param name="requirements">計算対象の拘束条件要件</param>
        void SetConstraintRequirements(IEnumerable<IConstraintRequirement> requirements);

        /// <summary>
        /// 計算対象のカレンダ情報を設定する。
        /// </summary>
        /// <param name="calendars">計算対象のカレンダ情報</param>
        void SetCalendars(IEnumerable<ICalendar> calendars);

        /// <summary>
        /// 計算対象のライセンス情報を設定する。
        /// </summary>
        /// <param name="licenseKey">ライセンスキー</param>
        /// <param name="protectKey">プロテクトキー</param>
        void SetLicenseKeys(String licenseKey, String protectKey);

        /// <summary>
        /// セットアップ管理を設定する。
        /// </summary>
        /// <param name="setupManager">セットアップ管理</param>
        void SetSetupManager(ISetupManager setupManager);

        /// <summary>
        /// 機能を実行する。
        /// 作業の方向、割当限界、代替資源利用方式は個別に指定があればそちらを優先する。
        /// </summary>
        /// <param name="schDirection">スケジュール実行条件</param>
        /// <param name="schLimit">実行条件</param>
        /// <param name="alternativeSchPattern">代替資源利用方式</param>
        /// <param name="start">カムイ利用開始日</param>
        /// <param name="finish">カムイ利用終了日</param>
        /// <param name="timeUnit">利用時間単位</param>
        /// <param name="timeNow">現在の時刻</param>
        /// <param name="comparison">優先度で並び変えるソート順</param>
        /// <param name="equalizeStart">オーバーロード割当 利用開始日</param>
        /// <param name="equalizeFinish">オーバーロード割当 利用終了日</param>
        /// <param name="secure">セキュアオプション</param>
        /// <param name="stretchDelay">置き換え後の納期へ引き伸ばすか</param>
        /// <returns>成功判定</returns>
        ResultCode Run(
            ScheduleDirection schDirection,
            LimitPattern schLimit,
            AlternativeMethod alternativeSchPattern,
            DateTime start,
            DateTime finish,
            TimeSpan timeUnit,
            DateTime timeNow,
            Comparison<IActivityPrioritization> comparison = null,
            DateTime? equalizeStart = null,
            DateTime? equalizeFinish = null,
            bool secure = false,
            bool stretchDelay = true);

        /// <summary>
        /// 段取り作業のリストを取得する。
        /// </summary>
        /// <returns>段取り作業のリスト</returns>
        IEnumerable<IWCSActivity> GetSetupActivities();

        /// <summary>
        /// 段取り作業の資源要件のリストを取得する。
        /// </summary>
        /// <returns>段取り作業の資源要件のリスト</returns>
        IEnumerable<IActivityRequirement> GetSetupActivityRequirements();

        /// <summary>
        /// オーバーロード割当で発生したコストの合計を取得する。
        /// </summary>
        /// <returns>オーバーロード割当で発生したコストの合計</returns>
        decimal GetTotalOverloadCost();

        /// <summary>
        /// オーバーロード割当できるコストの合計を取得する。
        /// </summary>
        /// <returns>オーバーロード割当できるコストの合計</returns>
        decimal GetMaxOverloadCost();

        /// <summary>
        /// 未割当で発生したコストの合計を取得する。
        /// </summary>
        /// <returns>未割当で発生したコストの合計</returns>
        decimal GetTotalRemainingCost();

        /// <summary>
        /// 制約条件の割り当てで発生したコストの合計を取得する。
        /// </summary>
        /// <returns>制約条件の割り当てで発生したコストの合計</returns>
        decimal GetTotalLoadCost();
    }

    /// <summary>
    /// 資源攻の利用方法を記述する。
    /// </summary>
    internal enum PositionInGroup
    {
        /// <summary>
        /// その他
        /// </summary>
        NotDecided = 0,
        /// <summary>
        /// 先頭
        /// </summary>
        Head = 1,
        /// <summary>
        /// 中間
        /// </summary>
        Middle = 2,
        /// <summary>
        /// 最後
        /// </summary>
        Tail = 3
    }
}
