/*
 * Exercises scheduler options on small plans built with TestPlan: how a busy skill falls back to
 * an alternative resource or waits, which skill and work-contents requirements are refused, how an
 * alternate group and an equalized skill choose resources, how setup time is reserved, and what
 * becomes of a maximum-duration constraint that cannot be met. Each case runs a fresh plan once
 * and reads the ActivityResult and ConstraintResult objects the run fills in. Where a case needs
 * several runs, a builder such as BusySkill, WorkContents or the local Plan rebuilds the plan each
 * time and returns the objects the asserts need. The aliases pick the Sayaka model types over
 * same-named types in ZalriTra.Kamui.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalriTra.Kamui;
using ZalriTra.Kamui.Sayaka;
using ZalriTra.Kamui.Sayaka.Exceptions;
using ZalriTra.Kamui.Sayaka.Models;
using Xunit;
using static SayakaTests.TestPlan;
using Activity = ZalriTra.Kamui.Sayaka.Models.Activity;
using AlternativeResource = ZalriTra.Kamui.Sayaka.Models.AlternativeResource;
using Resource = ZalriTra.Kamui.Sayaka.Models.Resource;
using Skill = ZalriTra.Kamui.Sayaka.Models.Skill;
using Constraint = ZalriTra.Kamui.Sayaka.Models.Constraint;

namespace SayakaTests
{
    public class OptionTests
    {
        /// <summary>
        /// Adds ISkillWithAlternativeMethod to a plain Skill so one skill can carry its own
        /// AlternativeMethod; the last case of BusySkillGoesToItsAlternativeOrWaits expects it to
        /// override the run's method.
        /// </summary>
        private class SkillWithMethod : Skill, ISkillWithAlternativeMethod
        {
            public SkillWithMethod(IResource resource, IEnumerable<AlternativeResource> alternatives) : base(resource, alternatives) { }
            public AlternativeMethod AlternativeMethod { get; set; }
        }

        /// <summary>
        /// Both activities last two hours and need the one skill, so the second finds it taken by
        /// the first; what happens then depends on method, or on own when given, which turns the
        /// skill into a SkillWithMethod. The second activity and the alternative are returned for
        /// the caller's asserts.
        /// </summary>
        private static (TestPlan Plan, Activity Second, Resource Alternative) BusySkill(AlternativeMethod method, AlternativeMethod? own = null)
        {
            var plan = new TestPlan();
            var skill = plan.Resource(1, type: ResType.Skill);
            var alternative = plan.Resource(2);
            // The asserts below expect the alternative to be used at quantity 2 and to stretch the
            // two-hour activity to 2 h × 1.5 = 3 h.
            var alternatives = new[] { new AlternativeResource(alternative, 1, 2, 1.5m) };
            plan.Skills.Add(own == null ? new Skill(skill, alternatives) : new SkillWithMethod(skill, alternatives) { AlternativeMethod = own.Value });
            var first = plan.Activity(2, 1);
            var second = plan.Activity(2, 2);
            plan.Need(first, skill);
            plan.Need(second, skill);
            plan.Run(alternative: method);
            return (plan, second, alternative);
        }

        [Fact]
        public void BusySkillGoesToItsAlternativeOrWaits()
        {
            var (_, second, alternative) = BusySkill(AlternativeMethod.AlternativeSchedule);
            // On the alternative the second runs beside the first from 8:00 and lasts three hours,
            // to 11:00.
            Assert.Equal((At(0, 8), At(0, 11), TimeSpan.FromHours(3)), (second.ActivityResult.ScheduledStart, second.ActivityResult.ScheduledFinish, second.ActivityResult.ScheduledDuration));
            var used = Assert.Single(second.ActivityResult.ScheduledRequirements);
            Assert.Equal((alternative, 2m), (used.Resource, used.Quantity));

            (_, second, _) = BusySkill(AlternativeMethod.DelaySchedule);
            // Delayed instead, it waits until the first frees the skill at 10:00 and keeps its own
            // two hours.
            Assert.Equal((At(0, 10), At(0, 12)), (second.ActivityResult.ScheduledStart, second.ActivityResult.ScheduledFinish));

            // A skill's own method takes the place of the run's.
            (_, second, alternative) = BusySkill(AlternativeMethod.NonAlternativeSchedule, AlternativeMethod.AlternativeSchedule);
            Assert.Same(alternative, second.ActivityResult.ScheduledRequirements.Single().Resource);
        }

        [Fact]
        public void SkillWithoutMasterIsRefused()
        {
            // The skill resource is never added to plan.Skills, so it has no master; the exception
            // names both the activity and the resource.
            var plan = new TestPlan();
            var skill = plan.Resource(1, type: ResType.Skill);
            var activity = plan.Activity(1);
            // In an alternate group too, where no skill gives the group its common alternatives.
            plan.Need(activity, skill, group: new object());
            var refused = Assert.Throws<SkillMasterNotExistsException>(() => plan.Run());
            Assert.Equal((activity, skill), (refused.Activity, refused.Resource));
        }

        /// <summary>
        /// Gives the activity one work-contents requirement; each case below adds one more
        /// requirement that may not go with it.
        /// </summary>
        private static TestPlan WorkContents(out Activity activity)
        {
            var plan = new TestPlan();
            activity = plan.Activity(1);
            plan.Need(activity, plan.Resource(1, type: ResType.WorkContents));
            return plan;
        }

        [Fact]
        public void WorkContentsRulesNameTheCallersActivity()
        {
            var plan = WorkContents(out var activity);
            // A second work-contents requirement on the same activity.
            plan.Need(activity, plan.Resource(1, type: ResType.WorkContents));
            Assert.Same(activity, Assert.Throws<MultipleWorkContentsRequirementsFoundException>(() => plan.Run()).Activity);

            plan = WorkContents(out activity);
            var skill = plan.Resource(1, type: ResType.Skill);
            // The skill is registered, though with no alternatives, so the refusal comes from
            // mixing it with work contents and not from a missing master.
            plan.Skills.Add(new Skill(skill, new AlternativeResource[0]));
            plan.Need(activity, skill);
            Assert.Same(activity, Assert.Throws<SkillAndWorkContentsRequirementsFoundException>(() => plan.Run()).Activity);

            plan = WorkContents(out activity);
            // The added requirement is on an ordinary resource, with its profile set to Regular on
            // the returned requirement.
            plan.Need(activity, plan.Resource(1)).ProType = RequirementProfile.Regular;
            Assert.Same(activity, Assert.Throws<WorkContentsAndTotalRequirementFoundException>(() => plan.Run()).Activity);
        }

        [Fact]
        public void AlternateGroupMovesTogetherToACommonAlternative()
        {
            // Each skill lists one alternative of its own plus common, the only resource the two
            // lists share.
            var plan = new TestPlan();
            var first = plan.Resource(1, type: ResType.Skill);
            var second = plan.Resource(1, type: ResType.Skill);
            var only = plan.Resource(1);
            var common = plan.Resource(2);
            var other = plan.Resource(1);
            plan.Skills.Add(new Skill(first, new[] { new AlternativeResource(only, 1), new AlternativeResource(common, 2) }));
            plan.Skills.Add(new Skill(second, new[] { new AlternativeResource(other, 1), new AlternativeResource(common, 2) }));
            var activity = plan.Activity(1);
            // Any object serves as the group key; both requirements share this one.
            var group = new object();
            plan.Need(activity, first, group: group);
            plan.Need(activity, second, group: group);
            plan.Run();
            Assert.All(activity.ActivityResult.ScheduledRequirements, req => Assert.Same(common, req.Resource));
            // Both requirements are expected on common, not each on its skill's own alternative,
            // and the count shows neither was dropped.
            Assert.Equal(2, activity.ActivityResult.ScheduledRequirements.Count());
        }

        [Fact]
        public void EqualizedSkillInsideTheWindowGoesToTheLeastLoaded()
        {
            // The equalized skill has one alternative, spare, and the run's equalize start is
            // 12:00.
            var plan = new TestPlan();
            var skill = plan.Resource(1, type: ResType.EqualizedSkill);
            var spare = plan.Resource(3);
            plan.Skills.Add(new Skill(skill, new[] { new AlternativeResource(spare, 1) }));
            var outside = plan.Activity(1);
            var inside = plan.Activity(1);
            inside.TargetStartEarly = At(0, 13);
            plan.Need(outside, skill);
            plan.Need(inside, skill);
            // outside has no target date and is expected to stay on the skill, while inside
            // targets 13:00, after the equalize start, and is expected on spare.
            plan.Run(equalizeStart: At(0, 12));
            Assert.Same(skill, outside.ActivityResult.ScheduledRequirements.Single().Resource);
            Assert.Same(spare, inside.ActivityResult.ScheduledRequirements.Single().Resource);
        }

        /// <summary>
        /// One object is both setup manager and setup activity: GetSetup records each request and
        /// returns itself, so every setup lasts one hour, has no calendar and needs the
        /// requirements the test sets.
        /// </summary>
        private class Setups : ISetupManager, ISetupActivity
        {
            internal readonly List<(IActivity, IActivity, IResource)> Asked = new List<(IActivity, IActivity, IResource)>();
            public TimeSpan Duration => TimeSpan.FromHours(1);
            public ICalendar Calendar => null;
            public IEnumerable<IActivityRequirement> Requirements { get; set; }

            public ISetupActivity GetSetup(IActivity precedor, IActivity successor, IResource resource)
            {
                Asked.Add((precedor, successor, resource));
                return this;
            }
        }

        [Fact]
        public void SetupTimeIsReservedBetweenActivitiesOnOneResource()
        {
            var plan = new TestPlan();
            var machine = plan.Resource(1);
            var first = plan.Activity(1, 1);
            var second = plan.Activity(1, 2);
            plan.Need(first, machine);
            plan.Need(second, machine);
            // The setup needs the machine too, as a breakable requirement, so it takes machine
            // time between the two activities.
            var setups = new Setups { Requirements = new[] { new ActivityRequirement { Resource = machine, Quantity = 1, IsBreakable = true } } };
            plan.Scheduler.SetSetupManager(setups);
            plan.Run();
            // The first runs 8:00 to 9:00, the one-hour setup holds the machine next, and the
            // second starts at 10:00.
            Assert.Equal((At(0, 8), At(0, 10)), (first.ActivityResult.ScheduledStart, second.ActivityResult.ScheduledStart));
            // Distinct lets the same request come more than once; the only one asked is first then
            // second on the machine.
            Assert.Equal((first, second, machine), setups.Asked.Distinct().Single());
        }

        [Fact]
        public void MaximumConstraintDurationThatCannotBeKept()
        {
            // The blocker holds the machine from 9:00 for three hours, early needs no resource,
            // and late needs the machine and is linked from early by a constraint with a one-hour
            // maximum. Each run needs a fresh plan, so this builder is called three times.
            TestPlan Plan(out IConstraint soft, out Activity late)
            {
                var plan = new TestPlan();
                var machine = plan.Resource(1);
                var blocker = plan.Activity(3, -1);
                var early = plan.Activity(1);
                late = plan.Activity(1);
                blocker.TargetStartEarly = At(0, 9);
                plan.Need(blocker, machine);
                plan.Need(late, machine);
                var constraint = plan.Link(early, late);
                constraint.MaxDuration = TimeSpan.FromHours(1);
                soft = constraint;
                return plan;
            }

            // Late cannot get the machine before 13:00, beyond what the one-hour maximum allows,
            // so by default the constraint gives way and the run returns DanglingWarningError.
            Assert.Equal(ResultCode.DanglingWarningError, Plan(out var soft, out var late).Run());
            Assert.Equal((ConstraintStatus.DanglingProhibition, At(0, 13)), (soft.ConstraintResult.Status, late.ActivityResult.ScheduledStart));

            // With secure set the constraint holds instead: late starts at 9:00 on the busy
            // machine and is marked Overloaded.
            Plan(out soft, out late).Run(secure: true);
            Assert.Equal((ConstraintStatus.Empty, At(0, 9), ScheduleStatus.Overloaded), (soft.ConstraintResult.Status, late.ActivityResult.ScheduledStart, late.ActivityResult.Status));

            // A constraint whose own Duration of two hours exceeds its one-hour MaxDuration is
            // refused, and the exception lists just that constraint.
            var plan = Plan(out soft, out _);
            ((Constraint)soft).Duration = TimeSpan.FromHours(2);
            Assert.Same(soft, Assert.Single(Assert.Throws<MaximumConstraintDurationException>(() => plan.Run()).Constraints));
        }
    }
}
