using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalriTra.Kamui
{
    namespace Sayaka
    {
        /// <summary>
        /// FrontActivity,FrontConstraint Exist
        /// Returns the information when internal date is deleted.
        /// </summary>
        internal class FixedIntervalNoDate
        {
            /// <summary>
            /// FrontActivity,FrontConstraint
            /// </summary>
            internal string FixedIntervalNo;

            /// <summary>
            /// Direction for when FrontAcivity is Activiteis, or no value when FrontConstraint is constraint
            /// </summary>
            internal Direction? Direction;

            /// <summary>
            /// CompulsoryStart for when FrontActivity is no value when Activity, or FrontConstraint is constraint
            /// </summary>
            internal DateTime? CompulsoryStart;

            /// <summary>
            /// CompulsoryFinish for when FrontActivity is  Activity, or no value when FrontConstraint is constraint
            /// </summary>
            internal DateTime? CompulsoryFinish;

            /// <summary>
            /// TargetStartEarly for when FrontActivity is  Activity, or no value when FrontConstraint is constraint
            /// </summary>
            internal DateTime? TargetStartEarly;

            /// <summary>
            /// TargetFinishLate for when FrontActivity is  Activity, or no value when FrontConstraint is constraint
            /// </summary>
            internal DateTime? TargetFinishLate;

            /// <summary>
            /// The fields below are kept for both kinds of item, beyond the date fields listed
            /// above.
            /// </summary>
            internal int Priority;

            internal StartLimit StartLimit;

            internal Bottleneck Bottleneck;

            internal ConversionErrorCode.ConvErrCode ErrorCode;
        }

        /// <summary>
        /// Data conversion 
        /// </summary>
        internal class DeleteConvertData
        {
            /// <summary>
            /// Converted interval date is to be deleted from Front transmission data
            /// Without time interval: Don't execute processing
            /// </summary>
            internal void DelConvData(AnalyzeSchedule analyzeSchedule)
            {
                //***** Activity Data *****
                List<FrontActivity> ConActs = (List<FrontActivity>)analyzeSchedule.FrontActivities;
                // The casts require the stored collections to be lists; any other collection type
                // throws here.
                ConActs.RemoveAll(x => x.ConvFlag == ConvFlag.ConvertedData);

                //***** Constraint Data *****
                List<FrontConstraint> ConCons = (List<FrontConstraint>)analyzeSchedule.FrontConstraints;
                ConCons.RemoveAll(x => x.ConvFlag == ConvFlag.ConvertedData);

                //***** Requirement Data *****
                List<FrontRequirement> ConReqs = (List<FrontRequirement>)analyzeSchedule.FrontRequirements;
                ConReqs.RemoveAll(x => x.ConvFlag == ConvFlag.ConvertedData);
            }
        }

        /// <summary>
        /// Acquire and set pre-conversion Base activity
        /// Unique key is set on a unit basis in Front
        /// </summary>
        internal class SetBaseActivityInfo
        {
            /// <summary>
            /// Acquire and set pre-conversion Base activity
            /// Unique key is set on a unit basis in Front
            /// </summary>
            internal void SetBaseActivity(AnalyzeSchedule analyzeSchedule)
            {
                //***** Front Data *****
                foreach (var frAct in analyzeSchedule.FrontActivities)
                {
                    // Each item is its own base before conversion, so the later matching by base
                    // reference can find it.
                    frAct.BaseActivity = frAct;
                }

                //***** Constraints BaseConstraint Check *****
                foreach (var frCon in analyzeSchedule.FrontConstraints)
                {
                    foreach (var frAct in analyzeSchedule.FrontActivities)
                    {
                        // A link can match two items with the same number, and then the later one
                        // wins, which is why item numbers are checked for duplicates.
                        if (frCon.PrecedingActivityNo == frAct.ActivityNo)
                        {
                            frCon.PrecedingActivity = frAct;
                        }

                        if (frCon.SucceedingActivityNo == frAct.ActivityNo)
                        {
                            frCon.SucceedingActivity = frAct;
                        }
                    }

                    // A link whose item numbers match nothing keeps null ends, and conversion
                    // later marks it dangling.
                    frCon.BaseConstraint = frCon;
                }
            }
        }
    }
}
