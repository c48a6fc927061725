/*
 * Declares public input and result records for activities, constraints, requirements and
 * resources, plus internal records that pair a resource with a calendar entry and availability,
 * with a constraint, or with an activity. The Front types extend the Original ones with string or
 * numeric keys such as ActivityNo and ResCode, while FrontAvailability and FrontCalendar stand
 * alone. None has methods, so all values start at their defaults until set elsewhere.
 */
using System;

namespace ZalriTra.Kamui.Sayaka
{
    public class OriginalActivity
    {
        public FrontActivity BaseActivity;
        public string Description;
        public Direction? Direction;
        public TimeSpan Duration;
        public DateTime? EarlyStart;
        public DateTime? EarlyFinish;
        public DateTime? LateStart;
        public DateTime? LateFinish;
        public TimeSpan? TotalFloat;
        public bool Loop;
        public DateTime? CompulsoryStart;
        public DateTime? CompulsoryFinish;
        public DateTime? TargetStartEarly;
        public DateTime? TargetFinishLate;
        public OverloadPlacement OverloadPlacement;
        public int Priority;
        public StartLimit StartLimit;
        public Bottleneck Bottleneck;
        public TimeSpan? ScheduledDuration;
        public TimeSpan? ScheduledOffset;
        public DateTime? ScheduledStart;
        public DateTime? ScheduledFinish;
        public ScheduleStatus Status;
        /// <summary>
        /// Internal fields like this one stay hidden outside the assembly even though the class is
        /// public; unqualified Activity, Constraint and Resource here cannot be the Models classes,
        /// which this namespace's lookup does not search.
        /// </summary>
        internal Activity ConvActivity;
        public string FixedIntervalNo;
        public string FixedIntervalGrpSF;
        public TimeSpan? FixedIntervalDuration;
        public bool CompulsoryDateError;
        public ConvFlag ConvFlag;
        public FrontActivity AfterConvActivity;
        internal Workability Workability;
    }
    public class OriginalConstraint
    {
        public OriginalActivity PrecedingActivity;
        public OriginalActivity SucceedingActivity;
        public ConstraintType ConstraintType;
        public TimeSpan? Duration;
        public string FixedIntervalNo;
        public ConstraintStatus Status;
        public FrontConstraint BaseConstraint;
        internal Constraint ConvConstraint;
        public TimeSpan? FixedIntervalDuration;
        public ConvFlag ConvFlag;
        public FrontConstraint AfterConvConstraint;
        public int ConvFlagCount;
    }
    public class OriginalRequirement
    {
        /// <summary>
        /// Holds both an Activity and a Constraint reference, so one requirement record can point
        /// at either; nothing here forces exactly one to be set.
        /// </summary>
        public OriginalActivity Activity;
        public OriginalConstraint Constraint;
        public OriginalResource Resource;
        public RequirementProfile ProType;
        public decimal Qty;
        public TimeSpan? Leadr;
        public TimeSpan? Dur;
        public Breakability Breakability;
        public string FixedIntervalNo;
        public ConvFlag ConvFlag;
    }
    internal class AvailabilityCalendar
    {
        internal OriginalResource Resource;
        /// <summary>
        /// Resolves to the Calendar class in this namespace, and Availability below to the internal
        /// Availability record, not to the Models types.
        /// </summary>
        internal Calendar Calendar;
        internal Availability Availability;
        internal decimal WorkabilityQty;
    }

    internal class ConstraintCalendar
    {
        internal OriginalConstraint Constraint;
        internal OriginalResource Resource;
    }

    internal class ActivityCalendar
    {
        internal OriginalActivity Activity;
        internal OriginalResource Resource;
    }

    /// <summary>
    /// FrontActivity is itself an OriginalActivity, so it can fill the BaseActivity and
    /// AfterConvActivity fields of another OriginalActivity.
    /// </summary>
    public class FrontActivity : OriginalActivity
	{
		public string ActivityNo;
		public long Wpn;
		public string StartLimitResCode;
    }
	public class FrontConstraint : OriginalConstraint
	{
		public string PrecedingActivityNo;
		public string SucceedingActivityNo;
		public long Wpnc;
    }
	public class OriginalResource
	{
		public string ResName;
		public ResType ResType;
		public decimal Cost;
		internal Workability Workability;
		internal Resource ConvResource;
		public bool NoCalWpnr;
    }
    public class FrontRequirement : OriginalRequirement
	{
		public string ActivityNo;
		public string ResCode;
    }
	public class FrontAvailability
	{
		public string ResCode;
		public DateTime DateFrom;
		public DateTime DateTo;
		public decimal Qty;
    }
	public class FrontCalendar
	{
		public long Wpn;
		public DateTime DateFrom;
		public DateTime DateTo;
		public string TimeFrom;
		public string TimeTo;
		public DayOfWeek? Week;
		public HolidayType Type;
    }

}
