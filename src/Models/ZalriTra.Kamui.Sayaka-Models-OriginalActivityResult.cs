/*
 * Presents the result of an original activity by reading it off the activity it was converted
 * into. Direction, floats, loop flag, status and order are passed straight through from the
 * converted result. Dates are rebuilt by shifting the converted dates by FixedIntervalDuration
 * through the calendar workability, and for finishes by then adding Duration. SetAnalysisResults
 * is the only place that stores ConvertedActivity, so it must have run with a converted result
 * before those getters are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Models
{
	using ZalriTra.Kamui.Sayaka;

	internal class OriginalActivityResult : ActivityResult
    {
        private ActivityChain ConvertedActivity { get; set; }

        public override Direction AnalyzedDirection
        {
            get
            {
                return ConvertedActivity.ActivityResult.AnalyzedDirection;
            }
        }

        public override TimeSpan? TotalFloat
        {
            get
            {
                return ConvertedActivity.ActivityResult.TotalFloat;
            }
        }

        public override TimeSpan? FreeFloat
        {
            get
            {
                return ConvertedActivity.ActivityResult.FreeFloat;
            }
        }

        public override bool Loop
        {
            get
            {
                return ConvertedActivity.ActivityResult.Loop;
            }
        }

        public override ScheduleStatus Status
        {
            get
            {
                return ConvertedActivity.ActivityResult.Status;
            }
        }

        public override int ScheduleOrder
        {
            get
            {
                return ConvertedActivity.ActivityResult.ScheduleOrder;
            }
        }

        public override IEnumerable<IRequirement> ScheduledRequirements
        {
            get
            {
                if (ConvertedActivity == null || ConvertedActivity.Requirements == null)
                {
                    return new List<IRequirement>();
                }

                // Setup-type requirements are left out. Every other requirement's resource must be
                // a ResourceChain, because it is cast and replaced by its BaseResource, so callers
                // see the resource they supplied rather than the internal chain.
                return new List<ScheduledRequirement>(ConvertedActivity.Requirements
                                                        .Where(req => !(req.Resource.ResType == ResourceType.Setup))
                                                        .Select(req => new ScheduledRequirement(req, ((ResourceChain)req.Resource).BaseResource)));
            }
        }

        internal override void SetAnalysisResults(ActivityChain originalActivity, Scheduler scheduler)
        {
            var convertedActivity = originalActivity.ConvertedActivity;
            // With no converted activity or no converted result, nothing is assigned and the dates
            // keep their current values.
            if (convertedActivity != null && convertedActivity.ActivityResult != null)
            {
                // Assigning this here makes the delegating getters usable; SetSchedulingResults
                // does not assign it.
                this.ConvertedActivity = convertedActivity;

                // 計算データからスケジュール実行結果情報をセットする。
                var workability = scheduler.GetCalendarWorkability(originalActivity.Calendar);
                // 早出は変換された固定間隔ばずの日数のみずらす。
                this.EarlyStart = workability.AddDate(convertedActivity.ActivityResult.EarlyStart, originalActivity.FixedIntervalDuration);
                // The finish is taken from the already shifted start, so this line must follow the
                // one above; the finish is Duration past the shifted EarlyStart, not past the
                // converted one. LateFinish below follows the same order.
                this.EarlyFinish = workability.AddDate(this.EarlyStart, originalActivity.Duration);

                // 遅出は変換された固定間隔ばずの日数のみずらす。
                this.LateStart = workability.AddDate(convertedActivity.ActivityResult.LateStart, originalActivity.FixedIntervalDuration);
                this.LateFinish = workability.AddDate(this.LateStart, originalActivity.Duration);
            }
        }

        internal override void SetSchedulingResults(ActivityChain originalActivity, Scheduler scheduler)
        {
            var convertedActivity = originalActivity.ConvertedActivity;
            // The same guard as in SetAnalysisResults; when it fails, none of the scheduled values
            // are touched.
            if (convertedActivity != null && convertedActivity.ActivityResult != null)
            {
                // 計算データからスケジュール実行結果情報をセットする。
                this.ScheduledDuration = originalActivity.Duration;
                var workability = scheduler.GetCalendarWorkability(originalActivity.Calendar);
                // 開始日のスケジュール結果は変換された固定間隔ばずの日数のみずらす。
                this.ScheduledStart = workability.AddDate(convertedActivity.ActivityResult.ScheduledStart, originalActivity.FixedIntervalDuration);
                // Only ScheduledStart and ScheduledFinish get Duration added. ScheduledEarlyStart
                // and ScheduledLateFinish below are only shifted by the interval.
                this.ScheduledFinish = workability.AddDate(this.ScheduledStart, originalActivity.Duration);

                // 早出は変換された固定間隔ばずの日数のみずらす。
                this.ScheduledEarlyStart = workability.AddDate(convertedActivity.ActivityResult.ScheduledEarlyStart, originalActivity.FixedIntervalDuration);

                // 遅出は変換された固定間隔ばずの日数のみずらす。
                this.ScheduledLateFinish = workability.AddDate(convertedActivity.ActivityResult.ScheduledLateFinish, originalActivity.FixedIntervalDuration);
            }
        }
    }
}
