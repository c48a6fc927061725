/*
 * Hands a prioritization comparison an analyzed activity's figures, read live from the wrapped
 * AnalyzedActivity on every access. Several getters cast it to Analyzed and throw
 * InvalidCastException when it is not of that type.
 */
using System;
using System.Linq;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// Parameter class to be passed to Prioritization event of Scheduler.
    /// </summary>
    internal class ActivityPrioritization : IActivityPrioritization
    {
        public int Priority => AnalyzedActivity.BaseActivity.Priority;
        public DateTime? EarlyStart => ((Analyzed)AnalyzedActivity).EarlyStart;
        public DateTime? LateStart => ((Analyzed)AnalyzedActivity).LateStart;
        public DateTime? EarlyFinish => ((Analyzed)AnalyzedActivity).EarlyFinish;
        public DateTime? LateFinish => ((Analyzed)AnalyzedActivity).LateFinish;
        public TimeSpan TotalFloat => AnalyzedActivity.TotalFloat;
        public TimeSpan Duration => ((Analyzed)AnalyzedActivity).Duration;
        public Direction Direction => AnalyzedActivity.AnalyzedDirection;
        /// <summary>
        /// Sums Qty times the resource's Cost times a time factor over the base activity's
        /// requirements. LumpSum uses 1. Other profiles use the minutes of Dur, or of the analyzed
        /// Duration minus Leadr when Dur is null, divided by TimeUnitMinutes. Example: Qty 2, Cost
        /// 100, Dur null, Duration 10 h and Leadr 2 h give 480 / 1440 = 1/3, so the cost is about
        /// 66.67. After SetTimeSpan of one hour the factor is 480 / 60 = 8, giving 1600.
        /// </summary>
        public decimal Cost
            => AnalyzedActivity.BaseActivity.Requirements.Sum(req =>
                req.Qty * req.Resource.Cost *
                (req.ProType == RequirementProfile.LumpSum ? 1 : Convert.ToDecimal((req.Dur ?? ((Analyzed)AnalyzedActivity).Duration.Subtract(req.Leadr)).TotalMinutes) / TimeUnitMinutes));

        /// <summary>
        /// Static, so the value from the latest SetTimeSpan applies to every instance in the
        /// process.
        /// </summary>
        private static decimal TimeUnitMinutes { get; set; } = 1440m; // legacy code 仕様から1440(minutes)なので。timeunitによって変わる-> 現在は仕様変更で日の概念を消した

        private AnalyzedActivity AnalyzedActivity { get; set; }

        internal ActivityPrioritization(AnalyzedActivity analyzedActivity)
        {

            AnalyzedActivity = analyzedActivity;
        }

        /// <summary>
        /// A zero time unit makes later Cost reads throw DivideByZeroException for any requirement
        /// that is not LumpSum.
        /// </summary>
        internal static void SetTimeSpan(TimeSpan timeUnit) => TimeUnitMinutes = Convert.ToDecimal(timeUnit.TotalMinutes);
    }
}
