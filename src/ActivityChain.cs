/*
 * Wraps each input activity in a scheduling object that holds its timing limits, direction,
 * priority and resource requirements. In the primary constructor the first requirement is the
 * activity's calendar, or a shared continuous calendar when it has none. GetActivityChains builds
 * these wrappers for a whole input set. It creates one fixed-start calendar resource per distinct
 * set of fixed start times and appends those resources to the caller's resource list. Later passes
 * tag activities for fixed-interval groups with SetFixedIntervalId, TrySetHead and TrySetTail,
 * copy them with the converting constructors, and can force a scheduling direction along
 * precedence links. CheckCompulsoryDateErrors needs the calendar requirements to be attached
 * first.
 */
using ZalriTra.Kamui.Sayaka.Exceptions;
using ZalriTra.Kamui.Sayaka.Models;

using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalriTra.Kamui.Sayaka
{
    internal class ActivityChain : Activity
    {
        /// <summary>
        /// The input activity this wrapper was built from. The group constructor never assigns it,
        /// so it stays null there and ToString returns null.
        /// </summary>
        internal IActivity BaseActivity;

        /// <summary>
        /// The first two constructors give each instance its own fresh result. The group
        /// constructor leaves it null, and SetCompulsoryDateError creates one on demand.
        /// </summary>
        internal ActivityResult ActivityResult;

        /// <summary>
        /// This is added to Duration by the group constructor and to the lead by
        /// ActivityRequirementChain, so a zero value leaves both unchanged.
        /// </summary>
        internal TimeSpan FixedIntervalDuration;
        /// <summary>
        /// Back-reference to the combined group activity, written by the group constructor onto the
        /// activity it was built from.
        /// </summary>
        internal ActivityChain ConvertedActivity;

        internal ICalendar Calendar { get; private set; }
        /// <summary>
        /// A calendar that the primary constructor looks up in the calendar dictionary to add a
        /// second requirement, but only when no fixed starts apply.
        /// </summary>
        internal ICalendar StartLimit { get; private set; }

        internal string FixedIntervalId { get; private set; }

        /// <summary>
        /// Moves only from NotDecided to Head or Tail, and from either of those to Middle.
        /// InitializeConvertFlag resets it.
        /// </summary>
        internal PositionInGroup GroupPosition { get; private set; }

        /// <summary>
        /// NonConvert after the primary constructor or InitializeConvertFlag, Converted for both
        /// copy constructors, and Original once SetFixedIntervalId runs.
        /// </summary>
        internal ConvertFlag ConvertFlag { get; private set; }

        internal bool IsBottleneck { get; private set; }


        internal ActivityChain(IActivity activity, IDictionary<ICalendar, ResourceChain> calendarDictionary, IDictionary<FixedTimes, FixedStartCalendarResourceChain> fixedStartCalendarDictionary, TimeRange timeRange, OverloadPlacement overloadPlacement, AlternativePattern alternativePattern, Direction direction, LimitPattern limitPattern, ResourceChain continuousCalendar)
            : base(activity.Duration)
        {
            this.BaseActivity = activity;

            this.Calendar = activity.Calendar;

            // A direction of UseActivityDirection defers to the activity's own direction.
            // LimitType is computed after this line so that it sees the resolved direction.
            this.Direction = direction == Direction.UseActivityDirection ? activity.Direction : direction;
            this.LimitType = ConvertUtilities.ConvertLimitType(limitPattern, this.Direction);

            this.CompulsoryStart = activity.CompulsoryStart;
            this.CompulsoryFinish = activity.CompulsoryFinish;
            this.TargetStartEarly = activity.TargetStartEarly;
            this.TargetFinishLate = activity.TargetFinishLate;
            this.OverloadPlacement = overloadPlacement;
            this.AlternativePattern = alternativePattern;

            this.Priority = activity.Priority;
            this.StartLimit = activity.StartLimit;

            // Split and elapse settings are copied only for activities that implement
            // IWCSActivity; other activities keep the base defaults.
            if(activity is IWCSActivity wcsActivity)
            {
                this.MaximumSplits = wcsActivity.MaximumSplits;
                this.MaximumElapse = wcsActivity.MaximumElapse;
                this.ShortestSplits = wcsActivity.ShortestSplits;
                this.MaximumInterval = wcsActivity.MaximumInterval;
            }

            this.IsBottleneck = activity.IsBottleneck;

            this.ConvertFlag = ConvertFlag.NonConvert;

            this.ActivityResult = new OriginalActivityResult();

            this.Requirements = new List<Requirement>();

            ResourceChain requirementResource;
            // With no calendar the shared continuous calendar is used. A calendar missing from the
            // dictionary throws instead of falling back.
            if (this.Calendar == null)
            {
                requirementResource = continuousCalendar;
            }
            else if (!calendarDictionary.TryGetValue(this.Calendar, out requirementResource))
            {
                throw new CalendarMasterOnActivityNotFoundException(activity);
            }

            // The calendar requirement is breakable, has quantity 1 and zero lead, and has no
            // duration of its own.
            this.AddRequirement(new RequirementChain(requirementResource, RequirementProfile.Activity, true, 1, TimeSpan.Zero, null));

            // Compulsory dates take precedence: if either one is set, neither fixed starts nor the
            // start limit adds a requirement.
            if (activity.CompulsoryStart == null
                && activity.CompulsoryFinish == null)
            {
                // Fixed starts apply only when the time unit is shorter than a day. For example,
                // with a one-day unit an activity with fixed starts falls through to the
                // start-limit branch.
                if (timeRange.TimeUnit.TotalDays < 1
                    && activity is IFixedStartableActivity fixedStartableActivity
                    && fixedStartableActivity.FixedStarts != null
                    && fixedStartableActivity.FixedStarts.Any())
                {
                    // Activities whose FixedTimes keys match in the dictionary share one resource,
                    // so the resource is built only once per distinct set.
                    FixedTimes fStarts = new FixedTimes(fixedStartableActivity.FixedStarts);

                    FixedStartCalendarResourceChain fsr;
                    if (!fixedStartCalendarDictionary.TryGetValue(fStarts, out fsr))
                    {
                        fsr = new FixedStartCalendarResourceChain(timeRange, fStarts);
                        fixedStartCalendarDictionary.Add(fStarts, fsr);
                    }

                    // Unlike the calendar requirement, this one is not breakable and spans exactly
                    // one time unit.
                    this.AddRequirement(new RequirementChain(fsr, RequirementProfile.Activity, false, 1, TimeSpan.Zero, timeRange.TimeUnit));
                }
                else if (this.StartLimit != null
                    && calendarDictionary.TryGetValue(this.StartLimit, out requirementResource))
                {
                    this.AddRequirement(new RequirementChain(requirementResource, RequirementProfile.Activity, false, 1, TimeSpan.Zero, timeRange.TimeUnit));
                }
            }
        }

        /// <summary>
        /// Conversion copy. It shares the same Requirements list object, so AddRequirement on
        /// either instance shows in both. GroupPosition, ConvertedActivity and
        /// FixedIntervalDuration are not carried over.
        /// </summary>
        internal ActivityChain(ActivityChain activity)
            : base(activity.Duration)
        {
            this.BaseActivity = activity.BaseActivity;

            this.Calendar = activity.Calendar;

            this.Direction = activity.Direction;

            this.CompulsoryStart = activity.CompulsoryStart;
            this.CompulsoryFinish = activity.CompulsoryFinish;
            this.TargetStartEarly = activity.TargetStartEarly;
            this.TargetFinishLate = activity.TargetFinishLate;
            this.LimitType = activity.LimitType;
            this.OverloadPlacement = activity.OverloadPlacement;
            this.AlternativePattern = activity.AlternativePattern;

            this.FixedIntervalId = activity.FixedIntervalId;

            this.Priority = activity.Priority;
            this.StartLimit = activity.StartLimit;

            this.IsBottleneck = activity.IsBottleneck;

            this.ConvertFlag = ConvertFlag.Converted;

            this.ActivityResult = new OriginalActivityResult();

            this.Requirements = activity.Requirements;

            this.MaximumSplits = activity.MaximumSplits;
            this.MaximumElapse = activity.MaximumElapse;
            this.ShortestSplits = activity.ShortestSplits;
            this.MaximumInterval = activity.MaximumInterval;
        }

        /// <summary>
        /// Builds a group's combined activity. Its duration is the interval plus the activity
        /// duration, for example 30 min + 2 h = 2 h 30 min. Limits, priority, start limit and
        /// bottleneck come from the group. Requirements, BaseActivity, ActivityResult and the split
        /// settings are left unset.
        /// </summary>
        internal ActivityChain(ActivityChain activity, FixedIntervalGroup fixedIntervalGroup)
            : base(activity.FixedIntervalDuration + activity.Duration)
        {
            this.Calendar = activity.Calendar;

            this.Direction = activity.Direction;

            this.CompulsoryStart = fixedIntervalGroup.CompulsoryStart;
            this.CompulsoryFinish = fixedIntervalGroup.CompulsoryFinish;
            this.TargetStartEarly = fixedIntervalGroup.TargetStartEarly;
            this.TargetFinishLate = fixedIntervalGroup.TargetFinishLate;
            this.LimitType = activity.LimitType;
            this.OverloadPlacement = activity.OverloadPlacement;
            this.AlternativePattern = activity.AlternativePattern;

            this.FixedIntervalId = activity.FixedIntervalId;

            this.Priority = fixedIntervalGroup.Priority;
            this.StartLimit = fixedIntervalGroup.StartLimit;

            this.IsBottleneck = fixedIntervalGroup.IsBottleneck;

            this.ConvertFlag = ConvertFlag.Converted;

            activity.ConvertedActivity = this;
        }


        /// <summary>
        /// Resets both the flag and the position, so a fresh grouping pass starts from a clean
        /// state.
        /// </summary>
        internal void InitializeConvertFlag()
        {
            this.ConvertFlag = ConvertFlag.NonConvert;
            this.GroupPosition = PositionInGroup.NotDecided;
        }

        /// <summary>
        /// The first call adopts the link's id, and an empty id counts as unset. A later call with
        /// the same id only re-marks the flag. A different id throws, so one activity cannot join
        /// two groups. The flag becomes Original even when the call then throws.
        /// </summary>
        internal void SetFixedIntervalId(ConstraintChain fixedIntervalConstraint)
        {
            this.ConvertFlag = ConvertFlag.Original;

            if (string.IsNullOrEmpty(this.FixedIntervalId))
            {
                this.FixedIntervalId = fixedIntervalConstraint.FixedIntervalId;
            }
            else if (this.FixedIntervalId != fixedIntervalConstraint.FixedIntervalId)
            {
                throw new FixedIntervalInnerException(this);
            }
        }

        /// <summary>
        /// Creates the list lazily, because the group constructor never assigns Requirements.
        /// </summary>
        internal void AddRequirement(RequirementChain requirement)
        {
            if (this.Requirements == null)
            {
                this.Requirements = new List<Requirement>();
            }

            this.Requirements.Add(requirement);
        }

        /// <summary>
        /// Returns an empty list for null input. The three setting conversions run once and are
        /// shared by every wrapper.
        /// </summary>
        internal static IList<ActivityChain> GetActivityChains(IEnumerable<IActivity> activities, IDictionary<ICalendar, ResourceChain> calendarDictionary, IList<ResourceChain> resourceChains, TimeRange timeRange, LimitPattern limitPattern, AlternativeMethod alternativeMethod, ScheduleDirection scheduleDirection, ResourceChain continuousCalendar)
        {
            if(activities == null)
            {
                return new List<ActivityChain>();
            }

            OverloadPlacement overloadPlacement = ConvertUtilities.ConvertOverloadPlacement(limitPattern);

            AlternativePattern alternativePattern = ConvertUtilities.ConvertSchedulePattern(alternativeMethod);

            Direction direction = ConvertUtilities.ConvertScheduleDirection(scheduleDirection);

            Dictionary<FixedTimes, FixedStartCalendarResourceChain> fixedStartCalendarDictionary = new Dictionary<FixedTimes, FixedStartCalendarResourceChain>();

            // ToList forces every constructor to run here. Without it the fixed-start dictionary
            // would still be empty when it is read below.
            IEnumerable<ActivityChain> activityChains = activities.Select(act =>
                new ActivityChain(
                    act,
                    calendarDictionary,
                    fixedStartCalendarDictionary,
                    timeRange,
                    overloadPlacement,
                    alternativePattern,
                    direction,
                    limitPattern,
                    continuousCalendar
                )).ToList();


            // Mutates the caller's list. The dictionary is local to this call, so only resources
            // created now are appended.
            fixedStartCalendarDictionary.Values.ToList().ForEach(fsr => resourceChains.Add(fsr));

            return activityChains.ToList();
        }


        /// <summary>
        /// Walks predecessors recursively. The dictionary must map an activity to the links where
        /// it is the successor. Reaching one predecessor by several paths repeats the work but
        /// gives the same result.
        /// </summary>
        internal void SetBackwardToPreceders(IDictionary<Activity,IGrouping<Activity, ConstraintChain>> dictionary, LimitPattern limitPattern)
        {
            this.Direction = Direction.BackwardFromEnd;
            this.LimitType = ConvertUtilities.ConvertLimitType(limitPattern, this.Direction);
            IGrouping<Activity, ConstraintChain> grouping;
            if (dictionary.TryGetValue(this, out grouping))
            {
                foreach(ConstraintChain constraintChain in grouping)
                {
                    ((ActivityChain)constraintChain.PrecedingActivity).SetBackwardToPreceders(dictionary, limitPattern);
                }
            }
        }

        /// <summary>
        /// Mirror of SetBackwardToPreceders. Here the dictionary must map an activity to the links
        /// where it is the predecessor.
        /// </summary>
        internal void SetForwardToSucceeders(IDictionary<Activity, IGrouping<Activity, ConstraintChain>> dictionary, LimitPattern limitPattern)
        {
            this.Direction = Direction.ForwardFromStart;
            this.LimitType = ConvertUtilities.ConvertLimitType(limitPattern, this.Direction);
            IGrouping<Activity, ConstraintChain> grouping;
            if (dictionary.TryGetValue(this, out grouping))
            {
                foreach(ConstraintChain constraintChain in grouping)
                {
                    ((ActivityChain)constraintChain.SucceedingActivity).SetForwardToSucceeders(dictionary, limitPattern);
                }
            }
        }

        /// <summary>
        /// Calling TrySetTail and then TrySetHead on the same activity leaves it Middle. Head and
        /// Middle are not changed by this call.
        /// </summary>
        internal void TrySetHead()
        {
            if(this.GroupPosition == PositionInGroup.Tail)
            {
                this.GroupPosition = PositionInGroup.Middle;
            }
            else if (this.GroupPosition == PositionInGroup.NotDecided)
            {
                this.GroupPosition = PositionInGroup.Head;
            }
        }

        /// <summary>
        /// Symmetric to TrySetHead: Head becomes Middle, NotDecided becomes Tail, and Tail and
        /// Middle stay as they are.
        /// </summary>
        internal void TrySetTail()
        {
            if (this.GroupPosition == PositionInGroup.Head)
            {
                this.GroupPosition = PositionInGroup.Middle;
            }
            else if (this.GroupPosition == PositionInGroup.NotDecided)
            {
                this.GroupPosition = PositionInGroup.Tail;
            }
        }


        /// <summary>
        /// Runs both checks to the end before throwing, so every offending activity is flagged and
        /// reported in one exception rather than only the first.
        /// </summary>
        internal static void CheckCompulsoryDateErrors(IEnumerable<ActivityChain> activities)
        {
            bool hasCompulsoryDateError = false;
            foreach (var activity in activities.Where(act => act.CompulsoryStart.HasValue))
            {
                // Only requirements whose resource type is Calendar are checked. A workability of
                // zero or less at the exact compulsory start counts as an error.
                if (activity.Requirements.Any(req => req.Resource.ResType == ResourceType.Calendar &&
                                                                req.Resource.Workability.GetQty(activity.CompulsoryStart.Value) <= 0))
                {
                    // 強制開始日がカレンダの稼働可能日以外
                    hasCompulsoryDateError = true;
                    activity.SetCompulsoryDateError();
                }
            }
            // Zero-duration activities are skipped in the finish check.
            foreach (var activity in activities.Where(act => act.CompulsoryFinish.HasValue && act.Duration != TimeSpan.Zero))
            {
                if (activity.Requirements.Any(req =>
                {
                    if (req.Resource.ResType != ResourceType.Calendar)
                        return false;

                    // Casts the workability to TimeRange, so a calendar resource with another
                    // workability type throws here. The finish is moved back half a minute first
                    // so that a finish lying exactly on a boundary is checked against the period
                    // before it.
                    var lastInDate = ((TimeRange)req.Resource.Workability).Push(activity.CompulsoryFinish.Value.AddMinutes(-0.5));
                    // An error is reported when Push returns no position, or when the position one
                    // time unit before the returned one has no workability.
                    return !lastInDate.HasValue || req.Resource.Workability.GetQty(lastInDate.Value.Add(-((TimeRange)req.Resource.Workability).TimeUnit)) <= 0;
                }))
                {
                    // 強制完了日がカレンダの稼働可能日以外
                    hasCompulsoryDateError = true;
                    activity.SetCompulsoryDateError();
                }
            }

            if (hasCompulsoryDateError)
            {
                // Reports input activities by reading the flag from their own results, so the list
                // matches what SetCompulsoryDateError marked on them.
                throw new CompulsoryDateException(
                    activities.Where(activity => activity.BaseActivity.ActivityResult != null &&
                                                    activity.BaseActivity.ActivityResult.CompulsoryDateError)
                                .Select(activity => activity.BaseActivity)
                                .ToList()
                    );
            }
        }

        /// <summary>
        /// Flags both this wrapper and its input activity, creating either result when it is
        /// missing. The cast requires the input's result to be an ActivityResult.
        /// </summary>
        private void SetCompulsoryDateError()
        {
            if (this.ActivityResult == null)
            {
                this.ActivityResult = new OriginalActivityResult();
            }
            this.ActivityResult.SetCompulsoryDateError();

            if (this.BaseActivity.ActivityResult == null)
            {
                this.BaseActivity.ActivityResult = new OriginalActivityResult();
            }
            ((ActivityResult)this.BaseActivity.ActivityResult).SetCompulsoryDateError();
        }

        public override string ToString()
        {
            return this.BaseActivity?.ToString();
        }
    }
}
