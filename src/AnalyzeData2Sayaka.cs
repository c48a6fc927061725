/*
 * Copies analysis results from the scheduler back onto the front records in four passes. First,
 * each front activity takes early and late dates, total float, loop and workability from the
 * analyzed activity whose BaseActivity is the same object as its ConvActivity. Second, every front
 * activity whose AfterConvActivity has the ActivityNo of a converted activity takes that
 * activity's float and loop, plus dates shifted through its Workability calendar. Constraints
 * follow the same pattern: status is matched through the scheduler's constraint list, then passed
 * on to constraints that point at a converted one. Each second pass reads what the pass before it
 * wrote, so the order matters.
 */
using System;
using System.Collections.Generic;

namespace ZalriTra.Kamui.Sayaka
{
    /// <summary>
    /// Data conversion : Kamui (after) -> Front (output)
    /// </summary>
    internal class AnalyzeData2Sayaka
    {
        /// <param name="Scheduler">Analysis Result Class</param>
        /// <param name="analyzeSchedule">AnalyzeSchedule</param>
        internal void AnaData2Sayaka(KamuiScheduler Scheduler, AnalyzeSchedule analyzeSchedule)
        {
            // Reassigned for each matched activity; it holds the requirement list of the converted
            // scheduler activity.
            ICollection<Requirement> WReqs;
            //Extract analysis result of front side activity
            foreach (var frAct in analyzeSchedule.FrontActivities)
            {
                foreach (var analyzedAct in Scheduler.AnalyzedActivities)
                {
                    // Reference comparison: ConvActivity is the scheduler object built for this
                    // front activity during input conversion, so only that object's results are
                    // copied, and front activities skipped during conversion keep their old
                    // values.
                    if (frAct.ConvActivity == analyzedAct.BaseActivity)
                    {
                        frAct.EarlyStart = analyzedAct.EarlyStart;
                        frAct.EarlyFinish = analyzedAct.EarlyFinish;
                        frAct.LateStart = analyzedAct.LateStart;
                        frAct.LateFinish = analyzedAct.LateFinish;
                        frAct.TotalFloat = analyzedAct.TotalFloat;
                        frAct.Loop = analyzedAct.Loop;

                        WReqs = analyzedAct.BaseActivity.Requirements;
                        foreach (var Req in WReqs)
                        {
                            // With several workability requirements the last one in the list wins;
                            // with none, Workability keeps its previous value.
                            if (Req.Resource.ResType == ResType.Workability)
                            {
                                frAct.Workability = Req.Resource.Workability;
                            }
                        }
                    }
                }
            }

            //Extract analysis result considering for conversion  condition
            //Analysis result of front side activity
            foreach (var frActDt in analyzeSchedule.FrontActivities)
            {
                //For interval conversion
                if (frActDt.ConvFlag != ConvFlag.ConvertedData)
                {
                    // Only converted activities are sources here; the others receive values below
                    // as targets.
                    continue;
                }

                foreach (var intervalActDt in analyzeSchedule.FrontActivities)
                {
                    if (intervalActDt.AfterConvActivity == null)
                    {
                        continue;
                    }

                    // Pairs a source with every front activity that names it as AfterConvActivity,
                    // matched by ActivityNo rather than by reference.
                    if (frActDt.ActivityNo != intervalActDt.AfterConvActivity.ActivityNo)
                    {
                        continue;
                    }

                    intervalActDt.TotalFloat = frActDt.TotalFloat;
                    intervalActDt.Loop = frActDt.Loop;
                    //***** Back calculation based on convert data start and finish dates and total float*****
                    var timeSpan =
                        intervalActDt.FixedIntervalDuration ?? new TimeSpan(0, 0, 0, 0);
                    // timeSpan above is zero when FixedIntervalDuration is null, so the early
                    // start becomes AddDate(early start, 0). With no early start, no workability,
                    // or a null result from AddDate, the interval activity keeps its own early
                    // dates.
                    if (frActDt.EarlyStart != null)
                    {
                        //Back array for earlystart
                        DateTime wErlStrtDate = (DateTime)frActDt.EarlyStart;
                        if (frActDt.Workability != null)
                        {
                            DateTime? wCongoErlStrtDate =
                                frActDt.Workability.AddDate(wErlStrtDate, timeSpan);

                            if (wCongoErlStrtDate != null)
                            {
                                intervalActDt.EarlyStart = wCongoErlStrtDate;

                                //Back array for earlyfinish  (similar to earlystart)
                                DateTime wCgErlStart = (DateTime)wCongoErlStrtDate;

                                // The finish is derived from the shifted start, not from the
                                // converted activity's finish: AddDate(shifted start, interval
                                // activity's Duration).
                                DateTime? wCongoErlFinDate =
                                    frActDt.Workability.AddDate(wCgErlStart, intervalActDt.Duration);

                                if (wCongoErlFinDate != null)
                                {
                                    intervalActDt.EarlyFinish = wCongoErlFinDate;
                                }
                            }
                        }
                    }

                    //Back array for laststart (similar to earlystart)
                    if (frActDt.LateStart != null)
                    {
                        // Late dates go through the same two steps as the early dates, but
                        // independently, so early dates can be set while late dates stay
                        // unchanged.
                        DateTime wlateStrtDate = (DateTime)frActDt.LateStart;
                        if (frActDt.Workability != null)
                        {
                            DateTime? wCongolateStrtDate =
                                frActDt.Workability.AddDate(wlateStrtDate, timeSpan);

                            if (wCongolateStrtDate != null)
                            {
                                intervalActDt.LateStart = wCongolateStrtDate;

                                //Back array for latefinish (similar to earlyfinish)
                                DateTime wCglateStart = (DateTime)wCongolateStrtDate;
                                DateTime? wCglateFinDate =
                                    frActDt.Workability.AddDate(wCglateStart, intervalActDt.Duration);

                                if (wCglateFinDate != null)
                                {
                                    intervalActDt.LateFinish = wCglateFinDate;
                                }
                            }
                        }
                    }
                }
            }

            //Extract analysis result of front side constraint
            foreach (var frCon in analyzeSchedule.FrontConstraints)
            {
                // Each element is cast to ConstraintBase, which carries the front activities the
                // constraint was built from.
                foreach (ConstraintBase Con in Scheduler.Constraints)
                {
                    // Links are matched by their preceding and succeeding item numbers.
                    if (frCon.PrecedingActivityNo != Con.BasePrecedingActivity.ActivityNo
                        || frCon.SucceedingActivityNo != Con.BaseSucceedingActivity.ActivityNo)
                    {
                        continue;
                    }

                    // The analyzed constraint refers back to the scheduler constraint by
                    // reference; with more than one match, the last status wins.
                    foreach (var anaCon in Scheduler.AnalyzedConstraints)
                    {
                        if (Con == anaCon.BaseConstraint)
                        {
                            frCon.Status = anaCon.Status;
                        }
                    }
                }
            }

            //Extract analysis result of front side constraint
            //(Considering for conversion condition)
            foreach (var frCon in analyzeSchedule.FrontConstraints)
            {
                //For conversion of interval date
                if (frCon.ConvFlag != ConvFlag.ConvertedData)
                {
                    continue;
                }

                foreach (var intCon in analyzeSchedule.FrontConstraints)
                {
                    // Reference comparison, unlike the activity pass above, which matches by
                    // ActivityNo.
                    if (frCon == intCon.AfterConvConstraint)
                    {
                        intCon.Status = frCon.Status;
                    }
                }
            }
        }
    }
}
