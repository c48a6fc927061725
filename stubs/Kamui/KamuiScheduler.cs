// Stand-in for the scheduling engine the library is built on: the schedulers and their licence step.
using System;
using System.Collections.Generic;
using System.Linq;
using ZalriTra.Kamui.Exceptions;

namespace ZalriTra.Kamui
{
    public partial class KamuiScheduler
    {
        internal readonly TimeRange Range;
        internal List<Resource> Resources = new List<Resource>();
        internal List<Activity> Activities = new List<Activity>();
        internal List<Constraint> Constraints = new List<Constraint>();
        internal List<Skill> Skills = new List<Skill>();

        public IDictionary<object, AlternativeGroupCriteria> AlternativeGroupDictionary { get; set; }
        public IEnumerable<AnalyzedActivity> AnalyzedActivities { get; private set; } = new List<AnalyzedActivity>();
        public IEnumerable<AnalyzedConstraint> AnalyzedConstraints { get; private set; } = new List<AnalyzedConstraint>();
        public IEnumerable<ScheduledActivity> ScheduledActivities { get; private set; } = new List<ScheduledActivity>();

        /// <summary>
        /// The real engine verifies the licence and protect keys here. A stand-in can verify none, so it refuses every key.
        /// </summary>
        public KamuiScheduler(DateTime start, DateTime finish, TimeSpan timeUnit, bool stretchDelay, string licenseKey, string protectKey)
        {
            throw new LicenseException("No licence can be verified by the engine stand-in.");
        }

        /// <summary>
        /// The engine past its licence step.
        /// </summary>
        internal KamuiScheduler(DateTime start, DateTime finish, TimeSpan timeUnit, bool stretchDelay)
        {
            Range = new TimeRange(start, finish, timeUnit);
        }

        public void SetResources(IEnumerable<Resource> resources) { Resources = resources.ToList(); }

        public void SetActivities(IEnumerable<Activity> activities) { Activities = activities.ToList(); }

        public void SetConstraints(IEnumerable<Constraint> constraints) { Constraints = constraints.ToList(); }

        public void SetSkills(IEnumerable<Skill> skills) { Skills = skills.ToList(); }

        /// <summary>
        /// True when the constraint graph has no cycle. The results are filled either way: no dates, and
        /// Loop on the activities and constraints of a cycle.
        /// </summary>
        public bool LoopCheck()
        {
            var cyclic = Activities.Where(act => Reach(act).Contains(act)).ToList();
            AnalyzedActivities = Activities.Select(act => new AnalyzedActivity
            {
                BaseActivity = act, Duration = act.Duration, TotalFloat = TimeSpan.MaxValue, Loop = cyclic.Contains(act),
                AnalyzedDirection = act.Direction == Direction.Backward ? Direction.Backward : Direction.Forward,
            }).ToList();
            AnalyzedConstraints = Constraints.Select(con => new AnalyzedConstraint
            {
                BaseConstraint = con,
                Status = Valid(con) && Reach(con.SucceedingActivity).Contains(con.PrecedingActivity) ? ConstraintStatus.Loop : ConstraintStatus.Empty,
            }).ToList();
            return !cyclic.Any();
        }

