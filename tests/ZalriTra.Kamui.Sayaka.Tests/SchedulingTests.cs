/*
 * Tests the core run on plans built with TestPlan: placement by precedence, capacity and working
 * time with the analysed dates and floats, fixed-interval groups, the direction modes, limit
 * patterns and costs on an overbooked resource, and cycles, compulsory dates and ordering. Times
 * are written as At(day, hour); the asserts assume a working day from 8:00 to 17:00 with the noon
 * hour closed, eight hours in all, except where a calendar is set to null. Every part builds its
 * own plan, so no run carries into the next.
 */
using System;
using System.Linq;
using ZalriTra.Kamui;
using ZalriTra.Kamui.Sayaka;
using ZalriTra.Kamui.Sayaka.Exceptions;
using ZalriTra.Kamui.Sayaka.Models;
using Xunit;
using static SayakaTests.TestPlan;
using Activity = ZalriTra.Kamui.Sayaka.Models.Activity;
using Resource = ZalriTra.Kamui.Sayaka.Models.Resource;

namespace SayakaTests
{
    public class SchedulingTests
    {
        [Fact]
        public void RunPlacesByPrecedenceCapacityAndWorkingTime()
        {
            // One machine serves A for 2 h, B for 3 h and C for 2 h; B follows A with a one-hour
            // lag and C follows A with none.
            var plan = new TestPlan();
            var machine = plan.Resource(1);
            var a = plan.Activity(2, 1);
            var b = plan.Activity(3, 2);
            var c = plan.Activity(2, 3);
            b.TargetFinishLate = At(0, 17);
            foreach (var activity in new[] { a, b, c })
            {
                plan.Need(activity, machine);
            }
            plan.Link(a, b, 1);
            plan.Link(a, c);

            Assert.Equal(ResultCode.Success, plan.Run());

            Assert.Equal((At(0, 8), At(0, 10)), (a.ActivityResult.ScheduledStart, a.ActivityResult.ScheduledFinish));
            // B waits one hour after A ends at 10:00 and, skipping the closed noon hour, runs
            // 11:00 to 15:00.
            Assert.Equal((At(0, 11), At(0, 15)), (b.ActivityResult.ScheduledStart, b.ActivityResult.ScheduledFinish));
            // C could start at 10:00, but the machine is taken until 15:00 but for one hour.
            Assert.Equal((At(0, 10), At(0, 15), At(0, 17)), (c.ActivityResult.ScheduledEarlyStart, c.ActivityResult.ScheduledStart, c.ActivityResult.ScheduledFinish));
            Assert.Equal(ScheduleStatus.Scheduled, c.ActivityResult.Status);
            Assert.Same(machine, Assert.Single(c.ActivityResult.ScheduledRequirements).Resource);

            // B's late finish is its 17:00 target; three working hours back give a late start of
            // 14:00, three hours after its early start of 11:00, hence a total float of three
            // hours.
            Assert.Equal((At(0, 11), At(0, 15), At(0, 14), At(0, 17)), (b.ActivityResult.EarlyStart, b.ActivityResult.EarlyFinish, b.ActivityResult.LateStart, b.ActivityResult.LateFinish));
            Assert.Equal(TimeSpan.FromHours(3), b.ActivityResult.TotalFloat);
            // A may finish by 13:00 (B's late start less the lag), so by 10:00 it must have started.
            Assert.Equal((At(0, 10), TimeSpan.FromHours(2), TimeSpan.Zero), (a.ActivityResult.LateStart, a.ActivityResult.TotalFloat, a.ActivityResult.FreeFloat));
            // C has neither a target finish nor a successor, and no total float is expected for
            // it.
            Assert.Null(c.ActivityResult.TotalFloat);
            // Constraints[0] is the A to B link.
            Assert.Equal(ConstraintStatus.Empty, plan.Constraints[0].ConstraintResult.Status);

            // An availability that runs past the horizon covers its last slot too.
            plan = new TestPlan();
            // With no calendar on either, every hour of the one-day horizon is open, so the
            // backward run puts the one-hour activity into the last slot.
            var night = plan.Resource(1);
            var last = plan.Activity(1);
            night.Calendar = last.Calendar = null;
            plan.Need(last, night);
            plan.Run(ScheduleDirection.Backward, days: 1);
            Assert.Equal(At(0, 23), last.ActivityResult.ScheduledStart);
        }

