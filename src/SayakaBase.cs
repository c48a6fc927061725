/*
 * Defines the scheduler's public surface. Callers hand in activities, constraints, resources,
 * skills, requirements, calendars, keys and a setup manager through setters, then call Run, which
 * a subclass implements using the stored inputs. The setters only store what they receive, so a
 * later call replaces the earlier input and nothing is checked here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka
{
    /// <summary>
    /// SayakaのMainクラス。
    ///
    /// 基本的には事前にスケジューラに渡してもらったデータを用いてスケジューリングを行い、
    /// 処理が終わったタイミングで現在のスケジュール状態を取得することができます。
    ///
    /// 定性制約を行うためにはSoftLogicが必要ですが、まだ対応しているメソッドがありません。
    /// </summary>
    public abstract class SayakaBase : IScheduler
    {
        /// <summary>
        /// Private setters mean subclasses can read these inputs, but only the Set methods change
        /// them.
        /// </summary>
        protected IEnumerable<IActivity> Activities { get; private set; }
        protected IEnumerable<IConstraint> Constraints { get; private set; }
        protected IEnumerable<IResource> Resources { get; private set; }
        protected IEnumerable<ISkill> Skills { get; private set; }
        protected IEnumerable<IActivityRequirement> ActivityRequirements { get; private set; }
        protected IEnumerable<IConstraintRequirement> ConstraintRequirements { get; private set; }
        protected IEnumerable<ICalendar> Calendars { get; private set; }

        /// <summary>
        /// Unlike the inputs above, code in the same assembly may assign this directly.
        /// </summary>
        internal SchedulingSpan SchedulingSpan { get; set; }

        protected string LicenseKey { get; private set; }
        protected string ProtectKey { get; private set; }

        /// <summary>
        /// 定性制約を使うからSoftLogicが必要
        /// </summary>
        protected bool SoftLogicScheduler { get; set; }

        protected ISetupManager SetupManager { get; private set; }

        /// <summary>
        /// 計算処理前に必要なSayakaに渡すためのデータを入れるためのメソッド
        /// </summary>
        /// <param name="activities"></param>
        public void SetActivities(IEnumerable<IActivity> activities)
        {
            this.Activities = activities;
        }

        public void SetConstraints(IEnumerable<IConstraint> constraints)
        {
            this.Constraints = constraints;
        }

        public void SetResources(IEnumerable<IResource> resources)
        {
            this.Resources = resources;
        }

        public void SetSkills(IEnumerable<ISkill> skills)
        {
            this.Skills = skills;
        }

        public void SetActivityRequirements(IEnumerable<IActivityRequirement> activityRequirements)
        {
            // Zero-quantity requirements are dropped lazily: the filter runs each time the
            // sequence is enumerated, so later changes to the source are seen. A null argument
            // throws ArgumentNullException here instead of being stored.
            this.ActivityRequirements = activityRequirements.Where(req => req.Quantity != 0);
        }

        public void SetConstraintRequirements(IEnumerable<IConstraintRequirement> constraintRequirements)
        {
            this.ConstraintRequirements = constraintRequirements;
        }

        public void SetCalendars(IEnumerable<ICalendar> calendars)
        {
            this.Calendars = calendars;
        }

        public void SetLicenseKeys(string licenseKey, string protectKey)
        {
            // Both keys are stored together, so a later call replaces both.
            this.LicenseKey = licenseKey;
            this.ProtectKey = protectKey;
        }

        public void SetSetupManager(ISetupManager setupManager)
        {
            SetupManager = setupManager;
        }

        /// <summary>
        /// 実行処理。これを呼ぶ前に必要な情報を設定しておいて下さい。
        /// </summary>
        public abstract ResultCode Run(ScheduleDirection scheduleDirection, LimitPattern limitPattern,
            AlternativeMethod alternativeMethod, DateTime start, DateTime finish, TimeSpan timeUnit, DateTime timeNow,
            Comparison<IActivityPrioritization> comparison = null,
            DateTime? equalizeStart = null, DateTime? equalizeFinish = null, bool secure = false, bool stretchDelay = true);

        /// <summary>
        /// セットアップアクティビティを作成して返す。
        /// </summary>
        public virtual IEnumerable<IWCSActivity> GetSetupActivities()
        {
            // The default is an empty array, so callers can enumerate the result without a null
            // check; subclasses may override it.
            return new IWCSActivity[] { };
        }

        /// <summary>
        /// セットアップアクティビティのリクワイヤメントを返す（未対応）
        /// </summary>
        public IEnumerable<IActivityRequirement> GetSetupActivityRequirements()
        {
            // Callers get this exception on every call, and there is nothing to override because
            // the method is not virtual.
            throw new NotImplementedException();
        }

        /// <summary>
        /// 総未配置時間を取得する
        /// </summary>
        public abstract decimal GetTotalRemainingCost();

        public abstract decimal GetTotalLoadCost();

        public abstract decimal GetTotalOverloadCost();
        public abstract decimal GetMaxOverloadCost();
    }
}
