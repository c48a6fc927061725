/*
 * Runs one scheduling pass over the public resources, skills, activities and constraints, and
 * writes results back onto them. The inputs are wrapped in chain objects, each fixed-interval
 * group is merged into a single group activity, the result is handed to a Kamui engine picked from
 * the configured features, and analysis and scheduling results are copied back. Run fixes the
 * order of steps. ReadFromInterface builds the chain lists and the lookup dictionaries that later
 * steps share, and CheckErrors must run before SetKamuiScheduler because it can turn on
 * SoftLogicScheduler. A loop check runs before and after fixed-interval joining. Cost methods sum
 * workability quantities and requirement loads over activity and generic resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalriTra.Kamui.Exceptions;
using ZalriTra.Kamui.Sayaka.Exceptions;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka {

	public class Scheduler : SayakaBase {

		/// <summary>
		/// Engine instance created by SetKamuiScheduler and replaced on every Run; loop checks,
		/// conversion and scheduling all go through it.
		/// </summary>
		protected KamuiScheduler Kamui { get; set; }
		/// <summary>
		/// Rebuilt by ReadFromInterface. JoinFixedIntervalActivities appends group activities here,
		/// and Original members stay in the list alongside them.
		/// </summary>
		private IList<ActivityChain> ActivityChains { get; set; } = new List<ActivityChain>();
		/// <summary>
		/// Rebuilt by ReadFromInterface, then edited in place: JoinFixedIntervalActivities adds
		/// converted copies and removes NonUse entries, and SetActivityDirection may remove
		/// direction-cut constraints.
		/// </summary>
		private IList<ConstraintChain> ConstraintChains { get; set; } = new List<ConstraintChain>();
		private IList<ResourceChain> ResourceChains { get; set; } = new List<ResourceChain>();
		private IList<SkillChain> SkillChains { get; set; } = new List<SkillChain>();
		/// <summary>
		/// Workability spanning the whole scheduling time range, returned by GetCalendarWorkability
		/// when a calendar has no usable chain.
		/// </summary>
		private ContinuousCalendarResourceChain ContinuousCalendar { get; set; }
		/// <summary>
		/// Holds only ResourceCalendar chains with a non-null Calendar; ToDictionary throws if two
		/// chains share a calendar.
		/// </summary>
		private IDictionary<ICalendar, ResourceChain> CalendarDictionary { get; set; }
		/// <summary>
		/// Translates user resources into their chains for alternate-group criteria and setup
		/// requirements; the indexer throws for a resource without a chain.
		/// </summary>
		private IDictionary<IResource, ResourceChain> resourceChainDictionary;

		public override ResultCode Run(ScheduleDirection scheduleDirection, LimitPattern limitPattern,
			AlternativeMethod alternativeMethod, DateTime start, DateTime finish, TimeSpan timeUnit, DateTime timeNow,
			Comparison<IActivityPrioritization> comparison = null, DateTime? equalizeStart = null, DateTime? equalizeFinish = null, bool secure = false, bool stretchDelay = true) {
			// SchedulingSpan must exist before ContinuousCalendar and ReadFromInterface, which
			// both read its TimeRange.
			SchedulingSpan = new SchedulingSpan(start, finish, timeUnit, timeNow);
			ContinuousCalendar = new ContinuousCalendarResourceChain(SchedulingSpan.TimeRange);
			ReadFromInterface(limitPattern, alternativeMethod, scheduleDirection);
			// Runs before engine construction because it sets SoftLogicScheduler when any
			// constraint has a MaxDuration, which selects the soft-logic engine.
			var result = CheckErrors();
			SetKamuiScheduler(start, finish, timeUnit, secure, stretchDelay);
			// First loop check, on the ungrouped chains: it throws LoopException on a loop and
			// otherwise clears the engine's data so conversion starts empty.
			result |= LoopCheck(Kamui);
			// Must precede direction handling and conversion, since it adds group activities and
			// converted constraints and removes NonUse ones.
			JoinFixedIntervalActivities(true);
			SetActivityDirection(scheduleDirection, limitPattern);
			ConvertSayakaDataToKamui(Kamui);
			Kamui.AlternativeGroupDictionary = GenerateAlternateGroupDictionary();
			// Second loop check, on the grouped data that the engine will actually schedule; true
			// means no loop was found.
			if (Kamui.LoopCheck()) {
				Kamui.Analyze(timeNow);
				if (comparison == null) {
					// Default order is ascending Priority.
					comparison = (x, y) => {
						return x.Priority.CompareTo(y.Priority);
					};
				}
				
				try {
					// Set before the comparer below creates ActivityPrioritization instances.
					ActivityPrioritization.SetTimeSpan(timeUnit);
					// The engine compares raw activities, so each one is wrapped before the
					// caller's comparison runs; the equalize window defaults to timeNow through
					// finish.
					Kamui.Schedule(
						(x, y) => comparison(new ActivityPrioritization(x), new ActivityPrioritization(y)),
						equalizeStart ?? timeNow, equalizeFinish ?? finish);
				}
				catch (KamuiException e) {
					// Result copying below is reached only if this handler returns instead of
					// throwing.
					SayakaApplicationException.HandleKamuiException(e, ActivityChains, ResourceChains);
				}

				// Must run before SetScheduleResults, which calls SetSchedulingResults on the
				// ActivityResult objects created here.
				SetAnalyzeResultsToActivities(Kamui.AnalyzedActivities);
				result |= SetAnalyzeResultsToConstraints(Kamui.AnalyzedConstraints);
				SetScheduleResults(Kamui);
			}
			else {
				// Results are copied even on a loop so that the constraints now in Loop status can
				// be collected into the exception.
				SetAnalyzeResultsToActivities(Kamui.AnalyzedActivities);
				result |= SetAnalyzeResultsToConstraints(Kamui.AnalyzedConstraints);
				throw new LoopException(Constraints.Where(con => con.ConstraintResult.Status == ConstraintStatus.Loop));
			}
			return result;
		}

		/// <summary>
		/// SetupManager takes precedence over soft logic, and only the soft-logic engine receives
		/// secure; license failures are rethrown as LicenseNotFoundException.
		/// </summary>
		protected virtual void SetKamuiScheduler(DateTime start, DateTime finish, TimeSpan timeUnit, bool secure, bool stretchDelay) {
			try {
				if (SetupManager != null) {
					Kamui = new KamuiSetupScheduler(start, finish, timeUnit, stretchDelay, LicenseKey, ProtectKey);
				}
				else if (SoftLogicScheduler) {
					Kamui = new KamuiSoftLogicScheduler(start, finish, timeUnit, secure, stretchDelay, LicenseKey, ProtectKey);
				}
				else {
					Kamui = new KamuiScheduler(start, finish, timeUnit, stretchDelay, LicenseKey, ProtectKey);
				}
			}
			catch (LicenseException e) {
				throw new LicenseNotFoundException(e.Message, e);
			}
		}

		/// <summary>
		/// For each alternate group among skill requirements, intersects the alternatives of every
		/// skill in the group. Example: S1 has alternatives R1, R2, R3 and S2 has R2, R3, R4, so
		/// the group's criteria list R2 and R3. Resources that are not skills are ignored, a group
		/// with no matching skills gets empty criteria, and when there are no requirements an empty
		/// dictionary is returned.
		/// </summary>
		private IDictionary<object, AlternativeGroupCriteria> GenerateAlternateGroupDictionary() {
			if (ActivityRequirements != null) {
				var reqList = ActivityRequirements
					.Where(req => req.AlternateGroup != null &&
					(req.Resource.ResType == ResType.Skill || req.Resource.ResType == ResType.EqualizedSkill));
				if (reqList.Any()) {
					var alternateGroupLookup =
						reqList.ToLookup(req => req.AlternateGroup);
					// Throws if two skills share an EquivalentResource.
					var skillDictionary = Skills.ToDictionary(skl => skl.EquivalentResource);

					var alternateGroupCriteriaDictionary = new Dictionary<object, AlternativeGroupCriteria>();
					foreach (var alternateGroup in alternateGroupLookup) {
						var resources = alternateGroup.Select(req => req.Resource).Distinct();
						IEnumerable<IResource> alternativeResources = null;
						foreach (var resource in resources) {
							ISkill skill;
							if (skillDictionary.TryGetValue(resource, out skill)) {
								var alternatives = skill.Alternatives
									.Select(alt => alt.Resource);
								if (alternativeResources == null) {
									alternativeResources = alternatives;
								}
								else {
									// Intersect is deferred, so the chained intersections are
									// evaluated only by ToList when the criteria are built.
									alternativeResources = alternativeResources.Intersect(alternatives);
								}
							}
						}
						alternateGroupCriteriaDictionary.Add(
							alternateGroup.Key,
							new AlternativeGroupCriteria(
								(alternativeResources ?? Enumerable.Empty<IResource>()).Select<IResource, Resource>(res => resourceChainDictionary[res]).ToList()));
					}
					return alternateGroupCriteriaDictionary;
				}
			}
			return new Dictionary<object, AlternativeGroupCriteria>();
		}

		private void JoinFixedIntervalActivities(bool pathPriority) {
			var addList = new List<ActivityChain>();
			var addConstraintList = new List<ConstraintChain>();

			// Flags are reset first so that every later step classifies chains from a known
			// starting state.
			foreach (var activity in ActivityChains) {
				activity.InitializeConvertFlag();
			}
			foreach (var constraint in ConstraintChains) {
				constraint.InitializeConvertFlag();
			}

			// One FixedIntervalGroup per distinct non-empty id; later steps skip activities whose
			// id is not a key here.
			var groupDictionary = ConstraintChains.Select(cons => cons.FixedIntervalId)
				.Where(id => !string.IsNullOrEmpty(id)).Distinct().ToDictionary(id => id, id => new FixedIntervalGroup(id));

			foreach (var constraint in ConstraintChains.Where(con => !string.IsNullOrEmpty(con.FixedIntervalId)).OrderBy(con => con.FixedIntervalId)) {
				try {
					constraint.SetOriginalAlsoToActivities();
				}
				catch (FixedIntervalInnerException ex) {
					var message = "固定間隔制約IDが連続して設定されています。ID:" + ex.FixedIntervalActivity.FixedIntervalId + Environment.NewLine + constraint.FixedIntervalId;
					HandleFixedIntervalExceptions(new[] { ex.FixedIntervalActivity.FixedIntervalId, constraint.FixedIntervalId },
						new[] { constraint.BasePrecedingActivity.FixedIntervalId, constraint.FixedIntervalId, constraint.BaseSucceedingActivity.FixedIntervalId }, message);
					return;
				}
			}

			// 前側の固定activityしか持たないAlsoは、後側のconstratin（固定間隔でないconstraint）を予め、前側にSetAlsoしておく
			// 前側の固定activityを作ったときに、総数（制約数）が定まるように
			foreach (var constraint in ConstraintChains.Where(con => con.BasePrecedingActivity.ConvertFlag == ConvertFlag.Original
				|| con.BaseSucceedingActivity.ConvertFlag == ConvertFlag.Original)) {
				constraint.SetOriginal();
			}

			// Marks each fixed-interval constraint's preceding activity as a possible head and its
			// succeeding activity as a possible tail.
			foreach (var constraint in ConstraintChains.Where(con => !string.IsNullOrEmpty(con.FixedIntervalId)).OrderBy(cons => cons.FixedIntervalId)) {
				constraint.BasePrecedingActivity.TrySetHead();
				constraint.BaseSucceedingActivity.TrySetTail();
			}
			// 固定間隔先頭Activityに後続CosntraintChainのCompulsory等が入るため、GroupPosition設定を分ける

			// Groupへの総数が違ったら（たぶん、同一グループへの流入、グループからの流出は無し）エラー
			var errGrp = ActivityChains.Where(act => act.ConvertFlag == ConvertFlag.Original &&
				(act.GroupPosition == PositionInGroup.Head || act.GroupPosition == PositionInGroup.Tail)).ToLookup(act => act.FixedIntervalId).FirstOrDefault(grp => grp.Count() > 2);
			if (errGrp != null) {
				var message = errGrp.Count(act => act.GroupPosition == PositionInGroup.Head) ==
					errGrp.Count(act => act.GroupPosition == PositionInGroup.Tail) ? "固定間隔制約IDが重複して設定されています。ID:" : "固定間隔制約コンストレイントが分岐しています。ID:";
				HandleFixedIntervalExceptions(new[] { errGrp.Key },
					new[] { errGrp.Key }, message + errGrp.Key);
			}

			// The group takes its start-side settings from the head activity and its finish-side
			// settings from the tail.
			foreach (var activity in ActivityChains.Where(act => !string.IsNullOrEmpty(act.FixedIntervalId)).OrderBy(act => act.FixedIntervalId)) {
				FixedIntervalGroup group;
				if (groupDictionary.TryGetValue(activity.FixedIntervalId, out group)) {
					if (activity.GroupPosition == PositionInGroup.Head) {
						group.CompulsoryStart = activity.CompulsoryStart;
						group.TargetStartEarly = activity.TargetStartEarly;
						group.Priority = activity.Priority;
						group.StartLimit = activity.StartLimit;
						group.IsBottleneck = activity.IsBottleneck;
					}
					else if (activity.GroupPosition == PositionInGroup.Tail) {
						group.CompulsoryFinish = activity.CompulsoryFinish;
						group.TargetFinishLate = activity.TargetFinishLate;
					}
				}
			}

			// Having both a compulsory start on the head and a compulsory finish on the tail is
			// rejected.
			var doubleDesiredGroup = groupDictionary.Values.FirstOrDefault(grp => grp.CompulsoryStart.HasValue
				&& grp.CompulsoryFinish.HasValue);

			if (doubleDesiredGroup != null) {
				var message = "同一固定間隔グループの先頭アクティビティに強制開始日があり、かつ、終端アクティビティに強制終了日があります。固定間隔制約ID:" + doubleDesiredGroup.Id;
				HandleFixedIntervalExceptions(new[] { doubleDesiredGroup.Id },
					new[] { doubleDesiredGroup.Id }, message);
			}

			// Keyed by BasePrecedingActivity, so ToDictionary throws if one activity precedes two
			// Original fixed-interval constraints.
			var constraintPrecedingDictionary = ConstraintChains
				.Where(cons => !string.IsNullOrEmpty(cons.FixedIntervalId) && cons.PrecedingActivity != null && cons.ConvertFlag == ConvertFlag.Original)
				.ToDictionary(cons => cons.BasePrecedingActivity);

			// From each head, SuccessorConstraint walks the chain and records every member's
			// offset from the group start.
			foreach (var activity in ActivityChains.OrderBy(act => act.FixedIntervalId)) {
				if (!string.IsNullOrEmpty(activity.FixedIntervalId)
					&& activity.GroupPosition == PositionInGroup.Head) {
					SuccessorConstraint(activity, TimeSpan.Zero, constraintPrecedingDictionary);
				}
			}

			// Keyed on the current preceding activity, so the constraints leaving a tail can be
			// copied onto its group.
			var downstreamConstraintDictionary = ConstraintChains.ToLookup(constraint => constraint.PrecedingActivity).ToDictionary(group => group.Key);
			foreach (var lastActivity in ActivityChains.Where(act => act.GroupPosition == PositionInGroup.Tail)) {
				FixedIntervalGroup group;
				if (groupDictionary.TryGetValue(lastActivity.FixedIntervalId, out group)) {
					// The tail is the point where each group activity is created; outgoing
					// constraints are copied with the group on the preceding side.
					var groupActivity = new ActivityChain(lastActivity, group);
					group.FixedIntervalActivity = groupActivity;
					addList.Add(groupActivity);

					if (downstreamConstraintDictionary.TryGetValue(lastActivity, out var constraints)) {
						foreach (var constraint in constraints) {
							addConstraintList.Add(new ConstraintChain(constraint, group, true));
						}
					}
				}
			}

			var upstreamConstraintDictionary = ConstraintChains.ToLookup(constraint => constraint.SucceedingActivity)
				.ToDictionary(group => group.Key);
			// All Original members move their requirements onto the group activity, while only the
			// head's incoming constraints are copied.
			foreach (ActivityChain originalActivity in ActivityChains.Where(act => act.ConvertFlag == ConvertFlag.Original)) {
				FixedIntervalGroup group;
				if (groupDictionary.TryGetValue(originalActivity.FixedIntervalId, out group)) {
					foreach (RequirementChain requirement in originalActivity.Requirements) {
						group.FixedIntervalActivity.AddRequirement(
							new ActivityRequirementChain(group, originalActivity, requirement));
					}
					// Requiremetsだけ付け替える→Original生存
					// Constraint、Activityは複製『し』、追加
					if (originalActivity.GroupPosition == PositionInGroup.Head && upstreamConstraintDictionary.TryGetValue(originalActivity, out var constraints)) {
						foreach (var constraint in constraints) {
							addConstraintList.Add(new ConstraintChain(constraint, group, false));
						}
					}
				}
			}

			foreach (var activity in addList) {
				// Copies are added rather than the addList instances, which is why the next loop
				// re-points each group to the Converted activity now in the list.
				ActivityChains.Add(new ActivityChain(activity));
			}
			foreach (var constraint in addConstraintList) {
				ConstraintChains.Add(new ConstraintChain(constraint, ConvertFlag.Converted));
			}
			var fixedActivities = ActivityChains.Where(act => !string.IsNullOrEmpty(act.FixedIntervalId)).ToList();
			foreach (var activity in fixedActivities.Where(act => act.ConvertFlag == ConvertFlag.Converted)) {
				FixedIntervalGroup group;
				if (groupDictionary.TryGetValue(activity.FixedIntervalId, out group)) {
					group.FixedIntervalActivity = activity;
				}
			}

			// Originals point to their group activity; result copying later uses this link to
			// derive member results.
			foreach (var activity in fixedActivities.Where(act => act.ConvertFlag == ConvertFlag.Original)) {
				FixedIntervalGroup group;
				if (groupDictionary.TryGetValue(activity.FixedIntervalId, out group)) {
					activity.ConvertedActivity = group.FixedIntervalActivity;
				}
			}

			// Group ends of converted constraints are now retargeted to the group activity stored
			// in the list.
			foreach (var cons in ConstraintChains) {
				FixedIntervalGroup group;
				if (cons.ConvertFlag == ConvertFlag.Converted && !string.IsNullOrEmpty(cons.FixedIntervalId)) {
					if (groupDictionary.TryGetValue(cons.FixedIntervalId, out group)) {
						if (cons.IsPrecedingGroup) {
							cons.PrecedingActivity = group.FixedIntervalActivity;
						}
						if (cons.IsSucceedingGroup) {
							cons.SucceedingActivity = group.FixedIntervalActivity;
						}
					}
				}
			}

			foreach (var constraint in ConstraintChains) {
				// 固定間隔 →　単独間隔
				if (constraint.IsPrecedingGroup && !constraint.IsSucceedingGroup
					&& constraint.BaseSucceedingActivity.GroupPosition == PositionInGroup.Head) {
					foreach (var fix in groupDictionary.Values.Where(fix => fix.Id == constraint.BaseSucceedingActivity.FixedIntervalId)) {
						constraint.SucceedingActivity = fix.FixedIntervalActivity;
					}
				}
				// 単独間隔 → 固定間隔
				if (!constraint.IsPrecedingGroup && constraint.IsSucceedingGroup
					&& constraint.BasePrecedingActivity.GroupPosition == PositionInGroup.Tail) {
					foreach (var fix in groupDictionary.Values.Where(fix => fix.Id == constraint.BasePrecedingActivity.FixedIntervalId)) {
						constraint.PrecedingActivity = fix.FixedIntervalActivity;
					}
				}
			}

			// Only adjacent Converted constraints are compared, so within a run judged to share
			// endpoints the first is kept and the rest are marked NonUse; the order of
			// ConstraintChains matters here.
			int differentialCount = 0;
			ActivityChain preBase = null;
			ActivityChain postBase = null;
			foreach (var constraint in ConstraintChains.Where(cons => cons.ConvertFlag == ConvertFlag.Converted)) {
				if (constraint.PrecedingActivity != preBase || constraint.SucceedingActivity != postBase) {
					differentialCount = 0;
					preBase = constraint.BasePrecedingActivity;
					postBase = constraint.BaseSucceedingActivity;
				}
				differentialCount++;
				if (differentialCount > 1) {
					constraint.SetNoUseToConvertFlag();
				}
			}
			// ToList is used so that removing items does not alter the sequence being enumerated.
			foreach (var constraint in
				ConstraintChains.Where(cons => cons.ConvertFlag == ConvertFlag.NonUse).ToList()) {
				ConstraintChains.Remove(constraint);
			}
		}

		/// <summary>
		/// Always throws, listing base constraints and base activities whose FixedIntervalId
		/// matches any given id.
		/// </summary>
		private void HandleFixedIntervalExceptions(string[] errorConstraintIds, string[] errorActivityIds, string message) {
			var exceptionConstraints = ConstraintChains.Where(con => errorConstraintIds.Contains(con.FixedIntervalId))
				.Select(con => con.BaseConstraint);
			var activities = ActivityChains.Where(act => errorActivityIds.Contains(act.FixedIntervalId))
				.Select(act => act.BaseActivity);
			throw new FixedIntervalException(exceptionConstraints.ToList(), activities.ToList(), message);
		}

		/// <summary>
		/// Recursively assigns offsets from the group head. Example: a 2h head, a 30m constraint
		/// and a next member give offsets of 0 for the head, 2h for the constraint and 2h30m for
		/// the member. Recursion stops at the first activity without a qualifying Original
		/// fixed-interval constraint.
		/// </summary>
		private void SuccessorConstraint(ActivityChain activityChain, TimeSpan leadTime,
			IDictionary<ActivityChain, ConstraintChain> constraintPrecedingDictionary) {
			if (activityChain.ConvertFlag == ConvertFlag.Original) {
				activityChain.FixedIntervalDuration = leadTime;
				leadTime += activityChain.Duration;
			}

			ConstraintChain constraint;
			if (constraintPrecedingDictionary.TryGetValue(activityChain, out constraint)
				&& constraint.PrecedingActivity == activityChain
				&& constraint.ConvertFlag == ConvertFlag.Original
				&& constraint.FixedIntervalId != null && constraint.FixedIntervalId != "") {
				constraint.FixedIntervalDuration = leadTime;
				leadTime += constraint.Duration;
				SuccessorConstraint(constraint.BaseSucceedingActivity, leadTime, constraintPrecedingDictionary);
			}
		}

		private void SetActivityDirection(ScheduleDirection scheduleDirection, LimitPattern limitPattern) {
			// Constraints running from a Forward activity to a Backward one are removed and their
			// base constraints are marked VoidDirection; ToList allows removal during the loop.
			if (scheduleDirection == ScheduleDirection.ActivityDirectionCut) {
				foreach (var constraint in ConstraintChains
					.Where(cons => cons.PrecedingActivity.Direction == Direction.Forward &&
						cons.SucceedingActivity.Direction == Direction.Backward).ToList()) {
					constraint.BaseConstraint.ConstraintResult = new ConstraintResult(ConstraintStatus.VoidDirection);
					ConstraintChains.Remove(constraint);
				}
				return;
			}
			else if (scheduleDirection == ScheduleDirection.BottleneckForward || scheduleDirection == ScheduleDirection.BottleneckBackward) {

				var succeedingConstraintGroup = ConstraintChains.ToLookup(con => con.PrecedingActivity)
					.ToDictionary(grp => grp.Key);
				var precedingConstraintGroup = ConstraintChains.ToLookup(con => con.SucceedingActivity)
					.ToDictionary(grp => grp.Key);
				// Each bottleneck activity propagates its direction outward: forward to its
				// successors and backward to its predecessors, using the two lookups built above.
				foreach (var activity in ActivityChains.Where(act => act.IsBottleneck)) {
					activity.SetForwardToSucceeders(succeedingConstraintGroup, limitPattern);
					activity.SetBackwardToPreceders(precedingConstraintGroup, limitPattern);
				}
			}
			return;
		}
		private void ConvertSayakaDataToKamui(KamuiScheduler scheduler) {
			scheduler.SetResources(new List<Resource>(ResourceChains));

			// Original members are represented by their group activity, and NonUse entries are
			// excluded, so constraints dropped as duplicates never reach the engine.
			var activityAndGroupList = new List<Activity>(ActivityChains.Where(act => act.ConvertFlag == ConvertFlag.NonConvert || act.ConvertFlag == ConvertFlag.Converted));
			scheduler.SetActivities(activityAndGroupList);

			// Constraints with an empty id also form a group under the empty key, and the check
			// below skips that group.
			var constraintGroupDictionary = ConstraintChains.Where(constraint => constraint.FixedIntervalId != null).ToLookup(constraint => constraint.FixedIntervalId)
				.ToDictionary(group => group.Key);
			foreach (ActivityChain activityAndGroup in activityAndGroupList) {
				var fixedIntervalGroupId = activityAndGroup.FixedIntervalId;
				IGrouping<string, ConstraintChain> constraints;
				if (fixedIntervalGroupId != null && fixedIntervalGroupId != "" && constraintGroupDictionary.TryGetValue(fixedIntervalGroupId, out constraints)) {
					foreach (var constraint in constraints) {
						if (constraint.IsPrecedingGroup) {
							constraint.PrecedingActivity = activityAndGroup;
						}

						if (constraint.IsSucceedingGroup) {
							constraint.SucceedingActivity = activityAndGroup;
						}
					}
				}
			}
			// The constraints filter matches the activities filter, so Original and NonUse
			// constraints are left out.
			scheduler.SetConstraints(new List<Constraint>(ConstraintChains.Where(con => con.ConvertFlag == ConvertFlag.NonConvert || con.ConvertFlag == ConvertFlag.Converted)));
			scheduler.SetSkills(new List<Skill>(SkillChains));
			if (scheduler is KamuiSetupScheduler setupScheduler) {
				setupScheduler.SetSetupManager(BuildSetupManager());
			}
		}
		private KamuiSetupManager BuildSetupManager() {
			// The engine passes the preceding and succeeding activities and the resource as engine
			// objects; they are unwrapped to user objects for SetupManager, and its requirements
			// are mapped back through resourceChainDictionary.
			return new KamuiSetupManager((p, s, r) => {
				var setupActivity = SetupManager.GetSetup((p as ActivityChain).BaseActivity, (s as ActivityChain).BaseActivity, (r as ResourceChain).BaseResource);
				var activity = new Activity(setupActivity.Duration);
				activity.Requirements = setupActivity.Requirements.Select(req => new Requirement(resourceChainDictionary[req.Resource], req.ProType, req.IsBreakable ? Breakability.Breakable : Breakability.Unbreakable, req.Quantity)).ToArray();
				return activity;
			});
		}

		private void SetAnalyzeResultsToActivities(IEnumerable<AnalyzedActivity> analyzedActivities) {
			// Throws on duplicate base activities. Keys are engine activities, which are the
			// chains themselves.
			var analyzedDictionary = analyzedActivities.ToDictionary(act => act.BaseActivity);
			foreach (var activity in ActivityChains.Where(act =>
				act.ConvertFlag == ConvertFlag.Converted || act.ConvertFlag == ConvertFlag.NonConvert)) {
				activity.ActivityResult = new StraightActivityResult();
				AnalyzedActivity analyzed;
				if (analyzedDictionary.TryGetValue(activity, out analyzed)) {
					activity.ActivityResult.SetAnalysisResults(analyzed);
				}
			}
			// Original
			foreach (var activity in ActivityChains.Where(act => act.ConvertFlag == ConvertFlag.Original && act.ConvertedActivity != null && act.ConvertedActivity.ActivityResult != null)) {
				activity.ActivityResult = new OriginalActivityResult();
				activity.ActivityResult.SetAnalysisResults(activity, this);
			}

			// ユーザーがActivityResultを取得できるように、BaseActivityにsetする
			foreach (var activity in ActivityChains.Where(act => act.ActivityResult != null && act.BaseActivity != null)) {
				activity.BaseActivity.ActivityResult = activity.ActivityResult;
			}
		}

		private ResultCode SetAnalyzeResultsToConstraints(IEnumerable<AnalyzedConstraint> analyzedConstraints) {
			var anyDanglingProhibition = false;
			var analyzedDictionary = analyzedConstraints.ToDictionary(cons => cons.BaseConstraint);
			foreach (var constraint in ConstraintChains.Where(con => con.BaseConstraint != null)) {
				AnalyzedConstraint analyzed;
				if (analyzedDictionary.TryGetValue(constraint, out analyzed)) {
					constraint.BaseConstraint.ConstraintResult = new ConstraintResult(analyzed.Status);
					// Any DanglingProhibition status turns the return into DanglingWarningError.
					if (analyzed.Status == ConstraintStatus.DanglingProhibition) {
						anyDanglingProhibition = true;
					}
				}
			}

			return anyDanglingProhibition ? ResultCode.DanglingWarningError : ResultCode.Success;
		}

		private void SetScheduleResults(KamuiScheduler scheduler) {
			var scheduledDictionary = scheduler.ScheduledActivities.ToDictionary(act => act.BaseActivity.BaseActivity);
			// Activities with no scheduled entry keep a result that contains only analysis data.
			foreach (var activity in ActivityChains.Where(act => act.ConvertFlag == ConvertFlag.Converted || act.ConvertFlag == ConvertFlag.NonConvert)) {
				ScheduledActivity scheduled;
				if (scheduledDictionary.TryGetValue(activity, out scheduled)) {
					activity.ActivityResult.SetSchedulingResults(scheduled);
				}
			}
			// Original

			foreach (var activity in ActivityChains.Where(act => act.ConvertFlag == ConvertFlag.Original && act.ConvertedActivity != null && act.ConvertedActivity.ActivityResult != null)) {
				activity.ActivityResult.SetSchedulingResults(activity, this);
			}
		}

		private void ReadFromInterface(LimitPattern limitPattern, AlternativeMethod alternativeMethod, ScheduleDirection scheduleDirection) {
			// Order matters: resource chains and their dictionary are needed by skills, calendars
			// feed activities, and the activity dictionary feeds constraints and requirements.
			ResourceChains = ResourceChain.GetResourceChains(Resources, Calendars, SchedulingSpan, ContinuousCalendar);
			resourceChainDictionary =
				ResourceChains.Where(res => res.BaseResource != null).ToDictionary(res => res.BaseResource);

			SkillChains = SkillChain.GetSkillChains(Skills, resourceChainDictionary, alternativeMethod);
			// 作業能力を持つリソース　能力カレンダーとリソースカレンダーの違い
			CalendarDictionary = ResourceChains.Where(res => res.ResType == ResourceType.ResourceCalendar && res.Calendar != null).ToDictionary(res => res.Calendar);
			ActivityChains = ActivityChain.GetActivityChains(Activities, CalendarDictionary, ResourceChains,
				SchedulingSpan.TimeRange, limitPattern, alternativeMethod, scheduleDirection, ContinuousCalendar);
			var activityDictionary = ActivityChains.ToDictionary(act => act.BaseActivity);
			ConstraintChains = ConstraintChain.GetConstraintChains(Constraints, activityDictionary, CalendarDictionary);
			ActivityRequirementChain.SetActivityRequirementChainsToActivityChains(ActivityRequirements, activityDictionary,
				resourceChainDictionary);
			ActivityChain.CheckCompulsoryDateErrors(ActivityChains);
		}

		/// <summary>
		/// Flags accumulate with OR. Example: a constraint with MaxDuration 1h and Duration 90m
		/// throws MaximumConstraintDurationException instead of returning a flag.
		/// </summary>
		protected ResultCode CheckErrors() {
			var res = ResultCode.Success;

			if (Constraints != null) {
				if (Constraints.Any(con => con.MaxDuration != null)) {
					//ソフトロジック仕様の制約条件が入力されている場合
					SoftLogicScheduler = true;
					var maxConstraints = Constraints.Where(con => {
						var duration = con.Duration;
						return con.MaxDuration is TimeSpan max && duration > max;
					});
					if (maxConstraints.Any()) {
						throw new MaximumConstraintDurationException(maxConstraints);
					}
				}

				//断裂の警告を返す
				if (Constraints.Any(con => con.ConstraintResult.Status == ConstraintStatus.DanglingProhibition)) {
					//警告有りコードを返す
					res |= ResultCode.DanglingWarningError;
				}
			}

			// Flags any non-calendar resource that has neither availabilities nor a calendar.
			if (ResourceChains.Any(res => res.Availabilities == null && res.Calendar == null && res.ResType != ResourceType.ResourceCalendar)) {
				res |= ResultCode.ConvertWorkabilityWarningError;
			}
			// Flags any activity whose StartLimit is not among the calendar chains.
			if (Activities != null && Activities.Any(act => act.StartLimit != null && !CalendarDictionary.ContainsKey(act.StartLimit))) {
				res |= ResultCode.StartResourceWarningError;
			}

			return res;
		}

		/// <summary>
		/// Falls back to the continuous calendar for a null calendar, an unknown calendar or a
		/// missing workability.
		/// </summary>
		internal Workability GetCalendarWorkability(ICalendar calendar) {
			ResourceChain chain;
			if (calendar != null && CalendarDictionary != null && CalendarDictionary.TryGetValue(calendar, out chain) && chain.Workability != null) {
				return chain.Workability;
			}
			return ContinuousCalendar.Workability;
		}

		/// <summary>
		/// A true result from the engine means no loop; the engine's data and the activity results
		/// are then cleared before conversion.
		/// </summary>
		private ResultCode LoopCheck(KamuiScheduler scheduler) {
			scheduler.SetActivities(new List<Activity>(ActivityChains));
			scheduler.SetConstraints(new List<Constraint>(ConstraintChains));
			if (scheduler.LoopCheck()) {
				foreach (var activity in ActivityChains) {
					activity.ActivityResult = null;
				}
				scheduler.SetActivities(new Activity[0]);
				scheduler.SetConstraints(new Constraint[0]);
			}
			else {
				SetAnalyzeResultsToActivities(scheduler.AnalyzedActivities);
				SetAnalyzeResultsToConstraints(scheduler.AnalyzedConstraints);
				throw new LoopException(Constraints.Where(con => con.ConstraintResult.Status == ConstraintStatus.Loop));
			}
			return ResultCode.Success;
		}

		//コスト関係
		public override decimal GetTotalRemainingCost() {
			return ResourceChains.Where(res => (res.ResType == ResourceType.ActivityResource || res.ResType == ResourceType.Generic) && res.Workability != null).Sum(res => res.Workability.Qty.Sum() * res.Cost);
		}

		/// <summary>
		/// A Regular requirement counts its quantity once, and other profiles multiply by the
		/// number of time units. Example: a 15m unit, no Dur, a 2h activity and a 30m lead give 6
		/// units; with quantity 2 and cost 10 the result is 120.
		/// </summary>
		public override decimal GetTotalLoadCost() {
			return ActivityChains.Sum(act => act.Requirements.Where(req => req.Resource.ResType == ResourceType.ActivityResource || req.Resource.ResType == ResourceType.Generic).Sum(req => req.Qty * (req.ProType == RequirementProfile.Regular ? 1 : Convert.ToDecimal((req.Dur ?? (act.Duration - req.Leadr)).TotalMinutes / SchedulingSpan.TimeUnit.TotalMinutes)) * req.Resource.Cost));
		}

		/// <summary>
		/// Negative quantities are overload. Example: quantities 3, -2, -1 with cost 5 give 15.
		/// </summary>
		public override decimal GetTotalOverloadCost() {
			return ResourceChains.Where(res => (res.ResType == ResourceType.ActivityResource || res.ResType == ResourceType.Generic) && res.Workability != null).Sum(res => -res.Workability.Qty.Sum(qty => Math.Min(0, qty)) * res.Cost);
		}

		/// <summary>
		/// Takes the largest single-slot deficit per generic resource and returns the highest.
		/// Example: quantities 3, -2, -1 give 2 times the cost; with no generic resources the
		/// result is 0.
		/// </summary>
		public override decimal GetMaxOverloadCost() {
			var resources = ResourceChains.Where(res => res.ResType == ResourceType.Generic && res.Workability != null);
			if (!resources.Any()) {
				return 0;
			}
			return resources.Max(res => -res.Workability.Qty.Min(qty => Math.Min(0, qty)) * res.Cost);
		}

		/// <summary>
		/// Returns null for a resource outside Resources. Otherwise the load of scheduled
		/// requirements is subtracted from a fresh chain.
		/// </summary>
		private ResourceChain BuildLoad(IResource resource) {
			if (Resources == null || !Resources.Contains(resource)) {
				return null;
			}

			var chain = new ResourceChain(resource, SchedulingSpan.TimeRange);
			if (ActivityRequirements != null) {
				foreach (var req in ActivityRequirements) {
					if (req.Activity != null && req.Activity.ActivityResult != null) {
						var act = req.Activity.ActivityResult;
						if (act.ScheduledStart != null && act.ScheduledFinish != null) {
							DateTime start = act.ScheduledStart.Value.Add(req.Lead);
							// The finish is one time unit before the end, marking the last
							// occupied slot. Example: a 9:00 start, 1h duration and 15m unit give
							// 9:00 to 9:45, covering four slots.
							var finish = start.Add(req.Duration ?? req.Activity.Duration).Add(-SchedulingSpan.TimeUnit);
							chain.Workability.AddQty(start, finish, -req.Quantity);
						}
					}
				}
			}
			return chain;
		}
	}
}