        /// <summary>
        /// Critical-path dates over the constraints, each activity counted on its working calendar.
        /// </summary>
        public void Analyze(DateTime timeNow)
        {
            TimeNow = timeNow;
            LoopCheck();
            var order = TopologicalOrder();
            var results = AnalyzedActivities.ToDictionary(res => res.BaseActivity);
            foreach (var act in order)
            {
                var res = results[act];
                res.ScheduleOrder = order.IndexOf(act) + 1;
                var start = act.CompulsoryStart ?? CalendarOf(act).AddDate(act.CompulsoryFinish, -act.Duration);
                if (start == null && act.CompulsoryFinish == null)
                {
                    start = Later(timeNow, act.TargetStartEarly);
                    foreach (var con in Into(act))
                    {
                        var bound = StartBound(con, results[con.PrecedingActivity].EarlyStart, results[con.PrecedingActivity].EarlyFinish);
                        start = bound == null ? null : Later(start, bound);
                    }
                    start = PushOpen(CalendarOf(act), start);
                }
                var finish = CalendarOf(act).AddDate(start, act.Duration);
                res.EarlyStart = finish == null || finish > Range.Finish ? null : start;
                res.EarlyFinish = res.EarlyStart == null ? null : finish;
            }
            var anchored = Activities.Where(act => act.Direction == Direction.Backward).SelectMany(act => Reach(act).Append(act)).ToHashSet();
            foreach (var act in Enumerable.Reverse(order))
            {
                var res = results[act];
                var finish = Earlier(act.CompulsoryFinish, act.TargetFinishLate);
                foreach (var con in OutOf(act))
                {
                    finish = Earlier(finish, FinishBound(con, results[con.SucceedingActivity].LateStart, results[con.SucceedingActivity].LateFinish));
                }
                if (finish == null && anchored.Contains(act))
                {
                    finish = Range.Finish;
                }
                res.LateFinish = Earlier(finish, finish == null ? null : Range.Finish);
                res.LateStart = CalendarOf(act).AddDate(res.LateFinish, -act.Duration);
                res.TotalFloat = res.LateStart == null || res.EarlyStart == null ? TimeSpan.MaxValue : res.LateStart.Value - res.EarlyStart.Value;
                var slacks = OutOf(act).Select(con => results[con.SucceedingActivity].EarlyStart - StartBound(con, res.EarlyStart, res.EarlyFinish))
                    .Where(slack => slack != null).ToList();
                res.FreeFloat = slacks.Any() ? slacks.Min() : res.TotalFloat == TimeSpan.MaxValue ? null : res.TotalFloat;
            }
        }

        internal DateTime TimeNow;
        private Workability open;

        /// <summary>
        /// The resource of the first breakable calendar requirement; without one all time is open.
        /// </summary>
        internal Workability CalendarOf(Activity activity)
        {
            var calendar = activity.Requirements?.FirstOrDefault(req => req.Resource.ResType == ResourceType.Calendar && req.Breakability == Breakability.Breakable);
            if (calendar != null)
            {
                return calendar.Resource.Workability;
            }
            if (open == null)
            {
                open = new Workability(Range);
                open.SetQty(Range.Start, Range.Finish, 1);
            }
            return open;
        }

        internal bool Valid(Constraint constraint)
        {
            return Activities.Contains(constraint.PrecedingActivity) && Activities.Contains(constraint.SucceedingActivity);
        }

        internal IEnumerable<Constraint> Into(Activity activity)
        {
            return Constraints.Where(con => con.SucceedingActivity == activity && Valid(con));
        }

        internal IEnumerable<Constraint> OutOf(Activity activity)
        {
            return Constraints.Where(con => con.PrecedingActivity == activity && Valid(con));
        }

        /// <summary>
        /// The activities reachable from one through at least one constraint.
        /// </summary>
        private HashSet<Activity> Reach(Activity from)
        {
            var reached = new HashSet<Activity>();
            var stack = new Stack<Activity>(new[] { from });
            while (stack.Count > 0)
            {
                foreach (var con in OutOf(stack.Pop()).Where(con => reached.Add(con.SucceedingActivity)))
                {
                    stack.Push(con.SucceedingActivity);
                }
            }
            return reached;
        }

        /// <summary>
        /// Predecessors first, ties by input order; activities on a cycle are left out.
        /// </summary>
        private List<Activity> TopologicalOrder()
        {
            var order = new List<Activity>();
            Activity next;
            while ((next = Activities.FirstOrDefault(act => !order.Contains(act) && Into(act).All(con => order.Contains(con.PrecedingActivity)))) != null)
            {
                order.Add(next);
            }
            return order;
        }

