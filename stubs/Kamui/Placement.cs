// Stand-in for the scheduling engine the library is built on: serial placement of the analysed activities.
using System;
using System.Collections.Generic;
using System.Linq;
using ZalriTra.Kamui.Exceptions;
using Choice = (ZalriTra.Kamui.Requirement Requirement, ZalriTra.Kamui.Resource Resource, decimal QtyRatio, decimal DurationRatio);

namespace ZalriTra.Kamui
{
    public partial class KamuiScheduler
    {
        /// <summary>
        /// What one requirement takes at a candidate start: a resource, a quantity and the slots of its window.
        /// </summary>
        private class Use
        {
            internal Requirement Requirement;
            internal Resource Resource;
            internal decimal Qty;
            internal List<int> Slots;
        }

        /// <summary>
        /// An activity at one start, with the uses of its requirements and of its setups.
        /// </summary>
        private class Plan
        {
            internal DateTime Start;
            internal DateTime Finish;
            internal TimeSpan Work;
            internal List<Use> Uses = new List<Use>();
            internal List<Use> Setups = new List<Use>();
        }

        private Dictionary<Activity, Plan> placed;
        private Dictionary<(Activity, Activity, Resource), Activity> setups;
        private DateTime equalizeStart;
        private DateTime equalizeFinish;

        /// <summary>
        /// Places the analysed activities one by one in the comparison's order, as precedence allows,
        /// reading and consuming the resources' quantities in place.
        /// </summary>
        public void Schedule(Comparison<AnalyzedActivity> comparison, DateTime equalizeStart, DateTime equalizeFinish)
        {
            Activities.ForEach(CheckRules);
            this.equalizeStart = equalizeStart;
            this.equalizeFinish = equalizeFinish;
            placed = new Dictionary<Activity, Plan>();
            setups = new Dictionary<(Activity, Activity, Resource), Activity>();
            var done = new HashSet<Activity>();
            var scheduled = new List<ScheduledActivity>();
            var sorted = AnalyzedActivities.OrderBy(res => res, Comparer<AnalyzedActivity>.Create(comparison)).ToList();
            while (done.Count < sorted.Count)
            {
                var next = sorted.FirstOrDefault(res => !done.Contains(res.BaseActivity) && Needed(res).All(done.Contains))
                    ?? sorted.First(res => !done.Contains(res.BaseActivity));
                done.Add(next.BaseActivity);
                var result = Needed(next).Where(done.Contains).All(placed.ContainsKey) ? Place(next) : null;
                if (result != null)
                {
                    next.ScheduleOrder = scheduled.Count + 1;
                    scheduled.Add(result);
                }
            }
            ScheduledActivities = scheduled;
        }

        /// <summary>
        /// The input rules, checked before anything is consumed.
        /// </summary>
        private void CheckRules(Activity activity)
        {
            var requirements = activity.Requirements ?? new List<Requirement>();
            var skill = requirements.FirstOrDefault(req => IsSkill(req.Resource) && !Skills.Any(skl => skl.EquivalentResource == req.Resource));
            if (skill != null)
            {
                throw new SkillMasterNotFoundException(activity, skill);
            }
            var workContents = requirements.Count(req => req.Resource.ResType == ResourceType.WorkContents);
            if (workContents > 1)
            {
                throw new MultipleWorkContentsRequirementsException(activity);
            }
            if (workContents == 1 && requirements.Any(req => IsSkill(req.Resource)))
            {
                throw new SkillAndWorkContentsRequirementsException(activity);
            }
            if (workContents == 1 && requirements.Any(req => req.ProType == RequirementProfile.Regular))
            {
                throw new WorkContentsAndTotalRequirementException(activity);
            }
            if (workContents == 1 && (activity.MaximumSplits > 0 || activity.ShortestSplits != null))
            {
                throw new WorkContentsAndSplitException(activity);
            }
        }

        private static bool IsSkill(Resource resource)
        {
            return resource.ResType == ResourceType.Skill || resource.ResType == ResourceType.EqualizedSkill;
        }

