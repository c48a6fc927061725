/*
 * Holds plain internal field records with no methods, so every field starts at its CLR default
 * (null references and nullable dates, zero numbers, false flags) until other code fills it.
 * SayakaActivity, SayakaConstraint, SayakaRequirement and SayakaResource each keep a Base
 * reference to the matching Models interface next to their own copies of its values.
 * SayakaConstraint and SayakaActivityRequirement link back to SayakaActivity objects.
 * SayakaActivityRequirement and SayakaConstraintRequirement share every field of SayakaRequirement
 * and each add the owner they belong to.
 */
using System;
using System.Collections.Generic;

namespace ZalriTra.Kamui.Sayaka
{
    /// <summary>
    /// Repeats the direction, date, priority, start-limit and bottleneck fields of SayakaActivity
    /// under one FixedIntervalID; a SayakaActivity reaches one through its FixedIntervalIDDate
    /// field.
    /// </summary>
    internal class FixedIntervalIDDate
    {
        internal string FixedIntervalID;
        internal SayakaActivity FixedIntervalActivity;
        internal Direction Direction;
        internal DateTime? CompulsoryStart;
        internal DateTime? CompulsoryFinish;
        internal DateTime? TargetStartEarly;
        internal DateTime? TargetFinishLate;
        internal int Priority;
        internal Models.IResource StartLimit;
        internal bool IsBottleneck;
    }

    internal class SayakaConstraint
    {
        internal SayakaActivity PrecedingActivity;
        internal SayakaActivity SucceedingActivity;
        internal bool PrecedingIsGrouping;
        internal bool SucceedingIsGrouping;
        internal Models.IConstraint BaseConstraint;
        internal ConstraintType ConstraintType;
        internal TimeSpan? Duration;
        internal Models.ICalendar Calendar;
        internal string FixedIntervalID;
        internal ConstraintStatus Status;
        /// <summary>
        /// Unqualified Constraint and Activity here cannot resolve to the Models classes, because
        /// name lookup from this namespace does not search Models; this file names every Models
        /// type with its prefix.
        /// </summary>
        internal Constraint ConvertConstraint;
        internal TimeSpan? FixedIntervalDuration;
        internal ConvertFlag ConvertFlag;
        /// <summary>
        /// Points to another SayakaConstraint, so one record can reference a second record of the
        /// same type.
        /// </summary>
        internal SayakaConstraint AfterConvConstraint;
        internal Activity KamuiPrecedingActivity;
        internal Activity KamuiSucceedingActivity;
        internal int ConvertFlagCount;
    }
    internal class SayakaRequirement
    {
        internal SayakaResource Resource;
        internal Models.IResource BaseResource;
        internal RequirementProfile ProType;
        internal decimal Quantity;
        internal TimeSpan? Lead;
        internal TimeSpan? Duration;
        internal bool IsBreakable;
        internal string FixedIntervalID;
        internal ConvertFlag ConvertFlag;
    }

    internal class SayakaActivityRequirement : SayakaRequirement
    {
        internal SayakaActivity Activity;
        internal Models.IActivity BaseActivity;
    }

    internal class SayakaConstraintRequirement : SayakaRequirement
    {
        internal SayakaConstraint Constraint;
        internal Models.IConstraint BaseConstraint;
    }

    internal class SayakaActivity
    {
        internal Models.IActivity BaseActivity;
        internal Direction Direction;
        internal TimeSpan Duration;
        internal Models.ActivityResult ActivityResult;
        internal DateTime? CompulsoryStart;
        internal DateTime? CompulsoryFinish;
        internal DateTime? TargetStartEarly;
        internal DateTime? TargetFinishLate;
        internal int Priority;
        internal Models.IResource StartLimit;
        internal bool IsBottleneck;
        internal Models.ICalendar Calendar;
        internal Activity ConvertActivity;
        internal string FixedIntervalID;
        internal string FixedIntervalGrpSF;
        internal TimeSpan? FixedIntervalDuration;
        internal ConvertFlag ConvertFlag;
        internal FixedIntervalIDDate FixedIntervalIDDate;
        internal SayakaActivity AfterConvertActivity;
        internal bool IsBottleneckDirection;
    }

    internal class SayakaConstraintsList
    {
        internal SayakaActivity Activity;
        internal ICollection<SayakaActivity> PrecedingSayakaActivities;
        internal ICollection<SayakaActivity> SucceedingSayakaActivities;
    }

    internal class SayakaResource
    {
        internal Models.IResource BaseResource;
        internal ResType ResType;
        internal decimal Cost;
        internal Models.ICalendar Calendar;
        /// <summary>
        /// Qualified as Models.Availability because the unqualified name in this namespace means
        /// the internal Availability class at the end of this file.
        /// </summary>
        internal IEnumerable<Models.Availability> Availabilities;
        internal Workability Workability;
        internal Resource ConvertResource;
        internal bool IsStartResource;
        internal Models.ResourceError ErrorCode;
    }

    internal class SayakaAvailability
    {
        internal SayakaResource Resource;
        internal Models.IResource BaseResource;
        internal DateTime Start;
        internal int Length;
        internal TimeSpan TimeUnit;
        /// <summary>
        /// The Quantity array sits beside Start, Length and TimeUnit, but nothing here sizes it or
        /// checks it against Length.
        /// </summary>
        internal decimal[] Quantity;
    }
    internal class Availability
    {
        internal FrontResource Resource;
        internal DateTime Start;
        internal int Length;
        internal TimeSpan TimeUnit;
        internal decimal[] Qty;
    }
}
