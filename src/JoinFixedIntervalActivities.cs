/*
 * Collapses each fixed interval (a chain of activities joined by constraints sharing a non-empty
 * FixedIntervalNo) into one merged activity named "FIX_" plus that number, and rewires the
 * surrounding constraints and resource requirements to it. JoinFIActivities runs in stages over
 * the lists held by dataConvert. It flags interval members and labels each as start, middle or
 * finish, then validates the labels and date constraints. The recursive SuccCons then gives each
 * member its offset from the interval start. Finally it builds merged activities, constraints and
 * requirements in its own lists and appends copies of them to dataConvert. Any validation failure
 * returns ConvJoinActError before anything is appended, and AddErrFixNo records each failing
 * interval number once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalriTra.Kamui.Sayaka
{
    /// <summary>
    /// The four lists below hold state for one JoinFIActivities call; they are rebuilt at its start
    /// and filled as it runs.
    /// </summary>
    internal class JoinFixedIntervalActivities
    {
        /// <summary>
        /// Merged "FIX_" activities built in the final stage; each is later copied into
        /// dataConvert.ListFrActDt.
        /// </summary>
        internal List<FrontActivity> ListFrActDt2;
        /// <summary>
        /// Constraints leading into or out of merged activities, deduplicated by (preceding,
        /// succeeding) number pair before being copied into dataConvert.ListFrConDt.
        /// </summary>
        internal List<FrontConstraint> ListFrConDt2;
        /// <summary>
        /// Requirements of interval members re-targeted to the merged activity, with their lead
        /// shifted by the member's offset inside the interval.
        /// </summary>
        internal List<FrontRequirement> ListFrReqDt2;
        /// <summary>
        /// One entry per distinct interval number, collecting the start-side dates and settings of
        /// its start member and the finish-side dates of its finish member.
        /// </summary>
        internal List<FixedIntervalNoDate> ListFixNoDt;

        internal ConversionErrorCode.ConvErrCode JoinFIActivities(bool PassPriority, DataConvert dataConvert)
        {
            // Cleared on every call so output from an earlier run never mixes with this one.
            ListFrActDt2 = new List<FrontActivity>();
            ListFrConDt2 = new List<FrontConstraint>();
            ListFrReqDt2 = new List<FrontRequirement>();
            ListFixNoDt = new List<FixedIntervalNoDate>();
            // Every activity starts as unconverted; only those touched by an interval constraint
            // are promoted below.
            foreach (var ActData in dataConvert.ListFrActDt)
            {
                ActData.ConvFlag = ConvFlag.NoConvertData;
            }
            foreach (var ConDt in dataConvert.ListFrConDt)
            {
                ConDt.ConvFlag = ConvFlag.NoConvertData;
                // A null lag becomes zero here because SuccCons casts Duration to TimeSpan, and
                // casting a null nullable value throws InvalidOperationException.
                if (ConDt.Duration == null)
                {
                    ConDt.Duration = new TimeSpan(0, 0, 0);
                }
                // ConvFlagCount counts how many interval constraints touch this constraint in the
                // adjacency pass further down.
                ConDt.ConvFlagCount = 0;
            }
            // Deferred query over the distinct non-empty interval numbers in ascending order; each
            // foreach over q1 below runs it again against the current constraint list.
            var q1 = from x in dataConvert.ListFrConDt
                    where x.FixedIntervalNo != null && x.FixedIntervalNo != ""
                    orderby x.FixedIntervalNo ascending
                    group x.FixedIntervalNo by x.FixedIntervalNo into g
                    select g;

            // ListFixNoDt gets one entry per number, in ascending order, before any dates are
            // known.
            foreach (var item in q1)
            {
                ListFixNoDt.Add(new FixedIntervalNoDate { FixedIntervalNo = item.Key });
            }
            // Flags every constraint carrying one of those numbers as interval data; a constraint
            // with a null or empty number matches no key and stays unconverted.
            foreach (var item in dataConvert.ListFrConDt)
            {
                foreach (var ChildItem in q1)
                {
                    if (item.FixedIntervalNo == ChildItem.Key)
                    {
                        item.ConvFlag = ConvFlag.OriginalData;
                    }
                }
            }


            // Set by any failing check; within a stage, checks keep running after a failure so
            // every bad interval in that stage is recorded before returning.
            bool Err = false;
            foreach (var ActDt in dataConvert.ListFrActDt)
            {
                foreach (var ConDt in dataConvert.ListFrConDt)
                {
                    // Constraints refer to activities through their BaseActivity object, so
                    // membership is tested by reference rather than by ActivityNo.
                    if (ActDt.BaseActivity == ConDt.PrecedingActivity || ActDt.BaseActivity == ConDt.SucceedingActivity)
                    {
                        if (ConDt.ConvFlag == ConvFlag.OriginalData)
                        {
                            ActDt.ConvFlag = ConvFlag.OriginalData;
                            // An activity joins the interval of the first flagged constraint
                            // touching it. If another flagged constraint has a different number,
                            // that number goes into the error list. For example, activity A on
                            // constraints numbered "1" and "2" takes "1" and records "2", since
                            // one activity cannot belong to two intervals.
                            if (ActDt.FixedIntervalNo == null)
                            {
                                ActDt.FixedIntervalNo = ConDt.FixedIntervalNo;
                            }
                            else
                            {
                                if (ActDt.FixedIntervalNo != ConDt.FixedIntervalNo)
                                {
                                    Err = true;
                                    dataConvert.ListErrFixDt.Add(new ErrorFixedIntervalNo { FixedIntervalNo = ConDt.FixedIntervalNo, ErrorCode = ConversionErrorCode.ConvErrCode.ConvJoinActError });
                                }
                            }
                        }
                    }
                }
            }

            // Stops before labelling, so later stages can rely on each activity having at most one
            // interval number.
            if (Err)
            {
                return ConversionErrorCode.ConvErrCode.ConvJoinActError;
            }
            else
            {
                // Snapshot of the interval constraints taken before the adjacency pass, so
                // constraints flagged during that pass do not pull in further neighbours
                // themselves.
                List<FrontConstraint> ListFrCon2 = new List<FrontConstraint>();

                foreach (var ConVal in dataConvert.ListFrConDt)
                {
                    if (ConVal.ConvFlag == ConvFlag.OriginalData)
                    {
                        ListFrCon2.Add(new FrontConstraint
                        {
                            PrecedingActivity = ConVal.PrecedingActivity,
                            PrecedingActivityNo = ConVal.PrecedingActivityNo,
                            SucceedingActivity = ConVal.SucceedingActivity,
                            SucceedingActivityNo = ConVal.SucceedingActivityNo,
                            BaseConstraint = ConVal.BaseConstraint,
                            AfterConvConstraint = ConVal.AfterConvConstraint,
                            ConstraintType = ConVal.ConstraintType,
                            ConvConstraint = ConVal.ConvConstraint,
                            ConvFlag = ConVal.ConvFlag,
                            Duration = ConVal.Duration,
                            FixedIntervalDuration = ConVal.FixedIntervalDuration,
                            FixedIntervalNo = ConVal.FixedIntervalNo,
                            Status = ConVal.Status,
                            Wpnc = ConVal.Wpnc
                        });
                    }
                }

                // Flags every constraint that feeds into the start of an interval constraint or
                // leaves from its end, one hop only, and counts each hit in ConvFlagCount.
                // Interval constraints chained to each other are counted too.
                foreach (var ConVal2 in ListFrCon2)
                {
                    foreach (var ConVal in dataConvert.ListFrConDt)
                    {
                        if (ConVal2.PrecedingActivity == ConVal.SucceedingActivity)
                        {
                            ConVal.ConvFlag = ConvFlag.OriginalData;
                            ConVal.ConvFlagCount++;
                        }
                        if (ConVal2.SucceedingActivity == ConVal.PrecedingActivity)
                        {
                            ConVal.ConvFlag = ConvFlag.OriginalData;
                            ConVal.ConvFlagCount++;
                        }
                    }
                }

                // Labels members per interval: "S" for an activity that only precedes within its
                // interval, "F" for one that only succeeds, "M" for one that does both. For chain
                // A->B->C numbered "1", A gets "S" and C gets "F". B gets "M" whichever of its two
                // constraints is seen first, because "S" and "F" each turn into "M" on the
                // opposite role.
                foreach (var FixNo in q1)
                {
                    foreach (var ActData in dataConvert.ListFrActDt)
                    {
                        if (ActData.FixedIntervalNo == FixNo.Key)
                        {
                            foreach (var ConVal in dataConvert.ListFrConDt)
                            {
                                if (ConVal.PrecedingActivity == ActData.BaseActivity && ConVal.FixedIntervalNo == FixNo.Key)//この写像は固区間先頭
                                {
                                    if (ActData.FixedIntervalGrpSF == "F")
                                    {
                                        ActData.FixedIntervalGrpSF = "M";
                                    }
                                    if (ActData.FixedIntervalGrpSF == null)
                                    {
                                        ActData.FixedIntervalGrpSF = "S";
                                    }
                                }
                                if (ConVal.SucceedingActivity == ActData.BaseActivity && ConVal.FixedIntervalNo == FixNo.Key)//この写像は固区間末尾
                                {
                                    if (ActData.FixedIntervalGrpSF == "S")
                                    {
                                        ActData.FixedIntervalGrpSF = "M";
                                    }
                                    if (ActData.FixedIntervalGrpSF == null)
                                    {
                                        ActData.FixedIntervalGrpSF = "F";
                                    }
                                }
                            }
                        }
                    }
                }

                // Counts start and finish labels per interval among flagged activities, so a
                // linear chain has exactly two. A branch such as A->B plus A->C gives A "S" and
                // both B and C "F", a count of 3, which is an error.
                var q2 = from x in dataConvert.ListFrActDt
                         where x.ConvFlag == ConvFlag.OriginalData && (x.FixedIntervalGrpSF == "S" || x.FixedIntervalGrpSF == "F")
                         group x by x.FixedIntervalNo into g
                         orderby g.Count() descending
                         select new { FixNo = g.Key, Count = g.Count() };

                foreach (var item in q2)
                {
                    if (item.Count > 2)
                    {
                        Err = true;
                        AddErrFixNo(item.FixNo, dataConvert);
                    }
                }

                // Collects each interval's outer dates. Middle members may carry no dates, the
                // start member only start-side ones and the finish member only finish-side ones. A
                // CompulsoryStart on the start together with a CompulsoryFinish on the finish is
                // rejected, since that would pin both ends of the merged activity.
                foreach (var FixNo in ListFixNoDt)
                {
                    DateTime? SVal = null;
                    DateTime? FVal = null;
                    foreach (var ActData in dataConvert.ListFrActDt)
                    {
                        if (ActData.FixedIntervalNo == FixNo.FixedIntervalNo)
                        {
                            if (ActData.FixedIntervalGrpSF == "M")
                            {
                                if (ActData.CompulsoryStart != null || ActData.CompulsoryFinish != null || ActData.TargetStartEarly != null || ActData.TargetFinishLate != null)
                                {
                                    Err = true;
                                    AddErrFixNo(ActData.FixedIntervalNo, dataConvert);
                                    // continue only skips the rest of this member's checks; the
                                    // scan carries on so every member of the interval is checked.
                                    continue;
                                }
                            }

                            if (ActData.FixedIntervalGrpSF == "S")
                            {
                                if (ActData.CompulsoryFinish != null || ActData.TargetFinishLate != null)
                                {
                                    Err = true;
                                    AddErrFixNo(ActData.FixedIntervalNo, dataConvert);
                                    FixNo.ErrorCode = ConversionErrorCode.ConvErrCode.ConvJoinActError;
                                }
                                // SVal and FVal only record whether each end has a compulsory
                                // date, for the both-ends check after the scan; the start member
                                // alone supplies Priority, Direction, StartLimit and Bottleneck.
                                SVal = ActData.CompulsoryStart;
                                FixNo.CompulsoryStart = ActData.CompulsoryStart;
                                FixNo.TargetStartEarly = ActData.TargetStartEarly;
                                FixNo.Priority = ActData.Priority;
                                FixNo.Direction = ActData.Direction;
                                FixNo.StartLimit = ActData.StartLimit;
                                FixNo.Bottleneck = ActData.Bottleneck;
                            }
                            else if (ActData.FixedIntervalGrpSF == "F")
                            {
                                if (ActData.CompulsoryStart != null || ActData.TargetStartEarly != null)
                                {
                                    Err = true;
                                    AddErrFixNo(ActData.FixedIntervalNo, dataConvert);
                                    FixNo.ErrorCode = ConversionErrorCode.ConvErrCode.ConvJoinActError;
                                }
                                FVal = ActData.CompulsoryFinish;
                                FixNo.CompulsoryFinish = ActData.CompulsoryFinish;
                                FixNo.TargetFinishLate = ActData.TargetFinishLate;
                            }
                        }
                    }
                    if (SVal != null && FVal != null)
                    {
                        Err = true;
                        AddErrFixNo(FixNo.FixedIntervalNo, dataConvert);
                        FixNo.ErrorCode = ConversionErrorCode.ConvErrCode.ConvJoinActError;
                    }
                }
                // Any label, date or both-ends error stops here, so SuccCons only runs once every
                // check above has passed.
                if (Err)
                {
                    return ConversionErrorCode.ConvErrCode.ConvJoinActError;
                }
                else
                {

                    // Starts SuccCons from each start member at offset zero, filling
                    // FixedIntervalDuration on members and interval constraints with their time
                    // from the interval's start.
                    foreach (var FixNo in q1)
                    {
                        foreach (var ActData in dataConvert.ListFrActDt)
                        {
                            if (ActData.FixedIntervalNo == FixNo.Key && ActData.FixedIntervalGrpSF == "S")
                            {
                                TimeSpan leadTime = new TimeSpan(0, 0, 0, 0, 0);
                                SuccCons(ActData, leadTime, dataConvert);
                            }
                        }
                    }



                    foreach (var FixNo in ListFixNoDt)
                    {
                        foreach (var ActData in dataConvert.ListFrActDt)
                        {
                            if (ActData.FixedIntervalNo == FixNo.FixedIntervalNo && ActData.FixedIntervalGrpSF == "F")
                            {
                                // The merged activity is built at the finish member because its
                                // offset plus its own Duration spans the whole interval; e.g.
                                // offset 3h plus Duration 3h gives a 6h merged activity. Wpn and
                                // Description come from the finish member, and dates and settings
                                // come from the ListFixNoDt entry.
                                FrontActivity FrActDt = new FrontActivity();
                                FrActDt = new FrontActivity
                                {
                                    ActivityNo = "FIX_" + ActData.FixedIntervalNo,
                                    Wpn = ActData.Wpn,
                                    Description = ActData.Description,
                                    Duration = ActData.Duration + (TimeSpan)ActData.FixedIntervalDuration,
                                    CompulsoryStart = FixNo.CompulsoryStart,
                                    CompulsoryFinish = FixNo.CompulsoryFinish,
                                    TargetStartEarly = FixNo.TargetStartEarly,
                                    TargetFinishLate = FixNo.TargetFinishLate,
                                    Priority = FixNo.Priority,
                                    Direction = FixNo.Direction,
                                    StartLimit = FixNo.StartLimit,
                                    Bottleneck = FixNo.Bottleneck,
                                    ConvFlag = ConvFlag.ConvertedData
                                };
                                ListFrActDt2.Add(FrActDt);
                                // Only the finish member gets AfterConvActivity here; the pass
                                // after deduplication copies it to the other members.
                                ActData.AfterConvActivity = FrActDt;

                                // Each constraint leaving the finish member is re-issued from the
                                // merged activity with the same successor, type and lag. Only the
                                // number is set for the merged end; its object link is resolved
                                // later from that number.
                                foreach (var ConDt in dataConvert.ListFrConDt)
                                {
                                    if (ConDt.PrecedingActivity == ActData.BaseActivity)
                                    {
                                        FrontConstraint ConDt2 = new FrontConstraint();
                                        ConDt2 = new FrontConstraint
                                        {
                                            PrecedingActivityNo = "FIX_" + ActData.FixedIntervalNo,
                                            SucceedingActivityNo = ConDt.SucceedingActivityNo,
                                            SucceedingActivity = ConDt.SucceedingActivity,
                                            Wpnc = ConDt.Wpnc,
                                            ConstraintType = ConDt.ConstraintType,
                                            Duration = ConDt.Duration,
                                            ConvFlag = ConvFlag.ConvertedData
                                        };
                                        ListFrConDt2.Add(ConDt2);
                                        ConDt.AfterConvConstraint = ConDt2;
                                    }
                                }
                            }
                            // Every member's requirements move to the merged activity with Leadr
                            // shifted by the member's offset. A member at offset 3h with Leadr
                            // 0.5h gives Leadr 3.5h on the merged activity; a null operand makes
                            // the sum null.
                            if (ActData.FixedIntervalNo == FixNo.FixedIntervalNo)
                            {
                                //資源に固区間開始時間を入れたもの
                                foreach (var ReqDt in dataConvert.ListFrReqDt)
                                {
                                    if (ReqDt.ActivityNo == ActData.ActivityNo)
                                    {
                                        ReqDt.FixedIntervalNo = ActData.FixedIntervalNo;
                                        ListFrReqDt2.Add(new FrontRequirement
                                        {
                                            ActivityNo = "FIX_" + ActData.FixedIntervalNo,
                                            ResCode = ReqDt.ResCode,
                                            Resource = ReqDt.Resource,
                                            Qty = ReqDt.Qty,
                                            ProType = ReqDt.ProType,
                                            Leadr = ActData.FixedIntervalDuration + ReqDt.Leadr,
                                            Dur = ReqDt.Dur,
                                            Breakability = ReqDt.Breakability,
                                            ConvFlag = ConvFlag.ConvertedData
                                        });

                                    }
                                }
                            }
                            // Each constraint entering the start member is re-issued to point at
                            // the merged activity, keeping its predecessor, type and lag.
                            if (ActData.FixedIntervalNo == FixNo.FixedIntervalNo && ActData.FixedIntervalGrpSF == "S")
                            {
                                foreach (var ConDt in dataConvert.ListFrConDt)
                                {
                                    if (ConDt.SucceedingActivity == ActData.BaseActivity)
                                    {
                                        FrontConstraint ConDt2 = new FrontConstraint();
                                        ConDt2 = new FrontConstraint
                                        {
                                            PrecedingActivityNo = ConDt.PrecedingActivityNo,
                                            PrecedingActivity = ConDt.PrecedingActivity,
                                            SucceedingActivityNo = "FIX_" + ActData.FixedIntervalNo,
                                            Wpnc = ConDt.Wpnc,
                                            ConstraintType = ConDt.ConstraintType,
                                            Duration = ConDt.Duration,
                                            ConvFlag = ConvFlag.ConvertedData
                                        };
                                        ListFrConDt2.Add(ConDt2);
                                        ConDt.AfterConvConstraint = ConDt2;
                                    }
                                }
                            }
                        }
                    }

                    //制約の前後活動がActivityNoになっているので、ActivityNoからActivity型に修正する
                    foreach (var ConDt in ListFrConDt2.OrderBy(c2 => c2.PrecedingActivityNo).ThenBy(c2 => c2.SucceedingActivityNo))
                    {
                        // When X finishes interval a and Y starts interval b, the link X->Y yields
                        // FIX_a->Y from the finish-side pass and X->FIX_b from the start-side
                        // pass. These two branches rewrite both into FIX_a->FIX_b so the pass
                        // below can drop one.
                        if (ConDt.PrecedingActivityNo.StartsWith("FIX_", StringComparison.Ordinal) && !ConDt.SucceedingActivityNo.StartsWith("FIX_", StringComparison.Ordinal))
                        {
                            foreach (var ActData in dataConvert.ListFrActDt)
                            {
                                if (ConDt.SucceedingActivityNo == ActData.ActivityNo && ActData.FixedIntervalGrpSF == "S")
                                {
                                    ConDt.SucceedingActivityNo = "FIX_" + ActData.FixedIntervalNo;
                                }
                            }
                        }
                        if (ConDt.SucceedingActivityNo.StartsWith("FIX_", StringComparison.Ordinal) && !ConDt.PrecedingActivityNo.StartsWith("FIX_", StringComparison.Ordinal))
                        {
                            foreach (var ActData in dataConvert.ListFrActDt)
                            {
                                if (ConDt.PrecedingActivityNo == ActData.ActivityNo && ActData.FixedIntervalGrpSF == "F")
                                {
                                    ConDt.PrecedingActivityNo = "FIX_" + ActData.FixedIntervalNo;
                                }
                            }
                        }
                    }



                    // Sorting puts identical (preceding, succeeding) number pairs next to each
                    // other, and i counts position within each run. Every entry after the first is
                    // flagged NoUseData, so of the two FIX_a->FIX_b copies only the first
                    // survives.
                    int i = 0;
                    string CatePrev = null;
                    string CateSucc = null;
                    foreach (var ConDt in ListFrConDt2.OrderBy(c2 => c2.PrecedingActivityNo).ThenBy(c2 => c2.SucceedingActivityNo))
                    {
                        if (ConDt.PrecedingActivityNo != CatePrev || ConDt.SucceedingActivityNo != CateSucc)
                        {
                            i = 0;
                            CatePrev = ConDt.PrecedingActivityNo;
                            CateSucc = ConDt.SucceedingActivityNo;
                        }
                        i++;
                        if (i > 1)
                        {
                            ConDt.ConvFlag = ConvFlag.NoUseData;
                        }
                    }

                    ListFrConDt2.RemoveAll(x => x.ConvFlag == ConvFlag.NoUseData);

                    // Spreads the finish member's merged activity to every member of its interval,
                    // so each original member's AfterConvActivity points at the same merged
                    // object.
                    foreach (var FixNo in q1)
                    {
                        foreach (var ActData in dataConvert.ListFrActDt)
                        {
                            if (ActData.FixedIntervalNo == FixNo.Key && ActData.AfterConvActivity != null)
                            {
                                foreach (var ActData2 in dataConvert.ListFrActDt)
                                {
                                    if (ActData2.FixedIntervalNo == FixNo.Key)
                                    {
                                        ActData2.AfterConvActivity = ActData.AfterConvActivity;
                                    }
                                }
                            }
                        }
                    }

                    // Each merged activity becomes its own BaseActivity before being copied into
                    // the main list. The copy first references the ListFrActDt2 instance; the
                    // self-reference pass over all activities below then replaces that.
                    foreach (var ActDt in ListFrActDt2)
                    {
                        ActDt.BaseActivity = ActDt;
                        dataConvert.ListFrActDt.Add(new FrontActivity
                        {
                            ActivityNo = ActDt.ActivityNo,
                            Wpn = ActDt.Wpn,
                            Description = ActDt.Description,
                            Duration = ActDt.Duration,
                            CompulsoryStart = ActDt.CompulsoryStart,
                            CompulsoryFinish = ActDt.CompulsoryFinish,
                            TargetStartEarly = ActDt.TargetStartEarly,
                            TargetFinishLate = ActDt.TargetFinishLate,
                            Priority = ActDt.Priority,
                            StartLimit = ActDt.StartLimit,
                            Bottleneck = ActDt.Bottleneck,
                            ConvFlag = ConvFlag.ConvertedData,
                            BaseActivity = ActDt.BaseActivity
                        });
                    }

                    // Fills object references for the FIX_ ends of the new constraints from
                    // ListFrActDt2, including ends renamed by the rewrite above whose copied
                    // reference still named a member; other ends keep the reference copied at
                    // creation.
                    foreach (var ActData in ListFrActDt2)
                    {
                        foreach (var ConDt in ListFrConDt2)
                        {
                            if (ActData.ActivityNo == ConDt.PrecedingActivityNo)
                            {
                                ConDt.PrecedingActivity = ActData.BaseActivity;
                            }
                            if (ActData.ActivityNo == ConDt.SucceedingActivityNo)
                            {
                                ConDt.SucceedingActivity = ActData.BaseActivity;
                            }
                        }
                    }
                    foreach (var ReqDt in ListFrReqDt2)
                    {
                        dataConvert.ListFrReqDt.Add(new FrontRequirement
                        {
                            ActivityNo = ReqDt.ActivityNo,
                            ResCode = ReqDt.ResCode,
                            Resource = ReqDt.Resource,
                            Qty = ReqDt.Qty,
                            ProType = ReqDt.ProType,
                            Leadr = ReqDt.Leadr,
                            Dur = ReqDt.Dur,
                            Breakability = ReqDt.Breakability,
                            ConvFlag = ConvFlag.ConvertedData
                        });
                    }

                    // From here every activity in the main list, originals and merged copies
                    // alike, is its own BaseActivity, so the lookups below return main-list
                    // objects.
                    foreach (var ActData in dataConvert.ListFrActDt)
                    {
                        ActData.BaseActivity = ActData;
                    }

                    // Re-links by ActivityNo only the constraints already in the main list; the
                    // new constraints are appended afterwards and keep the references set above.
                    foreach (var ConDt in dataConvert.ListFrConDt)
                    {
                        foreach (var ActData in dataConvert.ListFrActDt)
                        {
                            if (ConDt.PrecedingActivityNo == ActData.ActivityNo)
                            {
                                ConDt.PrecedingActivity = ActData;
                            }
                            if (ConDt.SucceedingActivityNo == ActData.ActivityNo)
                            {
                                ConDt.SucceedingActivity = ActData;
                            }
                        }
                    }

                    foreach (var ConDt in dataConvert.ListFrConDt)
                    {
                        ConDt.BaseConstraint = ConDt;
                    }

                    // Requirements, including the shifted ones just appended, are bound by
                    // ActivityNo, so each FIX_ requirement attaches to the merged copy in the main
                    // list.
                    foreach (var ReqDt in dataConvert.ListFrReqDt)
                    {
                        foreach (var ActData in dataConvert.ListFrActDt)
                        {
                            if (ActData.ActivityNo == ReqDt.ActivityNo)
                            {
                                ReqDt.Activity = ActData.BaseActivity;
                            }
                        }
                    }

                    // These copies get no BaseConstraint, since the self-reference pass above ran
                    // before they were added.
                    foreach (var ConDt in ListFrConDt2)
                    {
                        dataConvert.ListFrConDt.Add(new FrontConstraint
                        {
                            PrecedingActivityNo = ConDt.PrecedingActivityNo,
                            PrecedingActivity = ConDt.PrecedingActivity,
                            SucceedingActivityNo = ConDt.SucceedingActivityNo,
                            SucceedingActivity = ConDt.SucceedingActivity,
                            Wpnc = ConDt.Wpnc,
                            ConstraintType = ConDt.ConstraintType,
                            Duration = ConDt.Duration,
                            ConvFlag = ConvFlag.ConvertedData
                        });
                    }

                    return ConversionErrorCode.ConvErrCode.ConvNoError;
                }
            }
        }

        /// <summary>
        /// Walks forward from one interval member, giving it and each interval constraint leaving
        /// it their offset from the interval start, then recurses into the successor with the lag
        /// added. E.g. A 2h, lag 1h, B 3h: A gets 0, the A-&gt;B constraint 2h, B 3h. Constraints
        /// with a null or empty number end the walk, and each branch carries its own leadTime.
        /// </summary>
        private void SuccCons(OriginalActivity ActData, TimeSpan leadTime, DataConvert dataConvert)
        {
            foreach (var ActDt in dataConvert.ListFrActDt)
            {
                // leadTime is advanced past the member's own Duration, so the offset handed to
                // outgoing constraints is the member's finish time.
                if (ActDt.BaseActivity == ActData && ActDt.ConvFlag == ConvFlag.OriginalData)
                {
                    ActDt.FixedIntervalDuration = leadTime;
                    leadTime = leadTime + ActDt.Duration;
                }
            }
            foreach (var ConDt in dataConvert.ListFrConDt)
            {
                if (ConDt.PrecedingActivity == ActData && ConDt.ConvFlag == ConvFlag.OriginalData && ConDt.FixedIntervalNo != null && ConDt.FixedIntervalNo != "")//この写像は固区間先頭
                {
                    ConDt.FixedIntervalDuration = leadTime;
                    SuccCons(ConDt.SucceedingActivity, leadTime + (TimeSpan)ConDt.Duration, dataConvert);
                }
            }
        }

        /// <summary>
        /// Adds an interval number to the error list only if it is not listed yet, including
        /// entries added directly in the membership check. ErrorCode keeps the enum's default value
        /// here; for some failures JoinFIActivities also sets the join error on the ListFixNoDt
        /// entry.
        /// </summary>
        private void AddErrFixNo(string ErrFixNo, DataConvert dataConvert)
        {
            int i = 0;
            foreach (var ErrFix in dataConvert.ListErrFixDt)
            {
                if (ErrFix.FixedIntervalNo == ErrFixNo)
                {
                    i++;
                }
            }
            if (i == 0)
            {
                dataConvert.ListErrFixDt.Add(new ErrorFixedIntervalNo { FixedIntervalNo = ErrFixNo });
            }
        }
    }

    /// <summary>
    /// Error record pairing an interval number with a conversion error code.
    /// </summary>
    public class ErrorFixedIntervalNo
    {
        public string FixedIntervalNo;
        public ConversionErrorCode.ConvErrCode ErrorCode;
    }
}
