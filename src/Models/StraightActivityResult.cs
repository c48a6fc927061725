/*
 * Holds the analysis and scheduling results for an activity the engine scheduled directly, copied
 * from the engine's AnalyzedActivity and ScheduledActivity objects. SetAnalysisResults fills early
 * and late dates, floats and order, and SetSchedulingResults fills scheduled dates, status and
 * per-resource requirements. Both must run before the matching properties hold values. The
 * overloads that take an ActivityChain and a Scheduler are not supported here and always throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// コンストレイントなしの工程所要結果情報クラス（直接スケジュールした工程の結果）
    /// </summary>
    internal class StraightActivityResult : ActivityResult
    {
        /// <summary>
        /// Backing fields stay at their defaults (null floats, false loop, order 0) until the Set
        /// methods run.
        /// </summary>
        private Direction analyzedDirection;
        private TimeSpan? totalFloat;
        private TimeSpan? freeFloat;
        private bool loop;
        private ScheduleStatus status;
        private int scheduleOrder;
        /// <summary>
        /// Stays null when the engine returned no requirements; the getter then returns an empty
        /// list instead.
        /// </summary>
        private IEnumerable<IRequirement> scheduledRequirements;
        
        /// <summary>
        /// 工程の所要時間の算出時点で確定した(全体工期を考慮した)工程順
        /// </summary>
        public override Direction AnalyzedDirection { get { return this.analyzedDirection; } }
        /// <summary>
        /// 全フロート
        /// </summary>
        public override TimeSpan? TotalFloat { get { return this.totalFloat; } }
        /// <summary>
        /// フリーフロート
        /// </summary>
        public override TimeSpan? FreeFloat { get { return this.freeFloat; } }
        /// <summary>
        /// 算出時点で前方スケジュールと後方スケジュールで日付が異なっていた場合はtrue
        /// </summary>
        public override bool Loop { get { return this.loop; } }
        /// <summary>
        /// 工程のスケジュールにおけるステータス
        /// </summary>
        public override ScheduleStatus Status { get { return this.status; } }
        /// <summary>
        /// 同一日付に複数の工程が所要時間を割り当てた場合の工程順を格納
        /// </summary>
        public override int ScheduleOrder { get { return this.scheduleOrder; } }
        /// <summary>
        /// スケジュール後点割当工程の資源別所要量
        /// </summary>
        public override IEnumerable<IRequirement> ScheduledRequirements
        {
            get
            {
                // Callers never see null: a fresh empty list is returned on each call while no
                // requirements were stored.
                if (this.scheduledRequirements != null) { return this.scheduledRequirements; }
                else { return new List<IRequirement>(); }
            }
        }

        /// <summary>
        /// Copies the engine's analysis values one to one, except total float, whose unbounded
        /// value is turned into null.
        /// </summary>
        internal override void SetAnalysisResults(AnalyzedActivity analyzedActivity)
        {
            this.EarlyStart = analyzedActivity.EarlyStart;
            this.EarlyFinish = analyzedActivity.EarlyFinish;
            this.LateStart = analyzedActivity.LateStart;
            this.LateFinish = analyzedActivity.LateFinish;

            this.analyzedDirection = analyzedActivity.AnalyzedDirection;

            //上限なしはnullにして返す
            this.totalFloat = analyzedActivity.TotalFloat == TimeSpan.MaxValue ? null : (TimeSpan?)analyzedActivity.TotalFloat;
            // Free float is copied as is; only total float gets the MaxValue-to-null mapping.
            this.freeFloat = analyzedActivity.FreeFloat;
            this.loop = analyzedActivity.Loop;
            this.scheduleOrder = analyzedActivity.ScheduleOrder;
        }

        /// <summary>
        /// Copies scheduled dates and status, then converts the engine's requirement list into
        /// ScheduledRequirement objects.
        /// </summary>
        internal override void SetSchedulingResults(ScheduledActivity scheduledActivity)
        {
            this.ScheduledStart = scheduledActivity.ScheduledStart;
            this.ScheduledFinish = scheduledActivity.ScheduledFinish;
            this.ScheduledDuration = scheduledActivity.ScheduledDuration;
            this.ScheduledEarlyStart = scheduledActivity.ScheduledEarlyStart;
            this.ScheduledLateFinish = scheduledActivity.ScheduledLateFinish;

            this.status = scheduledActivity.Status;

            var kamuiScheduledRequirements = scheduledActivity.Requirements;

            //技能マスタ不明を含んでいると(コンストレイントのみで)所要時間算出成功してもnullになる
            if (kamuiScheduledRequirements != null)
            {
                //キャパシティ管理(1)では各種経過情報は返さない（キャパシティ管理(2)との仕様のいちをあわせるため）
                var result = kamuiScheduledRequirements.Where(req => req.Resource.ResType != ZalriTra.Kamui.ResourceType.CapacityManagement1).Select(req => new ScheduledRequirement(req, ((ResourceChain)req.Resource).BaseResource));
                // Capacity management (1) requirements are dropped, and each remaining requirement
                // is paired with its chain's BaseResource, so the cast assumes every requirement
                // resource is a ResourceChain; the list is built once here rather than on each
                // get.
                this.scheduledRequirements = new List<ScheduledRequirement>(result);
            }
        }

        /// <summary>
        /// Only the engine-object overloads apply to directly scheduled activities, so the
        /// chain-based overloads always throw.
        /// </summary>
        internal override void SetAnalysisResults(ActivityChain convertedActivity, Scheduler scheduler)
        {
            throw new NotSupportedException();
        }

        internal override void SetSchedulingResults(ActivityChain convertedActivity, Scheduler scheduler)
        {
            throw new NotSupportedException();
        }
    }
}
