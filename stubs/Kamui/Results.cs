// Stand-in for the scheduling engine the library is built on: the results of analysis and scheduling.
using System;
using System.Collections.Generic;

namespace ZalriTra.Kamui
{
    public class Analyzed
    {
        public DateTime? EarlyStart { get; internal set; }
        public DateTime? EarlyFinish { get; internal set; }
        public DateTime? LateStart { get; internal set; }
        public DateTime? LateFinish { get; internal set; }
        public TimeSpan Duration { get; internal set; }

        internal Analyzed() { }
    }

    public class AnalyzedActivity : Analyzed
    {
        public Activity BaseActivity { get; internal set; }
        public Direction AnalyzedDirection { get; internal set; }
        /// <summary>TimeSpan.MaxValue = unbounded.</summary>
        public TimeSpan TotalFloat { get; internal set; }
        public TimeSpan? FreeFloat { get; internal set; }
        public bool Loop { get; internal set; }
        public int ScheduleOrder { get; internal set; }

        internal AnalyzedActivity() { }
    }

    public class AnalyzedConstraint
    {
        public Constraint BaseConstraint { get; internal set; }
        public ConstraintStatus Status { get; internal set; }

        internal AnalyzedConstraint() { }
    }

    public class ScheduledActivity
    {
        public AnalyzedActivity BaseActivity { get; internal set; }
        public DateTime? ScheduledStart { get; internal set; }
        public DateTime? ScheduledFinish { get; internal set; }
        public DateTime? ScheduledEarlyStart { get; internal set; }
        public DateTime? ScheduledLateFinish { get; internal set; }
        public TimeSpan? ScheduledDuration { get; internal set; }
        public ScheduleStatus Status { get; internal set; }
        public IEnumerable<Requirement> Requirements { get; internal set; }

        internal ScheduledActivity() { }
    }
}