        /// <summary>
        /// The earliest start a constraint allows its successor, from the predecessor's dates and the lag.
        /// </summary>
        internal DateTime? StartBound(Constraint constraint, DateTime? precedingStart, DateTime? precedingFinish, TimeSpan? lag = null)
        {
            var type = constraint.ConstraintType;
            var date = Lag(constraint, type == ConstraintType.FS || type == ConstraintType.FF ? precedingFinish : precedingStart, lag ?? constraint.Duration);
            var successor = constraint.SucceedingActivity;
            return type == ConstraintType.FF || type == ConstraintType.SF ? CalendarOf(successor).AddDate(date, -successor.Duration) : date;
        }

        /// <summary>
        /// The latest finish a constraint allows its predecessor, from the successor's dates and the lag.
        /// </summary>
        internal DateTime? FinishBound(Constraint constraint, DateTime? succeedingStart, DateTime? succeedingFinish, TimeSpan? lag = null)
        {
            var type = constraint.ConstraintType;
            var date = Lag(constraint, type == ConstraintType.FF || type == ConstraintType.SF ? succeedingFinish : succeedingStart, -(lag ?? constraint.Duration));
            var preceding = constraint.PrecedingActivity;
            return type == ConstraintType.SS || type == ConstraintType.SF ? CalendarOf(preceding).AddDate(date, preceding.Duration) : date;
        }

        /// <summary>
        /// A lag counts on the constraint's calendar requirement, else in clock time.
        /// </summary>
        private static DateTime? Lag(Constraint constraint, DateTime? date, TimeSpan lag)
        {
            var calendar = constraint.Requirements?.FirstOrDefault()?.Resource.Workability;
            return calendar != null ? calendar.AddDate(date, lag) : date + lag;
        }

        /// <summary>
        /// The start of the first open slot at or after the date.
        /// </summary>
        internal static DateTime? PushOpen(Workability calendar, DateTime? date)
        {
            for (var index = date == null ? calendar.Length : Math.Max(calendar.CeilIndex(date.Value), 0); index < calendar.Length; index++)
            {
                if (calendar.Qty[index] > 0)
                {
                    return calendar.SlotStart(index);
                }
            }
            return null;
        }

        internal static DateTime? Later(DateTime? first, DateTime? second)
        {
            return first == null || second > first ? second : first;
        }

        internal static DateTime? Earlier(DateTime? first, DateTime? second)
        {
            return first == null || second < first ? second : first;
        }
    }

    public class KamuiSetupScheduler : KamuiScheduler
    {
        internal KamuiSetupManager SetupManager;

        public KamuiSetupScheduler(DateTime start, DateTime finish, TimeSpan timeUnit, bool stretchDelay, string licenseKey, string protectKey)
            : base(start, finish, timeUnit, stretchDelay, licenseKey, protectKey)
        {
        }

        internal KamuiSetupScheduler(DateTime start, DateTime finish, TimeSpan timeUnit, bool stretchDelay)
            : base(start, finish, timeUnit, stretchDelay)
        {
        }

        public void SetSetupManager(KamuiSetupManager setupManager) { SetupManager = setupManager; }
    }

    public class KamuiSoftLogicScheduler : KamuiScheduler
    {
        internal readonly bool Secure;

        public KamuiSoftLogicScheduler(DateTime start, DateTime finish, TimeSpan timeUnit, bool secure, bool stretchDelay, string licenseKey, string protectKey)
            : base(start, finish, timeUnit, stretchDelay, licenseKey, protectKey)
        {
        }

        internal KamuiSoftLogicScheduler(DateTime start, DateTime finish, TimeSpan timeUnit, bool secure, bool stretchDelay)
            : base(start, finish, timeUnit, stretchDelay)
        {
            Secure = secure;
        }
    }

    /// <summary>
    /// (preceding, succeeding, resource) → the setup activity between the two on that resource.
    /// </summary>
    public class KamuiSetupManager
    {
        internal readonly Func<Activity, Activity, Resource, Activity> Setup;

        public KamuiSetupManager(Func<Activity, Activity, Resource, Activity> setup) { Setup = setup; }
    }
}
