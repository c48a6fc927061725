/*
 * Declares the option enums and the IScheduler contract. Input collections are handed over through
 * the Set methods. Run takes the direction, limit logic, alternative pattern, time window, time
 * unit and current time, and returns a ResultCode.
 */
using System;
using System.Collections.Generic;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka
{
    namespace Scheduler
    {
        /// <summary>
        /// Analysis processing result code
        /// </summary>
        [Flags]
        public enum ResultCode
        {
            /// <summary>
            /// ResultCode is a flag set whose warnings combine bitwise: 1 | 4 = 5 means a
            /// workability warning and a dangling warning together, and 0 means no flag is set.
            /// </summary>
            Success = 0,

            ConvertWorkabilityWarningError = 1,

            StartResourceWarningError = 2,

            DanglingWarningError = 4
        }

        /// <summary>
        /// Direction
        /// </summary>
        public enum SchDirection
        {
            /// <summary>
            /// Forward
            /// </summary>
            Forward,

            /// <summary>
            /// Backward
            /// </summary>
            Backward,

            /// <summary>
            /// Activity Direction
            /// </summary>
            ActivityDirection,

            /// <summary>
            /// Bottleneck Forward
            /// </summary>
            BottleneckForward,

            /// <summary>
            /// Bottleneck Backward
            /// </summary>
            BottleneckBackward
        }

        /// <summary>
        /// Values start at 1, so the four members are 1 to 4 and 0 is not a named value.
        /// </summary>
        public enum SchLimit
        {
            ResourceLimitLogicStrict = 1,

            ResourceLimitLogicLoose, 

            TimeLimitOverloadInitial,

            TimeLimitOverloadMinimum
        }

        /// <summary>
        /// Members are numbered 0 to 5 in declaration order.
        /// </summary>
        public enum AlternativeSchPattern
        {
            NonAlternativeSchedule = 0,

            SkillsSchedule,

            DelaySchedule,

            AlternativeSchedule,

            AlternativeDelaySchedule,

            DelayAlternativeSchedule
        }

        public interface IScheduler
        {
            void SetActivities(IEnumerable<IActivity> Activities);

            void SetConstraints(IEnumerable<IConstraint> constraints);

            void SetResources(IEnumerable<IResource> resources);

            void SetSkills(IEnumerable<ISkill> skills);

            void SetActivityRequirements(IEnumerable<IActivityRequirement> requirements);

            void SetConstraintRequirements(IEnumerable<IConstraintRequirement> requirements);

            void SetCalendars(IEnumerable<ICalendar> calendars);

            /// <summary>
            /// The returned value may combine several ResultCode flags, so test it bit by bit
            /// rather than by equality.
            /// </summary>
            ResultCode Run(
                SchDirection schDirection,
                SchLimit schLimit,
                AlternativeSchPattern alternativeSchPattern,
                DateTime start,
                DateTime finish,
                TimeSpan timeUnit,
                DateTime timeNow);
        }
    }
}