        /// <summary>
        /// A forward activity waits for its predecessors, a backward one for its backward successors.
        /// </summary>
        private IEnumerable<Activity> Needed(AnalyzedActivity analyzed)
        {
            return analyzed.AnalyzedDirection == Direction.Backward
                ? OutOf(analyzed.BaseActivity).Select(con => con.SucceedingActivity).Where(act => act.Direction == Direction.Backward)
                : Into(analyzed.BaseActivity).Select(con => con.PrecedingActivity);
        }

        private ScheduledActivity Place(AnalyzedActivity analyzed)
        {
            var activity = analyzed.BaseActivity;
            var calendar = CalendarOf(activity);
            var backward = analyzed.AnalyzedDirection == Direction.Backward;
            var soft = this is KamuiSoftLogicScheduler;
            DateTime? after = TimeNow;
            var lateFinish = Earlier(activity.CompulsoryFinish, activity.TargetFinishLate);
            DateTime? lastStart = null;
            DateTime? firstFinish = null;
            var softConstraints = new List<Constraint>();
            foreach (var con in Into(activity).Where(con => placed.ContainsKey(con.PrecedingActivity)))
            {
                var preceding = placed[con.PrecedingActivity];
                after = Later(after, StartBound(con, preceding.Start, preceding.Finish));
                if (soft && !backward && con.MaxDuration != null)
                {
                    softConstraints.Add(con);
                    lastStart = Earlier(lastStart, StartBound(con, preceding.Start, preceding.Finish, con.MaxDuration));
                }
            }
            var earliest = Later(after, activity.TargetStartEarly);
            foreach (var con in OutOf(activity).Where(con => placed.ContainsKey(con.SucceedingActivity)))
            {
                var succeeding = placed[con.SucceedingActivity];
                lateFinish = Earlier(lateFinish, FinishBound(con, succeeding.Start, succeeding.Finish));
                if (soft && backward && con.MaxDuration != null)
                {
                    softConstraints.Add(con);
                    firstFinish = Later(firstFinish, FinishBound(con, succeeding.Start, succeeding.Finish, con.MaxDuration));
                }
            }
            var latestStart = calendar.AddDate(Earlier(Earlier(lateFinish, analyzed.LateFinish), Range.Finish), -activity.Duration);
            var precedence = backward
                ? (latestStart == null ? null : PushOpen(calendar, Later(Range.SlotStart(Range.ConvDate2Index(latestStart.Value)), after)))
                : PushOpen(calendar, earliest);
            if (precedence == null)
            {
                return null;
            }

            Plan plan = null;
            if (activity.CompulsoryStart != null || activity.CompulsoryFinish != null)
            {
                var start = activity.CompulsoryStart ?? calendar.AddDate(activity.CompulsoryFinish, -activity.Duration);
                plan = start == null ? null : Build(analyzed, start.Value, false) ?? Build(analyzed, start.Value, true);
            }
            else if (activity.LimitType != LimitType.TimeLimitOverload)
            {
                plan = Search(analyzed, precedence.Value, after, lastStart, firstFinish);
                if (plan == null && softConstraints.Any())
                {
                    if (((KamuiSoftLogicScheduler)this).Secure)
                    {
                        return Commit(analyzed, Build(analyzed, precedence.Value, true), precedence, lateFinish);
                    }
                    plan = Search(analyzed, precedence.Value, after, null, null);
                    foreach (var result in AnalyzedConstraints.Where(res => plan != null && softConstraints.Contains(res.BaseConstraint)))
                    {
                        result.Status = ConstraintStatus.DanglingProhibition;
                    }
                }
                if (plan == null && activity.LimitType == LimitType.ResourceLimitLogicStrict)
                {
                    return null;
                }
            }
            if (plan == null)
            {
                var closing = activity.CompulsoryFinish ?? activity.TargetFinishLate ?? ((Analyzed)analyzed).LateFinish ?? Range.Finish;
                var start = activity.OverloadPlacement == OverloadPlacement.Forward ? Later(calendar.AddDate(closing, -activity.Duration), precedence) : precedence;
                plan = Build(analyzed, start.Value, true);
            }
            return Commit(analyzed, plan, precedence, lateFinish);
        }

