// Stand-in for the scheduling engine the library is built on: the schedulers and their licence step.
using System;
using System.Collections.Generic;
using System.Linq;
using ZalriTra.Kamui.Exceptions;

namespace ZalriTra.Kamui
{
    public class KamuiScheduler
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

        public bool LoopCheck()
        {
            throw new NotSupportedException();
        }

        public void Analyze(DateTime timeNow)
        {
            throw new NotSupportedException();
        }

        public void Schedule(Comparison<AnalyzedActivity> comparison, DateTime equalizeStart, DateTime equalizeFinish)
        {
            throw new NotSupportedException();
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
