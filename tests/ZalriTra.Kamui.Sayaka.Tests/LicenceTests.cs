/*
 * Checks that a fully set-up scheduler refuses every licence key, and that input errors are
 * reported before that refusal. Plan builds a fresh scheduler around one two-hour activity on one
 * recurring resource and hands back the resource and requirement so a test can alter them
 * afterwards. Run keeps the horizon end at Day plus five days and the one-hour unit, and takes
 * only the start from the caller.
 */
using System;
using ZalriTra.Kamui.Sayaka;
using ZalriTra.Kamui.Sayaka.Exceptions;
using ZalriTra.Kamui.Sayaka.Models;
using Xunit;

namespace SayakaTests
{
    public class LicenceTests
    {
        private static readonly DateTime Day = UtilityTests.Day;

        /// <summary>
        /// The tests change the returned resource or requirement after the setters ran and still
        /// expect Run to name that very object, so the scheduler is expected to read them when it
        /// runs.
        /// </summary>
        private static IScheduler Plan(out Resource resource, out ActivityRequirement requirement)
        {
            var calendar = UtilityTests.WorkingHours();
            var activity = new Activity { Duration = TimeSpan.FromHours(2) };
            // The availability ends at Day plus five days, the same finish Run passes as the
            // horizon end.
            resource = new Resource { ResType = ResType.Recurring, Calendar = calendar, Availabilities = new[] { new Availability(Day, Day.AddDays(5), 1) } };
            requirement = new ActivityRequirement { Activity = activity, Resource = resource, Quantity = 1 };
            var scheduler = new SchedulerFactory().CreateScheduler();
            scheduler.SetActivities(new[] { activity });
            scheduler.SetResources(new[] { resource });
            scheduler.SetCalendars(new[] { calendar });
            scheduler.SetActivityRequirements(new[] { requirement });
            scheduler.SetLicenseKeys("any licence key", "any protect key");
            return scheduler;
        }

        /// <summary>
        /// Only the start varies: Day plus six days lies after the fixed finish.
        /// </summary>
        private static ResultCode Run(IScheduler scheduler, DateTime start) =>
            scheduler.Run(ScheduleDirection.Forward, LimitPattern.ResourceLimitLogicStrict, AlternativeMethod.NonAlternativeSchedule,
                start, Day.AddDays(5), TimeSpan.FromHours(1), Day);

        [Fact]
        public void EveryKeyIsRefused()
        {
            // With every input valid, the licence check is the only failure left.
            Assert.Throws<LicenseNotFoundException>(() => Run(Plan(out _, out _), Day));
        }

        [Fact]
        public void InputChecksComeBeforeTheLicence()
        {
            // A start after the horizon finish is refused as an invalid span, ahead of the
            // licence.
            Assert.Throws<SchedulingSpanInvalidException>(() => Run(Plan(out _, out _), Day.AddDays(6)));

            var scheduler = Plan(out var resource, out _);
            // A calendar never given to SetCalendars fails the run, and the exception names the
            // resource that holds it.
            resource.Calendar = new Calendar();
            Assert.Same(resource, Assert.Throws<CalendarMasterOnResourceNotFoundException>(() => Run(scheduler, Day)).Resource);

            scheduler = Plan(out _, out var requirement);
            // Likewise an activity never given to SetActivities fails the requirement pointing to
            // it.
            requirement.Activity = new Activity();
            Assert.Same(requirement, Assert.Throws<InvalidActivityRequirementException>(() => Run(scheduler, Day)).ActivityRequirement);
        }
    }
}
