/*
 * Checks the compulsory start and finish dates of activities against the workability calendars of
 * the public resources they require, then assigns a scheduling direction according to the chosen
 * SchedulingDirection. Any date failure returns CompulsoryDateError before directions are touched,
 * and AddErrAct records each failing activity once. In the two bottleneck modes, PrecAct and
 * SuccAct walk the constraint graph from each bottleneck activity, marking upstream activities
 * Backward and downstream ones Forward.
 */
using System;
using System.Linq;

namespace ZalriTra.Kamui.Sayaka
{
    internal class SetActivityDirection
    {
        /// <summary>
        /// Validation only checks requirements whose Activity is this activity's BaseActivity and
        /// resources of type Public, so other resources never produce a date error.
        /// </summary>
        internal ConversionErrorCode.ConvErrCode SetActDirection(SchedulingOption.SchedulingDirection SchDir, DataConvert dataConvert)
        {
            bool Err = false;
            foreach (var ActData in dataConvert.ListFrActDt)
            {
                if (ActData.CompulsoryStart != null || ActData.CompulsoryFinish != null)
                {
                    foreach (var ReqData in dataConvert.ListFrReqDt)
                    {
                        if (ActData.BaseActivity == ReqData.Activity)
                        {
                            foreach (var ResData in dataConvert.ListFrResDt)
                            {
                                if (ReqData.Resource == ResData && ResData.ResType == ResType.Public)
                                {
                                    if (ActData.CompulsoryStart != null)
                                    {
                                        // A date fails when Pull gives null, when its calendar
                                        // index is below zero or above UnitLength, or when the
                                        // calendar quantity at that index is zero. Every failure
                                        // marks the activity and records it.
                                        DateTime target = (DateTime)ActData.CompulsoryStart;
                                        DateTime? nulltarget = ResData.Workability.Pull(target);
                                        if (nulltarget == null)
                                        {
                                            ActData.CompulsoryDateError = true;
                                            Err = true;
                                            AddErrAct(ActData.ActivityNo, dataConvert);
                                        }
                                        else 
                                        {
                                            int targetindex = ResData.Workability.ConvDate2Index((DateTime)nulltarget);
                                            if (targetindex > dataConvert.UnitLength || targetindex < 0)
                                            {
                                                ActData.CompulsoryDateError = true;
                                                Err = true;
                                                AddErrAct(ActData.ActivityNo, dataConvert);
                                            }
                                            else if (ResData.Workability.Qty[targetindex] == 0)
                                            {
                                                ActData.CompulsoryDateError = true;
                                                Err = true;
                                                AddErrAct(ActData.ActivityNo, dataConvert);
                                            }
                                        }
                                    }
                                    if (ActData.CompulsoryFinish != null)
                                    {
                                        // The finish date goes through the same three checks as
                                        // the start date.
                                        DateTime target = (DateTime)ActData.CompulsoryFinish;
                                        DateTime? nulltarget = ResData.Workability.Pull(target);
                                        if (nulltarget == null)
                                        {
                                            ActData.CompulsoryDateError = true;
                                            Err = true;
                                            AddErrAct(ActData.ActivityNo, dataConvert);
                                        }
                                        else
                                        {
                                            int targetindex = ResData.Workability.ConvDate2Index((DateTime)nulltarget);
                                            if (targetindex > dataConvert.UnitLength || targetindex < 0)
                                            {
                                                ActData.CompulsoryDateError = true;
                                                Err = true;
                                                AddErrAct(ActData.ActivityNo, dataConvert);
                                            }
                                            else if (ResData.Workability.Qty[targetindex] == 0)
                                            {
                                                ActData.CompulsoryDateError = true;
                                                Err = true;
                                                AddErrAct(ActData.ActivityNo, dataConvert);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Directions are only set when every compulsory date passed.
            if (Err)
            {
                return ConversionErrorCode.ConvErrCode.CompulsoryDateError;
            }
            else
            {
                // Forward and Backward set every activity. The bottleneck modes set only
                // activities reached from a bottleneck through constraints, so unreached
                // activities keep their previous Direction.
                if (SchDir == SchedulingOption.SchedulingDirection.Forward)
                {
                    foreach (var ActData in dataConvert.ListFrActDt)
                    {
                        ActData.Direction = Direction.Forward;
                    }
                }
                else if (SchDir == SchedulingOption.SchedulingDirection.Backward)
                {
                    foreach (var ActData in dataConvert.ListFrActDt)
                    {
                        ActData.Direction = Direction.Backward;
                    }
                }
                else if (SchDir == SchedulingOption.SchedulingDirection.BottleneckForward)
                {
                    // Predecessors are marked Backward first and successors Forward second, so an
                    // activity upstream of one bottleneck and downstream of another ends Forward.
                    // The BottleneckBackward branch runs the passes in the opposite order, so such
                    // an activity ends Backward.
                    foreach (var ActData in dataConvert.ListFrActDt)
                    {
                        if (ActData.Bottleneck == Bottleneck.BottleneckActivity)
                        {
                            PrecAct(ActData, dataConvert);
                        }
                    }
                    foreach (var ActData in dataConvert.ListFrActDt)
                    {
                        if (ActData.Bottleneck == Bottleneck.BottleneckActivity)
                        {
                            SuccAct(ActData, dataConvert);
                        }
                    }
                }
                else if (SchDir == SchedulingOption.SchedulingDirection.BottleneckBackward)
                {
                    foreach (var ActData in dataConvert.ListFrActDt)
                    {
                        if (ActData.Bottleneck == Bottleneck.BottleneckActivity)
                        {
                            SuccAct(ActData, dataConvert);
                        }
                    }
                    foreach (var ActData in dataConvert.ListFrActDt)
                    {
                        if (ActData.Bottleneck == Bottleneck.BottleneckActivity)
                        {
                            PrecAct(ActData, dataConvert);
                        }
                    }
                }
                else
                {
                    // Any other mode falls back to forward scheduling for every activity.
                    foreach (var ActData in dataConvert.ListFrActDt)
                    {
                        ActData.Direction = Direction.Forward;
                    }
                }
                return ConversionErrorCode.ConvErrCode.ConvNoError;
            }
        }

        /// <summary>
        /// Recursively follows constraints backwards from an activity, marking each predecessor
        /// Backward. An activity reached by several paths is visited once per path.
        /// </summary>
        private void PrecAct(OriginalActivity ActData, DataConvert dataConvert)//制約のPrecedingをさかのぼる
        {
            foreach (var ConDt in dataConvert.ListFrConDt)
            {
                if (ConDt.SucceedingActivity == ActData)
                {
                    ConDt.PrecedingActivity.Direction = Direction.Backward;
                    PrecAct(ConDt.PrecedingActivity, dataConvert);
                }
            }
        }
        /// <summary>
        /// Mirror of PrecAct: follows constraints forward from an activity, marking each successor
        /// Forward.
        /// </summary>
        private void SuccAct(OriginalActivity ActData, DataConvert dataConvert)//制約のSucceedingをさかのぼる
        {
            foreach (var ConDt in dataConvert.ListFrConDt)
            {
                if (ConDt.PrecedingActivity == ActData)
                {
                    ConDt.SucceedingActivity.Direction = Direction.Forward;
                    SuccAct(ConDt.SucceedingActivity, dataConvert);
                }
            }
        }

        /// <summary>
        /// Records an activity number with CompulsoryDateError only if that exact pair is not
        /// listed yet, so an activity failing on several resources or on both dates appears once.
        /// </summary>
        private void AddErrAct(string ErrAct, DataConvert dataConvert)
        {
            if (dataConvert.ListErrActDt.Where(err => err.ActivityNo == ErrAct && err.ErrorCode == ConversionErrorCode.ConvErrCode.CompulsoryDateError).Count() == 0)
            {
                dataConvert.ListErrActDt.Add(new ErrorActivity { ActivityNo = ErrAct, ErrorCode = ConversionErrorCode.ConvErrCode.CompulsoryDateError });
            }
        }
    }
}