        [Fact]
        public void FixedIntervalMembersKeepTheirOffsetsInsideTheGroup()
        {
            var plan = new TestPlan();
            // The blocker takes the machine at 11:00; blocker, head and tail lose the working
            // calendar below, while the machine keeps its noon closing.
            var machine = plan.Resource(1);
            var blocker = plan.Activity(1, -1);
            var head = plan.Activity(2);
            var tail = plan.Activity(1);
            var next = plan.Activity(1);
            blocker.TargetStartEarly = At(0, 11);
            head.TargetStartEarly = At(0, 8);
            foreach (var activity in new[] { blocker, head, tail })
            {
                activity.Calendar = null;
            }
            plan.Need(blocker, machine);
            plan.Need(tail, machine);
            // Head and tail form group G with a one-hour lag between head's finish and tail's
            // start.
            plan.Link(head, tail, 1, "G");
            plan.Link(tail, next);

            plan.Run();

            // The machine is taken at 11:00 and closed at noon, so the whole group waits: the head too.
            Assert.Equal((At(0, 10), At(0, 12)), (head.ActivityResult.ScheduledStart, head.ActivityResult.ScheduledFinish));
            // Tail's earliest date is 11:00, head from 8:00 to 10:00 plus the lag, but the machine
            // is taken then and closed at noon, so tail moves to 13:00 and head with it to 10:00.
            Assert.Equal((At(0, 13), At(0, 14)), (tail.ActivityResult.ScheduledStart, tail.ActivityResult.ScheduledFinish));
            Assert.Equal(At(0, 11), tail.ActivityResult.EarlyStart);
            // Next starts as soon as tail ends at 14:00.
            Assert.Equal((At(0, 14), At(0, 15)), (next.ActivityResult.ScheduledStart, next.ActivityResult.ScheduledFinish));

            // A lag on a calendar counts working time, also once the link is redirected to the group.
            plan = new TestPlan();
            var first = plan.Activity(2);
            head = plan.Activity(1);
            plan.Link(head, plan.Activity(1), 0, "G");
            // First runs 8:00 to 10:00; three working hours from 10:00 skip the noon hour and end
            // at 14:00, where head and its group start.
            plan.Link(first, head, 3).Calendar = plan.Calendar;
            plan.Run();
            Assert.Equal(At(0, 14), head.ActivityResult.ScheduledStart);
        }

        [Fact]
        public void DirectionsBackwardCutAndBottleneck()
        {
            var plan = new TestPlan();
            var a = plan.Activity(2);
            var b = plan.Activity(2);
            plan.Link(a, b);
            // Backward from the end of the single day, B takes 15:00 to 17:00 and A the two
            // working hours before it.
            plan.Run(ScheduleDirection.Backward, days: 1);
            Assert.Equal((At(0, 13), At(0, 15)), (a.ActivityResult.ScheduledStart, a.ActivityResult.ScheduledFinish));
            Assert.Equal((At(0, 15), At(0, 17)), (b.ActivityResult.ScheduledStart, b.ActivityResult.ScheduledFinish));
            Assert.Equal(Direction.Backward, b.ActivityResult.AnalyzedDirection);

            plan = new TestPlan();
            a = plan.Activity(1, direction: Direction.Forward);
            b = plan.Activity(2, direction: Direction.Backward);
            a.TargetStartEarly = At(0, 16);
            var cut = plan.Link(a, b);
            // B heads a fixed-interval group, so the cut constraint also stands redirected to the group.
            plan.Link(b, plan.Activity(1, direction: Direction.Backward), 0, "G");
            // A runs forward from its 16:00 target while B's group runs backward, B for two hours
            // and its member for one, filling 14:00 to 17:00; the link across the two directions
            // is marked VoidDirection.
            plan.Run(ScheduleDirection.ActivityDirectionCut, days: 1);
            Assert.Equal(ConstraintStatus.VoidDirection, cut.ConstraintResult.Status);
            // Without the constraint B's group finishes at the end of the day although A comes last.
            Assert.Equal((At(0, 16), At(0, 14)), (a.ActivityResult.ScheduledStart, b.ActivityResult.ScheduledStart));

            plan = new TestPlan();
            var before = plan.Activity(1);
            var bottleneck = plan.Activity(1);
            var after = plan.Activity(1);
            bottleneck.IsBottleneck = true;
            plan.Link(before, bottleneck);
            plan.Link(bottleneck, after);
            // What precedes the bottleneck is analysed backward and what follows forward; on the
            // last day, after takes 16:00 to 17:00, the bottleneck the hour before and before the
            // hour before that.
            plan.Run(ScheduleDirection.BottleneckForward);
            Assert.Equal((Direction.Backward, Direction.Forward), (before.ActivityResult.AnalyzedDirection, after.ActivityResult.AnalyzedDirection));
            // The bottleneck leaves room at the horizon's end for what follows it, and what precedes it finishes before it.
            Assert.Equal((At(4, 14), At(4, 15), At(4, 16)), (before.ActivityResult.ScheduledStart, bottleneck.ActivityResult.ScheduledStart, after.ActivityResult.ScheduledStart));
        }
    
        /// <summary>
        /// Two six-hour activities need the one machine within a single day; the 10 is the cost
        /// CostsAfterAnOverloadedRun counts with, and the limit pattern decides what happens to the
        /// second.
        /// </summary>
        private static (TestPlan Plan, Activity First, Activity Second, Resource Machine) OverBooked(LimitPattern limit)
        {
            var plan = new TestPlan();
            var machine = plan.Resource(1, 10);
            var first = plan.Activity(6, 1);
            var second = plan.Activity(6, 2);
            plan.Need(first, machine);
            plan.Need(second, machine);
            plan.Run(limit: limit, days: 1);
            return (plan, first, second, machine);
        }