        /// <summary>
        /// Steps slot by slot away from the precedence position, never before the placed predecessors allow,
        /// and returns the first plan that fits.
        /// </summary>
        private Plan Search(AnalyzedActivity analyzed, DateTime precedence, DateTime? after, DateTime? lastStart, DateTime? firstFinish)
        {
            var calendar = CalendarOf(analyzed.BaseActivity);
            var step = analyzed.AnalyzedDirection == Direction.Backward ? -1 : 1;
            for (var index = Range.ConvDate2Index(precedence); index >= 0 && index < Range.Length && Range.SlotStart(index) >= after; index += step)
            {
                if (Range.SlotStart(index) > lastStart)
                {
                    return null;
                }
                if (calendar.Qty[index] <= 0 && analyzed.BaseActivity.Duration > TimeSpan.Zero)
                {
                    continue;
                }
                var plan = Build(analyzed, Range.SlotStart(index), false);
                if (plan != null && plan.Finish < firstFinish)
                {
                    return null;
                }
                if (plan != null && Fits(plan))
                {
                    return plan;
                }
            }
            return null;
        }

        /// <summary>
        /// The plan at a start: with own resources only, or choosing skill alternatives and alternate
        /// group resources, then setups. Null when the activity would run past the horizon.
        /// </summary>
        private Plan Build(AnalyzedActivity analyzed, DateTime start, bool own)
        {
            var activity = analyzed.BaseActivity;
            var requirements = (activity.Requirements ?? new List<Requirement>()).ToList();
            var chosen = new List<Choice>();
            decimal ratio = 1;
            var units = requirements.GroupBy(req => own || Criteria(req) == null ? req : req.AlternativeGroup.Core);
            foreach (var unit in units)
            {
                var options = Options(unit.ToList(), analyzed, start, own);
                var fitting = options.Where(opt => Fits(Uses(activity, start, Math.Max(ratio, opt.Max(alt => alt.DurationRatio)), opt)));
                if (!own && unit.Count() == 1 && Equalizes(unit.First(), start))
                {
                    fitting = fitting.OrderByDescending(opt => Remaining(activity, start, ratio, opt));
                }
                var pick = fitting.FirstOrDefault() ?? options.First();
                chosen.AddRange(pick);
                ratio = Math.Max(ratio, pick.Max(alt => alt.DurationRatio));
            }
            var plan = new Plan { Start = start, Work = Scale(activity.Duration, ratio), Uses = Uses(activity, start, ratio, chosen) };
            var finish = CalendarOf(activity).AddDate(start, plan.Work);
            if (finish == null || plan.Uses.Any(use => use.Slots == null))
            {
                return null;
            }
            plan.Finish = finish.Value;
            if (!own && this is KamuiSetupScheduler setupScheduler && setupScheduler.SetupManager != null)
            {
                AddSetups(setupScheduler.SetupManager, analyzed, plan);
            }
            return plan;
        }

        /// <summary>
        /// The resources a unit of requirements may take, in the order they are tried: a skill's own
        /// resource, then its alternatives by priority; an alternate group's common resources.
        /// </summary>
        private List<List<Choice>> Options(List<Requirement> unit, AnalyzedActivity analyzed, DateTime start, bool own)
        {
            var ownOption = new List<Choice>(unit.Select(req => (req, req.Resource, 1m, 1m)));
            var criteria = own ? null : Criteria(unit.First());
            if (criteria != null)
            {
                var resources = criteria.Resources.AsEnumerable();
                for (var group = unit.First().AlternativeGroup; group.Type == AlternativeGroupType.Within && group.Parent != null; group = group.Parent)
                {
                    if (AlternativeGroupDictionary.TryGetValue(group.Parent.Core, out var parent))
                    {
                        resources = resources.Intersect(parent.Resources);
                    }
                }
                return resources.Select(res => unit.Select(req =>
                {
                    var alternative = SkillOf(req.Resource)?.Alternatives.FirstOrDefault(alt => alt.Resource == res);
                    return (req, res, alternative?.QtyRatio ?? 1m, alternative?.DurationRatio ?? 1m);
                }).ToList()).ToList();
            }
            var requirement = unit.First();
            var options = new List<List<Choice>> { ownOption };
            var pattern = SkillOf(requirement.Resource)?.AlternativePattern ?? analyzed.BaseActivity.AlternativePattern;
            var forward = analyzed.AnalyzedDirection != Direction.Backward;
            var alternate = pattern == AlternativePattern.Alternative
                || pattern == AlternativePattern.ForwardAlternativeBackwardDelay && forward
                || pattern == AlternativePattern.BackwardAlternativeForwardDelay && !forward
                || Equalizes(requirement, start);
            if (!own && alternate && IsSkill(requirement.Resource))
            {
                options.AddRange(SkillOf(requirement.Resource).Alternatives.OrderBy(alt => alt.Priority)
                    .Select(alt => new List<Choice> { (requirement, alt.Resource, alt.QtyRatio, alt.DurationRatio) }));
            }
            return options;
        }

