using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalriTra.Kamui;

namespace ZalriTra.Kamui
{
    namespace Sayaka
    {
        
        /// <summary>
        /// StartLimit defines whether a restriction is applied to the start of an activity.
        /// </summary>
        public enum StartLimit
        {
            /// <summary>
            /// No limits start.
            /// </summary>
            NoLimitStart,

            /// <summary>
            /// Limit start.
            /// </summary>
            LimitStart
        };

        /// <summary>
        /// Bottleneck defines whether it is bottleneck activity.
        /// </summary>
        public enum Bottleneck
        {
            /// <summary>
            /// Non bottleneck activity.
            /// </summary>
            NonBottleneckActivity,

            /// <summary>
            /// Bottleneck activity.
            /// </summary>
            BottleneckActivity
        };

        /// <summary>
        /// The Task Constraint Types
        /// </summary>
        public enum ConstraintType
        {
            /// <summary>
            /// Finish start (In the case of no specification, it becomes "FS").
            /// </summary>
            FS,

            /// <summary>
            /// Finish finish.
            /// </summary>
            FF,

            /// <summary>
            /// Start finish.
            /// </summary>
            SF,

            /// <summary>
            /// Start start.
            /// </summary>
            SS
        };

        /// <summary>
        /// Convert flag data is flag for calendar interval conversion. 
        /// </summary>
        public enum ConvFlag
        {
            /// <summary>
            /// No convert data
            /// </summary>
            NoConvertData,

            /// <summary>
            /// Converted data
            /// </summary>
            ConvertedData,

            /// <summary>
            /// Original data 
            /// </summary>
            OriginalData ,

            /// <summary>
            /// Not use data
            /// </summary>
            NoUseData
        }

        /// <summary>
        /// Holiday type
        /// </summary>
        public enum HolidayType
        {
            /// <summary>
            /// These values start at 1, so the default value zero is not a defined holiday type.
            /// </summary>
            HOL = 1,

            REST = 2
        }

        /// <summary>
        /// Inputs are passed in through the setters, then AnaSch runs, then results and errors are
        /// read through the getters.
        /// </summary>
        public interface IAnalyzeSchedule
        {
            void SetFrontActivities(ICollection<FrontActivity> FrontActivities);

            void SetFrontConstraints(ICollection<FrontConstraint> FrontConstraints);

            void SetFrontResources(ICollection<FrontResource> FrontResources);

            void SetFrontRequirements(ICollection<FrontRequirement> FrontRequirements);

            void SetFrontAvailabilities(ICollection<FrontAvailability> FrontAvailabilities);

            void SetFrontCalendars(ICollection<FrontCalendar> FrontCalendars);

            void SetSchedulingOption(SchedulingOption SchedulingOption);

            /// <summary>
            /// The result is a single error code; the entries for each item and resource are read
            /// separately after the call.
            /// </summary>
            ConversionErrorCode.ConvErrCode AnaSch();

            ICollection<ErrorResource> GetErrorResources();

            ICollection<ErrorFixedIntervalNo> GetErrorFixedIntervalNo();

            ICollection<ErrorActivity> GetErrorActivities();

            ICollection<FrontActivity> GetFrontActivities();

            ICollection<FrontConstraint> GetFrontConstraints();
        }
    }
}
