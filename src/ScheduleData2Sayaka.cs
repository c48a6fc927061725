/*
 * Copies scheduled dates, duration, status and workability from the scheduler's scheduled
 * activities onto the front activities. It then passes a converted activity's schedule on to each
 * front activity that names it as AfterConvActivity. The second pass depends on the first, since
 * it reads the ScheduledStart and Workability the first pass wrote.
 */
using System;

namespace ZalriTra.Kamui.Sayaka
{
    /// <summary>
    /// Data conversion : Kamui (after) -> Front (output)
    /// </summary>
    internal class ScheduleData2Sayaka
    {
        /// <param name="Scheduler">Result of analysis class</param>
        /// <param name="analyzeSchedule">AnalyzeSchedule</param>
        internal void SchData2Sayaka(KamuiScheduler Scheduler, AnalyzeSchedule analyzeSchedule)
        {
            //Extract analysis result of front side activity
            foreach (var frAct in analyzeSchedule.FrontActivities)
            {
                foreach (var schAct in Scheduler.ScheduledActivities)
                {
                    // Scheduled activities without a requirement list are skipped entirely, so
                    // their front activity keeps its old schedule.
                    if (frAct.ConvActivity == schAct.BaseActivity.BaseActivity
                        && schAct.Requirements != null)
                    {
                        frAct.ScheduledDuration = schAct.ScheduledDuration;
                        frAct.ScheduledStart = schAct.ScheduledStart;
                        frAct.ScheduledFinish = schAct.ScheduledFinish;
                        frAct.Status = schAct.Status;

                        // With several workability requirements, the last one wins.
                        foreach (var Requirement in schAct.Requirements)
                        {
                            if (Requirement.Resource.ResType == ResType.Workability)
                            {
                                frAct.Workability = Requirement.Resource.Workability;
                            }
                        }
                    }
                }
            }

            //Figure out analysis result 
            foreach (var frAct in analyzeSchedule.FrontActivities)
            {
                //Conversion for interval date
                //Start date of front transmission passes to activity after conversion
                if (frAct.ConvFlag != ConvFlag.ConvertedData)
                {
                    continue;
                }

                foreach (var intAct in analyzeSchedule.FrontActivities)
                {
                    if (intAct.AfterConvActivity == null)
                    {
                        continue;
                    }

                    if (frAct.ActivityNo != intAct.AfterConvActivity.ActivityNo)
                    {
                        continue;
                    }

                    intAct.ScheduledDuration = frAct.ScheduledDuration;
                    intAct.ScheduledDuration = intAct.Duration;
                    intAct.Status = frAct.Status;
                    // The offset is the fixed interval itself; a null interval gives a zero shift
                    // in the date calculation below.
                    intAct.ScheduledOffset = intAct.FixedIntervalDuration;
                    var timeSpan =
                        intAct.FixedIntervalDuration ?? new TimeSpan(0, 0, 0, 0);
                    //***** Back calculation based on converted start and finish dates *****
                    var wfrAcWkSt = frAct.ScheduledStart;
                    // Without a scheduled start or workability on the converted activity, the
                    // interval activity keeps its previous start and finish.
                    if (wfrAcWkSt != null && frAct.Workability != null)
                    {
                        DateTime wfrActSt = (DateTime)wfrAcWkSt;
                        DateTime? wCongoAcWkSt =
                            frAct.Workability.AddDate(wfrActSt, timeSpan);

                        // Assigned even when AddDate returns null, which clears the start.
                        intAct.ScheduledStart = wCongoAcWkSt;

                        // When the calendar returns no start date, the finish is left unset.
                        if (wCongoAcWkSt != null)
                        {
                            DateTime wCgAcWkSt = (DateTime)wCongoAcWkSt;
                            DateTime? wCgAcWkFn =
                                frAct.Workability.AddDate(wCgAcWkSt, intAct.Duration);

                            // The finish is AddDate(shifted start, interval activity's Duration),
                            // so it follows the interval activity's own length and can also be
                            // null.
                            intAct.ScheduledFinish = wCgAcWkFn;
                        }
                    }
                }
            }
        }
    }
}