        /// <summary>
        /// Inside the equalize window an EqualizedSkill requirement takes the fitting resource with the most remaining quantity.
        /// </summary>
        private bool Equalizes(Requirement requirement, DateTime start)
        {
            return requirement.Resource.ResType == ResourceType.EqualizedSkill && start >= equalizeStart && start < equalizeFinish;
        }

        private AlternativeGroupCriteria Criteria(Requirement requirement)
        {
            AlternativeGroupCriteria criteria = null;
            return requirement.AlternativeGroup != null && AlternativeGroupDictionary != null
                && AlternativeGroupDictionary.TryGetValue(requirement.AlternativeGroup.Core, out criteria) && criteria.Resources.Any() ? criteria : null;
        }

        private Skill SkillOf(Resource resource)
        {
            return Skills.FirstOrDefault(skl => skl.EquivalentResource == resource);
        }

        /// <summary>
        /// Each requirement's window, [start + Leadr, + (Dur ?? Duration − Leadr)), in the activity's working slots.
        /// </summary>
        private List<Use> Uses(Activity activity, DateTime start, decimal ratio, IEnumerable<Choice> chosen)
        {
            var unit = Range.TimeUnit.Ticks;
            var uses = new List<Use>();
            foreach (var (req, res, qtyRatio, durationRatio) in chosen)
            {
                var length = req.Dur == null ? Scale(activity.Duration, ratio) - req.Leadr : Scale(req.Dur.Value, durationRatio);
                var used = res == req.Resource && qtyRatio == 1 && durationRatio == 1 ? req
                    : new Requirement(req) { Resource = res, Qty = req.Qty * qtyRatio, Dur = req.Dur == null ? null : Scale(req.Dur.Value, durationRatio) };
                var from = (int)(req.Leadr.Ticks / unit);
                var to = (int)(((req.Leadr + length).Ticks + unit - 1) / unit);
                uses.Add(new Use { Requirement = used, Resource = res, Qty = used.Qty, Slots = WorkingSlots(CalendarOf(activity), start, to)?.Skip(from).ToList() });
            }
            return uses;
        }

        /// <summary>
        /// The first open slots of the calendar from the start, or null when the horizon ends first.
        /// </summary>
        private static List<int> WorkingSlots(Workability calendar, DateTime start, int count)
        {
            var slots = new List<int>();
            for (var index = calendar.ConvDate2Index(start); slots.Count < count; index++)
            {
                if (index >= calendar.Length)
                {
                    return null;
                }
                if (calendar.Qty[index] > 0)
                {
                    slots.Add(index);
                }
            }
            return slots;
        }

        private static TimeSpan Scale(TimeSpan span, decimal ratio)
        {
            return TimeSpan.FromTicks((long)(span.Ticks * ratio));
        }

        private decimal Remaining(Activity activity, DateTime start, decimal ratio, List<Choice> option)
        {
            return Uses(activity, start, ratio, option).Sum(use => use.Slots.Sum(index => use.Resource.Workability.Qty[index]));
        }

