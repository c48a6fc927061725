using System;
using System.Collections.Generic;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka
{
    /// <summary>
    /// Kamui.Sayaka用のスケジューラのインターフェイスです。
    /// </summary>
    public interface IScheduler
    {
        /// <summary>
        /// アクティビティを設定します。
        /// </summary>
        /// <param name="activities"></param>
        void SetActivities(IEnumerable<IActivity> activities);

        /// <summary>
        /// コンストレイントを設定します。
        /// </summary>
        /// <param name="constraints"></param>
        void SetConstraints(IEnumerable<IConstraint> constraints);

        /// <summary>
        /// 資源を設定します。
        /// </summary>
        /// <param name="resources"></param>
        void SetResources(IEnumerable<IResource> resources);

        /// <summary>
        /// スキルを設定します。
        /// </summary>
        /// <param name="skills"></param>
        void SetSkills(IEnumerable<ISkill> skills);

        /// <summary>
        /// アクティビティが必要とする資源を設定します。
        /// </summary>
        /// <param name="requirements"></param>
        void SetActivityRequirements(IEnumerable<IActivityRequirement> requirements);

        /// <summary>
        /// コンストレイントが必要とする資源を設定します。
        /// </summary>
        /// <param name="requirements"></param>
        void SetConstraintRequirements(IEnumerable<IConstraintRequirement> requirements);

        /// <summary>
        /// カレンダを設定します。
        /// </summary>
        /// <param name="calendars"></param>
        void SetCalendars(IEnumerable<ICalendar> calendars);

        /// <summary>
        /// ライセンスキーと権限確認キーを設定します。
        /// </summary>
        /// <param name="licenseKey"></param>
        /// <param name="protectKey"></param>
        void SetLicenseKeys(string licenseKey, string protectKey);

        /// <summary>
        /// セットアップアクティビティを取得・設定するクラスを設定します。
        /// </summary>
        /// <param name="setupManager"></param>
        void SetSetupManager(ISetupManager setupManager);

        /// <summary>
        /// アニーリング法・最適化計算を行います。
        /// </summary>
        /// <param name="schDirection">順算逆算区分</param>
        /// <param name="schLimit">スケジュール区分</param>
        /// <param name="alternativeSchPattern">広域スケジューリングパターン</param>
        /// <param name="start"></param>
        /// <param name="finish"></param>
        /// <param name="timeUnit"></param>
        /// <param name="timeNow"></param>
        /// <param name="comparison">スケジュール優先度設定メソッド</param>
        /// <param name="equalizeStart">能力平準区間開始日</param>
        /// <param name="equalizeFinish">能力平準区間終了日</param>
        /// <param name="secure"></param>
        /// <param name="stretchDelay"></param>
        /// <returns></returns>
        ResultCode Run(ScheduleDirection schDirection, LimitPattern schLimit, AlternativeMethod alternativeSchPattern, DateTime start, DateTime finish, TimeSpan timeUnit, DateTime timeNow, Comparison<IActivityPrioritization> comparison = null, DateTime? equalizeStart = null, DateTime? equalizeFinish = null, bool secure = false, bool stretchDelay = true);

        /// <summary>
        /// セットアップアクティビティを取得します。
        /// </summary>
        /// <returns></returns>
        IEnumerable<IWCSActivity> GetSetupActivities();

        /// <summary>
        /// セットアップアクティビティの必要資源を取得します。
        /// </summary>
        /// <returns></returns>
        IEnumerable<IActivityRequirement> GetSetupActivityRequirements();

        /// <summary>
        /// トータルのばらし損失を得ます。
        /// </summary>
        /// <returns></returns>
        decimal GetTotalOverloadCost();

        /// <summary>
        /// サービスの利用可能日上限数の最大を得ます。
        /// </summary>
        /// <returns></returns>
        decimal GetMaxOverloadCost();

        /// <summary>
        /// 残コスト量をトータルで得ます。
        /// </summary>
        /// <returns></returns>
        decimal GetTotalRemainingCost();

        /// <summary>
        /// トータルのコスト量を計算します。
        /// </summary>
        /// <returns></returns>
        decimal GetTotalLoadCost();
    }
}
