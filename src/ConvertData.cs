/*
 * Turns the front input lists of a DataConvert into scheduler objects in a fixed order. Resources
 * come first, since requirements need each resource's ConvResource; activities come next;
 * constraints come last, since they look up the activities already added to ListActDt. Each front
 * record gets a link to what was built for it (ConvResource, ConvActivity, ConvConstraint), and
 * each scheduler object links back to its front record through ActivityBase or ConstraintBase.
 * Only activities and constraints flagged NoConvertData or ConvertedData are converted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalriTra.Kamui;

namespace ZalriTra.Kamui.Sayaka
{
    using static ConversionErrorCode;

    /// <summary>
    /// Front input Data -> Top input data   Conversion
    /// </summary>
    internal class ConvSayakaData2Kamui
    {
        /// <summary>
        /// Scratch list that is replaced by a new list before each activity and each constraint, so
        /// every converted object ends up holding its own list.
        /// </summary>
        internal ICollection<Requirement> WkRequirements;

        /// <summary>
        /// Front input Data -> Top input data  Conversion
        /// </summary>
        /// <param name="dataConvert">Input data converted from Reception Data</param>
        internal ConvErrCode ConvKamuiData(DataConvert dataConvert)
        {
            //***** Resource Data frontResource => Resource add *****
            foreach (var frRes in dataConvert.ListFrResDt)
            {
                // Every front resource is converted, whatever its type; Workability is copied as
                // is and can be null.
                frRes.ConvResource =
                    new Resource(frRes.ResType, frRes.Cost)
                    {
                        //Only resource types that Workabiltiy can set
                        Workability = frRes.Workability
                    };
                dataConvert.ListResDt.Add(frRes.ConvResource);
            }

            //***** Requirement Data *****
            //***** frontRequirement => Requirement add *****
            //***** Activity Data *****
            //***** frontActivity => Api.Activity add (Using this for conversion data) *****
            foreach (var frAct in dataConvert.ListFrActDt)
            {
                //***** frontRequirement => Requirement add *****
                //Generate requirement on a unit basis
                //because Api.Constraint generatime requirement on a unit base.
                if (!(frAct.ConvFlag == ConvFlag.NoConvertData || frAct.ConvFlag == ConvFlag.ConvertedData))
                {
                    // OriginalData and NoUseData activities get no ConvActivity, so later passes
                    // that match on ConvActivity find nothing for them.
                    continue;
                }

                WkRequirements = new List<Requirement>();
                //Add requirement extract target current activity
                foreach (var frReq in dataConvert.ListFrReqDt)
                {
                    // Reference comparison against the front activity's BaseActivity, which
                    // SetBaseActivity sets to the activity itself.
                    if (frReq.Activity != frAct.BaseActivity)
                    {
                        continue;
                    }

                    foreach (var frRes in dataConvert.ListFrResDt)
                    {
                        // A requirement is matched to resources by ResCode; each matching resource
                        // adds one pair of requirements, and a code with no resource adds none.
                        if (frReq.ResCode != frRes.ResCode)
                        {
                            continue;
                        }

                        //***** frontRequirement => Requirement add *****
                        dataConvert.ListReqDt.Add(new Requirement(
                            frRes.ConvResource, frReq.ProType,
                            frReq.Breakability, frReq.Qty, frReq.Leadr, frReq.Dur));
                        // A second, separate Requirement instance goes into the activity's own
                        // list, so ListReqDt and the activity never share requirement objects.
                        WkRequirements.Add(new Requirement(
                            frRes.ConvResource, frReq.ProType,
                            frReq.Breakability, frReq.Qty, frReq.Leadr, frReq.Dur));
                    }
                }

                //***** frontActivity => Api.Activity add *****
                //Generate activity on a unit basis
                //because Activity generates requirement on a unit basis
                var kamuiAct = new ActivityBase(frAct.Duration)
                {
                    CompulsoryStart = frAct.CompulsoryStart,
                    CompulsoryFinish = frAct.CompulsoryFinish,
                    Direction = frAct.Direction == null || frAct.Direction == Direction.Backward ? Direction.Backward : Direction.Forward,
                    Requirements = WkRequirements,
                    Priority = frAct.Priority,
                    TargetStartEarly = frAct.TargetStartEarly,
                    TargetFinishLate = frAct.TargetFinishLate,
                    BaseActivity = frAct
                };

                // In the initializer above, a null or Backward direction becomes Backward and any
                // other value becomes Forward. The activity is added even when it has no
                // requirements.
                dataConvert.ListActDt.Add(kamuiAct);
                // Back link used by the analysis and schedule output passes to find this
                // activity's results.
                frAct.ConvActivity = kamuiAct;
            }

            //***** Constraint Data *****
            //***** frontContraints => Api.Constraint add *****
            foreach (var frCon in dataConvert.ListFrConDt)
            {
                if (!(frCon.ConvFlag == ConvFlag.NoConvertData || frCon.ConvFlag == ConvFlag.ConvertedData))
                {
                    continue;
                }

                // Same per-unit requirement build as for activities, taking the requirements whose
                // Constraint is this front constraint by reference.
                WkRequirements = new List<Requirement>();
                //Add requirement extract target current Constraint
                foreach (var frReq in dataConvert.ListFrReqDt)
                {
                    if (frReq.Constraint != frCon)
                    {
                        continue;
                    }

                    foreach (var frRes in dataConvert.ListFrResDt)
                    {
                        if (frReq.ResCode != frRes.ResCode)
                        {
                            continue;
                        }

                        //***** frontRequirement => Requirement add *****
                        dataConvert.ListReqDt.Add(new Requirement(
                            frRes.ConvResource, frReq.ProType,
                            frReq.Breakability, frReq.Qty, frReq.Leadr, frReq.Dur));
                        WkRequirements.Add(new Requirement(
                            frRes.ConvResource, frReq.ProType,
                            frReq.Breakability, frReq.Qty, frReq.Leadr, frReq.Dur));
                    }
                }

                // Both ends are found by the ActivityNo of the linked front activities. A null
                // PrecedingActivity or SucceedingActivity throws inside the try, and the catch
                // marks the constraint Dangling. An activity that exists but was not converted
                // simply ends the loop with null and leaves the status alone.
                ActivityBase preAct = null;
                ActivityBase sucAct = null;
                //Extract preceding activity
                try
                {
                    foreach (ActivityBase kActivity in dataConvert.ListActDt)
                    {
                        // The break makes the first matching activity win.
                        if (frCon.PrecedingActivity.BaseActivity.ActivityNo == kActivity.BaseActivity.ActivityNo)
                        {
                            preAct = kActivity;
                            break;
                        }
                    }
                }
                catch
                {
                    preAct = null;
                    //Avoid duplicate with the same error in the front side
                    frCon.Status = ConstraintStatus.Dangling;
                }

                //Extract  succeeding activity
                try
                {
                    foreach (ActivityBase kActivity in dataConvert.ListActDt)
                    {
                        if (frCon.SucceedingActivity.BaseActivity.ActivityNo == kActivity.BaseActivity.ActivityNo)
                        {
                            sucAct = kActivity;
                            break;
                        }
                    }
                }
                catch
                {
                    sucAct = null;
                    //Avoid duplicate with the same error in the front side
                    frCon.Status = ConstraintStatus.Dangling;
                }

                // A constraint whose two ends are not both found is not converted and gets no
                // ConvConstraint.
                if (preAct != null && sucAct != null)
                {
                    // Front ConstraintType values map by name to the scheduler's enum, and any
                    // value outside the four falls back to FS. The Base activities hold the front
                    // activities, which the analysis output uses to match constraints by
                    // ActivityNo.
                    var kamuiCon =
                        new ConstraintBase(preAct, sucAct)
                        {
                            Duration = frCon.Duration,
                            ConstraintType =
                                frCon.ConstraintType == ConstraintType.FS ? ZalriTra.Kamui.ConstraintType.FS :
                                frCon.ConstraintType == ConstraintType.SS ? ZalriTra.Kamui.ConstraintType.SS :
                                frCon.ConstraintType == ConstraintType.FF ? ZalriTra.Kamui.ConstraintType.FF :
                                frCon.ConstraintType == ConstraintType.SF ? ZalriTra.Kamui.ConstraintType.SF :
                                ZalriTra.Kamui.ConstraintType.FS,
                            Requirements = WkRequirements,
                            BasePrecedingActivity = preAct.BaseActivity,         // Activity before conversion is set 
                            BaseSucceedingActivity = sucAct.BaseActivity          // Activity before conversion is set 
                        };

                    dataConvert.ListConDt.Add(kamuiCon);
                    frCon.ConvConstraint = kamuiCon;
                }
            }

            // Every path returns ConvNoError; dangling constraints are reported only through their
            // Status.
            return ConvErrCode.ConvNoError;
        }
    }

    /// <summary>
    /// Scheduler activity that keeps the front activity it was built from.
    /// </summary>
    internal class ActivityBase : Api.Activity
    {
        internal FrontActivity BaseActivity;

        internal ActivityBase(TimeSpan duration) : base(duration)
        {
            Duration = duration;
        }
    }

    /// <summary>
    /// Scheduler constraint that keeps the front activities at both of its ends.
    /// </summary>
    internal class ConstraintBase : Api.Constraint
    {
        internal FrontActivity BasePrecedingActivity;
        internal FrontActivity BaseSucceedingActivity;

        internal ConstraintBase(Api.Activity predecesor, Api.Activity successor) : base(predecesor, successor)
        {
            PrecedingActivity = predecesor;
            SucceedingActivity = successor;
        }
    }
}