        /// <summary>
        /// Before a resource's next activity comes the setup that the delegate gives for it and the
        /// activity placed last on that resource; it takes the working slots just before the start.
        /// </summary>
        private void AddSetups(KamuiSetupManager manager, AnalyzedActivity analyzed, Plan plan)
        {
            var activity = analyzed.BaseActivity;
            foreach (var resource in plan.Uses.Select(use => use.Resource).Where(res => res.ResType != ResourceType.Calendar).Distinct())
            {
                var preceding = placed.Where(pla => pla.Value.Uses.Any(use => use.Resource == resource) && pla.Value.Finish <= plan.Start)
                    .OrderBy(pla => pla.Value.Finish).Select(pla => pla.Key).LastOrDefault();
                if (preceding == null)
                {
                    continue;
                }
                if (!setups.TryGetValue((preceding, activity, resource), out var setup))
                {
                    setups[(preceding, activity, resource)] = setup = manager.Setup(preceding, activity, resource);
                }
                if (setup == null || setup.Duration == TimeSpan.Zero)
                {
                    continue;
                }
                var calendar = CalendarOf(activity);
                var count = (int)((setup.Duration.Ticks + Range.TimeUnit.Ticks - 1) / Range.TimeUnit.Ticks);
                var slots = new List<int>();
                for (var index = calendar.ConvDate2Index(plan.Start) - 1; index >= 0 && slots.Count < count; index--)
                {
                    if (calendar.Qty[index] > 0)
                    {
                        slots.Insert(0, index);
                    }
                }
                var fits = slots.Count == count && Range.SlotStart(slots[0]) >= placed[preceding].Finish;
                plan.Setups.AddRange((setup.Requirements ?? new List<Requirement>()).Select(req => new Use { Requirement = req, Resource = req.Resource, Qty = req.Qty, Slots = fits ? slots : null }));
            }
        }

        /// <summary>
        /// Whether every use fits: calendars open, non-breakable windows unbroken, and quantities
        /// enough for the demands of all uses together.
        /// </summary>
        private bool Fits(Plan plan)
        {
            return Fits(plan.Uses.Concat(plan.Setups).ToList());
        }

        private bool Fits(List<Use> uses)
        {
            if (uses.Any(use => use.Slots == null
                || use.Requirement.Breakability == Breakability.NonBreakable && use.Slots.Any() && use.Slots.Last() - use.Slots.First() != use.Slots.Count - 1
                || use.Resource.ResType == ResourceType.Calendar && use.Slots.Any(index => use.Resource.Workability.Qty[index] <= 0)))
            {
                return false;
            }
            return Demands(uses).GroupBy(dem => (dem.Resource, dem.Index)).All(grp => grp.Key.Resource.Workability.Qty[grp.Key.Index] >= grp.Sum(dem => dem.Qty));
        }

        /// <summary>
        /// Activity profile demands the quantity in every slot of the window, Regular once in its first
        /// slot; a consumable keeps what it gives up from that slot onward.
        /// </summary>
        private IEnumerable<(Resource Resource, int Index, decimal Qty)> Demands(IEnumerable<Use> uses)
        {
            foreach (var use in uses.Where(use => use.Resource.ResType != ResourceType.Calendar))
            {
                foreach (var slot in use.Requirement.ProType == RequirementProfile.Regular ? use.Slots.Take(1) : use.Slots)
                {
                    for (var index = slot; index < (use.Resource.ResType == ResourceType.Consumable ? Range.Length : slot + 1); index++)
                    {
                        yield return (use.Resource, index, use.Qty);
                    }
                }
            }
        }

        private ScheduledActivity Commit(AnalyzedActivity analyzed, Plan plan, DateTime? precedence, DateTime? lateFinish)
        {
            if (plan == null)
            {
                return null;
            }
            var fits = Fits(plan);
            foreach (var (resource, index, qty) in Demands(plan.Uses.Concat(fits ? plan.Setups : new List<Use>())).ToList())
            {
                resource.Workability.Qty[index] -= qty;
            }
            placed[analyzed.BaseActivity] = plan;
            return new ScheduledActivity
            {
                BaseActivity = analyzed,
                ScheduledStart = plan.Start,
                ScheduledFinish = plan.Finish,
                ScheduledDuration = plan.Work,
                ScheduledEarlyStart = precedence,
                ScheduledLateFinish = lateFinish,
                Status = fits ? ScheduleStatus.Scheduled : ScheduleStatus.Overloaded,
                Requirements = plan.Uses.Select(use => use.Requirement).ToList(),
            };
        }
    }
}