        [Fact]
        public void LimitPatternsOnAnOverBookedResource()
        {
            var strict = OverBooked(LimitPattern.ResourceLimitLogicStrict);
            // Six hours from 8:00 run to 15:00 around the noon break, leaving two working hours,
            // too few for the second, which strict leaves unscheduled.
            Assert.Equal((At(0, 8), ScheduleStatus.Scheduled), (strict.First.ActivityResult.ScheduledStart, strict.First.ActivityResult.Status));
            Assert.Equal((null, ScheduleStatus.NotScheduled), (strict.Second.ActivityResult.ScheduledStart, strict.Second.ActivityResult.Status));

            var loose = OverBooked(LimitPattern.ResourceLimitLogicLoose);
            // Loose puts the second at 8:00 as well, on top of the first, and marks it Overloaded.
            Assert.Equal((At(0, 8), ScheduleStatus.Overloaded), (loose.Second.ActivityResult.ScheduledStart, loose.Second.ActivityResult.Status));

            // A fixed-interval group keeps its members' limit pattern.
            var plan = new TestPlan();
            // An eight-hour activity fills the machine's whole day, so under the loose pattern
            // head, with its group G, is placed at 8:00 as overloaded instead of being left out.
            var machine = plan.Resource(1);
            var head = plan.Activity(1);
            plan.Need(plan.Activity(8, -1), machine);
            plan.Need(head, machine);
            plan.Link(head, plan.Activity(1), 0, "G");
            plan.Run(limit: LimitPattern.ResourceLimitLogicLoose, days: 1);
            Assert.Equal((At(0, 8), ScheduleStatus.Overloaded), (head.ActivityResult.ScheduledStart, head.ActivityResult.Status));

            // Minimum overload places both at once, finishing at the horizon's last working hour.
            var minimum = OverBooked(LimitPattern.TimeLimitOverloadMinimum);
            // Both run 10:00 to 17:00, six hours around the noon break, ending with the day's last
            // working hour; only the second is marked overloaded.
            Assert.Equal((At(0, 10), ScheduleStatus.Scheduled), (minimum.First.ActivityResult.ScheduledStart, minimum.First.ActivityResult.Status));
            Assert.Equal((At(0, 10), ScheduleStatus.Overloaded), (minimum.Second.ActivityResult.ScheduledStart, minimum.Second.ActivityResult.Status));
        }

        [Fact]
        public void CostsAfterAnOverloadedRun()
        {
            // Both take the machine (cost 10) for six of its eight working hours, so six hours are overloaded by one.
            var scheduler = OverBooked(LimitPattern.ResourceLimitLogicLoose).Plan.Scheduler;
            // Eight working hours at 10 give 80 of capacity and two six-hour loads at 10 give 120,
            // so 80 − 120 = −40; one unit over for six hours gives 60, and one hour of that
            // overload costs 10.
            Assert.Equal(-40m, scheduler.GetTotalRemainingCost());
            Assert.Equal(120m, scheduler.GetTotalLoadCost());
            Assert.Equal(60m, scheduler.GetTotalOverloadCost());
            Assert.Equal(10m, scheduler.GetMaxOverloadCost());
        }

        [Fact]
        public void CycleCompulsoryDateAndOrder()
        {
            var plan = new TestPlan();
            var a = plan.Activity(1);
            var b = plan.Activity(1);
            var c = plan.Activity(1);
            plan.Link(a, b);
            var back = plan.Link(b, a);
            plan.Link(b, c);
            // A and B point at each other, so the run stops with a LoopException listing both
            // links of the cycle; C, only reached from it, is not marked as looping.
            var loop = Assert.Throws<LoopException>(() => plan.Run());
            Assert.Equal(2, loop.Constraints.Count());
            Assert.Contains(back, loop.Constraints);
            Assert.True(a.ActivityResult.Loop);
            Assert.False(c.ActivityResult.Loop);

            plan = new TestPlan();
            a = plan.Activity(1);
            a.CompulsoryStart = At(0, 12);
            // A compulsory start at 12:00, in the closed noon hour, is refused with the activity
            // named.
            Assert.Same(a, Assert.Single(Assert.Throws<CompulsoryDateException>(() => plan.Run()).Activities));

            plan = new TestPlan();
            var machine = plan.Resource(1);
            a = plan.Activity(1, 1);
            b = plan.Activity(1, 2);
            plan.Need(a, machine);
            plan.Need(b, machine);
            // The comparison puts higher priority first, so B (2) is placed before A (1): B gets
            // 8:00 and ScheduleOrder 1, A the next hour and order 2.
            plan.Run(comparison: (x, y) => y.Priority.CompareTo(x.Priority));
            Assert.Equal((At(0, 9), At(0, 8)), (a.ActivityResult.ScheduledStart, b.ActivityResult.ScheduledStart));
            Assert.Equal((2, 1), (a.ActivityResult.ScheduleOrder, b.ActivityResult.ScheduleOrder));
        }
    }
}
