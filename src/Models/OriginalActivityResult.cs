/*
 * Holds the results for a pass-through activity that was not scheduled itself but stands behind a
 * converted ActivityChain. SetAnalysisResults and SetSchedulingResults with a chain and a
 * scheduler store the converted chain, then derive this activity's dates by shifting the converted
 * chain's dates by FixedIntervalDuration and adding Duration on the original activity's calendar.
 * Direction, floats, loop, status and order are read live from the converted chain's result. Those
 * properties dereference the stored chain, so SetAnalysisResults must have stored it before they
 * are read. The engine-object overloads always throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// コンストレイントなしの工程所要結果情報クラス
    /// </summary>
    internal class OriginalActivityResult : ActivityResult
    {
        /// <summary>
        /// コンバートした工程
        /// </summary>
        private ActivityChain ConvertedActivity { get; set; }

        /// <summary>
        /// 工程の所要時間の算出時点で確定した(全体工期を考慮した)工程順
        /// 通過点工程の場合、コンバート工程から情報を呼び出して返す
        /// </summary>
        public override Direction AnalyzedDirection { get { return ConvertedActivity.ActivityResult.AnalyzedDirection; } }
        /// <summary>
        /// 全フロート
        /// 通過点工程の場合、コンバート工程から情報を呼び出して返す
        /// </summary>
        public override TimeSpan? TotalFloat { get { return ConvertedActivity.ActivityResult.TotalFloat; } }
        /// <summary>
        /// フリーフロート
        /// 通過点工程の場合、コンバート工程から情報を呼び出して返す
        /// </summary>
        public override TimeSpan? FreeFloat { get { return ConvertedActivity.ActivityResult.FreeFloat; } }
        /// <summary>
        /// 算出時点で前方スケジュールと後方スケジュールで日付が異なっていた場合はtrue
        /// 通過点工程の場合、コンバート工程から情報を呼び出して返す
        /// </summary>
        public override bool Loop { get { return ConvertedActivity.ActivityResult.Loop; } }
        /// <summary>
        /// 工程のスケジュールにおけるステータス
        /// 通過点工程の場合、コンバート工程から情報を呼び出して返す
        /// </summary>
        public override ScheduleStatus Status { get { return ConvertedActivity.ActivityResult.Status; } }
        /// <summary>
        /// 同一日付に複数の工程が所要時間を割り当てた場合の工程順を格納
        /// 通過点工程の場合、コンバート工程から情報を呼び出して返す
        /// </summary>
        public override int ScheduleOrder { get { return ConvertedActivity.ActivityResult.ScheduleOrder; } }
        /// <summary>
        /// スケジュール後点割当工程の資源別所要量
        /// キャパシティ管理(1)では各種経過情報は返さない（キャパシティ管理(2)との仕様のいちをあわせるため）
        /// 通過点工程（演算対象外の工程）の場合、コンバート工程から情報を呼び出して返す
        /// </summary>
        public override IEnumerable<IRequirement> ScheduledRequirements
        {
            //演算対象外の工程の場合、コンバート元工程にあわせて返す
            get
            {
                // Returns an empty list while no converted chain is stored or it has no
                // requirements, so callers never receive null.
                if (ConvertedActivity == null ||
                    ConvertedActivity.Requirements == null)
                    return new List<IRequirement>();
                // Builds a new list on each read with the same filter as directly scheduled
                // results: capacity management (1) is dropped and each requirement gets its
                // chain's BaseResource, which assumes each resource is a ResourceChain.
                return new List<ScheduledRequirement>(ConvertedActivity.Requirements.Where(req => req.Resource.ResType != ZalriTra.Kamui.ResourceType.CapacityManagement1).Select(req => new ScheduledRequirement(req, ((ResourceChain)req.Resource).BaseResource)));
            }
        }

        /// <summary>
        /// OriginalActivityResultでは全プロパティがコンバート工程から取得するため、本メソッドは使用されない
        /// </summary>
        /// <param name="analyzedActivity"></param>
        /// <exception cref="NotSupportedException">
        /// 常に発生
        /// </exception>
        internal override void SetAnalysisResults(AnalyzedActivity analyzedActivity)
        {
            // This class takes its values from the converted chain, so the engine-object overload
            // always throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// 解析結果でデータの確定を行う
        /// </summary>
        /// <param name="originalActivity"></param>
        /// <param name="scheduler"></param>
        internal override void SetAnalysisResults(ActivityChain originalActivity, Scheduler scheduler)
        {
            // Leaves everything unchanged when the original has no converted ActivityChain
            // (including null) or that chain has no result yet.
            if (!(originalActivity.ConvertedActivity is ActivityChain convertedActivity)) { return; }
            if (convertedActivity.ActivityResult == null) { return; }

            // Stored here so the delegating properties above can read the converted chain's result
            // afterwards.
            this.ConvertedActivity = convertedActivity;

            // Dates are shifted through the original activity's calendar, not the converted
            // chain's.
            var workability = scheduler.GetCalendarWorkability(originalActivity.Calendar);

            // Start is the converted start plus the fixed interval, and finish is that start plus
            // Duration; for example converted early start 8:00, interval 2h and duration 3h give
            // 10:00 and 13:00 when the whole span is working time.
            this.EarlyStart = workability.AddDate(convertedActivity.ActivityResult.EarlyStart, originalActivity.FixedIntervalDuration);
            this.EarlyFinish = workability.AddDate(this.EarlyStart, originalActivity.Duration);
            // Late dates use the same rule as early dates, starting from the converted chain's
            // late start.
            this.LateStart = workability.AddDate(convertedActivity.ActivityResult.LateStart, originalActivity.FixedIntervalDuration);
            this.LateFinish = workability.AddDate(this.LateStart, originalActivity.Duration);
        }

        /// <summary>
        /// OriginalActivityResultでは全プロパティがコンバート工程から取得するため、本メソッドは使用されない
        /// </summary>
        /// <param name="scheduledActivity"></param>
        /// <exception cref="NotSupportedException">
        /// 常に発生
        /// </exception>
        internal override void SetSchedulingResults(ScheduledActivity scheduledActivity)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// スケジュール結果で工程結果情報を(再)生成する
        /// </summary>
        /// <param name="originalActivity"></param>
        /// <param name="scheduler"></param>
        internal override void SetSchedulingResults(ActivityChain originalActivity, Scheduler scheduler)
        {
            // Same guards as SetAnalysisResults: without a converted chain that has a result,
            // nothing is written.
            if (!(originalActivity.ConvertedActivity is ActivityChain convertedActivity)) { return; }
            if (convertedActivity.ActivityResult == null) { return; }

            
            //スケジュール後の工程所要時間を格納
            this.ScheduledDuration = originalActivity.Duration;
            var workability = scheduler.GetCalendarWorkability(originalActivity.Calendar);

            // Scheduled start is shifted by the fixed interval, and scheduled finish adds Duration
            // to that shifted start.
            this.ScheduledStart = workability.AddDate(convertedActivity.ActivityResult.ScheduledStart, originalActivity.FixedIntervalDuration);
            this.ScheduledFinish = workability.AddDate(this.ScheduledStart, originalActivity.Duration);
            this.ScheduledEarlyStart = workability.AddDate(convertedActivity.ActivityResult.ScheduledEarlyStart, originalActivity.FixedIntervalDuration);
            // Scheduled early start and late finish are each the converted chain's value shifted
            // by the fixed interval only, with no Duration added.
            this.ScheduledLateFinish = workability.AddDate(convertedActivity.ActivityResult.ScheduledLateFinish, originalActivity.FixedIntervalDuration);
        }
    }
}
