using System;
using System.Collections.Generic;
using ZalriTra.Kamui;
using ZalriTra.Kamui.Sayaka;
using ZalriTra.Kamui.Sayaka.Models;
using Activity = ZalriTra.Kamui.Sayaka.Models.Activity;
using Constraint = ZalriTra.Kamui.Sayaka.Models.Constraint;
using Resource = ZalriTra.Kamui.Sayaka.Models.Resource;

namespace SayakaTests
{
    /// <summary>
    /// Begins behind the licence check: builds the engine through its internal constructors, by the rule
    /// Scheduler.SetKamuiScheduler uses, and runs the rest of Run unchanged.
    /// </summary>
    internal class UnlicensedScheduler : Scheduler
    {
        protected override void SetKamuiScheduler(DateTime start, DateTime finish, TimeSpan timeUnit, bool secure, bool stretchDelay)
        {
            Kamui = SetupManager != null ? new KamuiSetupScheduler(start, finish, timeUnit, stretchDelay)
                : SoftLogicScheduler ? new KamuiSoftLogicScheduler(start, finish, timeUnit, secure, stretchDelay)
                : new KamuiScheduler(start, finish, timeUnit, stretchDelay);
        }
    }

    /// <summary>
    /// A plan on the working hours of UtilityTests (8:00-12:00, 13:00-17:00) from Monday 4 January 2027, in hours.
    /// </summary>
    internal class TestPlan
    {
        internal static readonly DateTime Day = UtilityTests.Day;
        internal readonly Calendar Calendar = UtilityTests.WorkingHours();
        internal readonly List<IActivity> Activities = new List<IActivity>();
        internal readonly List<IConstraint> Constraints = new List<IConstraint>();
        internal readonly List<IResource> Resources = new List<IResource>();
        internal readonly List<IActivityRequirement> Requirements = new List<IActivityRequirement>();
        internal readonly List<ISkill> Skills = new List<ISkill>();
        internal readonly Scheduler Scheduler = new UnlicensedScheduler();

        internal static DateTime At(int day, int hour) => Day.AddDays(day).AddHours(hour);

        internal Activity Activity(int hours, int priority = 0, Direction direction = Direction.Forward)
        {
            var activity = new Activity { Duration = TimeSpan.FromHours(hours), Priority = priority, Direction = direction, Calendar = Calendar };
            Activities.Add(activity);
            return activity;
        }

        internal Resource Resource(decimal quantity, decimal cost = 0, ResType type = ResType.Recurring)
        {
            var resource = new Resource { ResType = type, Cost = cost, Calendar = Calendar, Availabilities = new[] { new Availability(Day, Day.AddDays(5), quantity) } };
            Resources.Add(resource);
            return resource;
        }

        internal ActivityRequirement Need(Activity activity, Resource resource, decimal quantity = 1, object group = null)
        {
            var requirement = new ActivityRequirement { Activity = activity, Resource = resource, Quantity = quantity, IsBreakable = true, AlternateGroup = group };
            Requirements.Add(requirement);
            return requirement;
        }

        internal Constraint Link(Activity preceding, Activity succeeding, int lagHours = 0, string fixedIntervalId = null)
        {
            var constraint = new Constraint { PrecedingActivity = preceding, SucceedingActivity = succeeding, Duration = TimeSpan.FromHours(lagHours), FixedIntervalId = fixedIntervalId };
            Constraints.Add(constraint);
            return constraint;
        }

        internal ResultCode Run(ScheduleDirection direction = ScheduleDirection.Forward, LimitPattern limit = LimitPattern.ResourceLimitLogicStrict,
            AlternativeMethod alternative = AlternativeMethod.NonAlternativeSchedule, int days = 5, Comparison<IActivityPrioritization> comparison = null,
            DateTime? equalizeStart = null, bool secure = false)
        {
            Scheduler.SetActivities(Activities);
            Scheduler.SetConstraints(Constraints);
            Scheduler.SetResources(Resources);
            Scheduler.SetCalendars(new[] { Calendar });
            Scheduler.SetActivityRequirements(Requirements);
            Scheduler.SetSkills(Skills);
            return Scheduler.Run(direction, limit, alternative, Day, Day.AddDays(days), TimeSpan.FromHours(1), Day, comparison, equalizeStart, null, secure);
        }
    }
}
