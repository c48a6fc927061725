// Stand-in for the scheduling engine the library is built on: the input model it schedules.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalriTra.Kamui
{
    public class Resource
    {
        public ResourceType ResType { get; }
        public decimal Cost { get; }
        public Workability Workability { get; protected set; }

        protected Resource(ResourceType resType, decimal cost)
        {
            ResType = resType;
            Cost = cost;
        }

        public DateTime? AddDate(DateTime origin, TimeSpan span)
        {
            return Workability.AddDate(origin, span);
        }
    }

    public class Activity
    {
        public TimeSpan Duration { get; }
        public Direction Direction { get; set; }
        public DateTime? CompulsoryStart { get; set; }
        public DateTime? CompulsoryFinish { get; set; }
        public DateTime? TargetStartEarly { get; set; }
        public DateTime? TargetFinishLate { get; set; }
        public int Priority { get; set; }
        public ICollection<Requirement> Requirements { get; set; }

        protected internal LimitType LimitType { get; set; }
        protected internal OverloadPlacement OverloadPlacement { get; set; }
        protected internal AlternativePattern AlternativePattern { get; set; }
        /// <summary>0 = no limit.</summary>
        protected internal int MaximumSplits { get; set; }
        protected internal TimeSpan? MaximumElapse { get; set; }
        protected internal TimeSpan? ShortestSplits { get; set; }
        protected internal TimeSpan? MaximumInterval { get; set; }

        public Activity(TimeSpan duration)
        {
            Duration = duration;
        }
    }

    public class Constraint
    {
        public Activity PrecedingActivity { get; set; }
        public Activity SucceedingActivity { get; set; }
        public ConstraintType ConstraintType { get; protected set; }
        /// <summary>The lag.</summary>
        public TimeSpan Duration { get; protected set; }
        public TimeSpan? MaxDuration { get; protected set; }
        /// <summary>Null, or the calendar requirement the lag counts on.</summary>
        public ICollection<Requirement> Requirements { get; protected set; }

        protected Constraint(Activity preceding, Activity succeeding)
        {
            PrecedingActivity = preceding;
            SucceedingActivity = succeeding;
        }
    }

    public class Requirement
    {
        public Resource Resource { get; protected internal set; }
        public RequirementProfile ProType { get; protected set; }
        public decimal Qty { get; protected internal set; }
        public TimeSpan Leadr { get; protected set; }
        /// <summary>Null = the activity's duration less Leadr.</summary>
        public TimeSpan? Dur { get; protected internal set; }
        public Breakability Breakability { get; protected set; }
        public AlternativeGroup AlternativeGroup { get; }

        /// <summary>
        /// The quantity bounds, profileLimit and tag have no effect in this stand-in.
        /// </summary>
        public Requirement(Resource resource, RequirementProfile proType, Breakability breakability, decimal qty = 1, TimeSpan leadr = default,
            TimeSpan? dur = null, AlternativeGroup alternativeGroup = null, decimal maximumQuantity = decimal.MaxValue, decimal minimumQuantity = 0,
            ProfileLimit profileLimit = ProfileLimit.None, object tag = null)
        {
            Resource = resource;
            ProType = proType;
            Breakability = breakability;
            Qty = qty;
            Leadr = leadr;
            Dur = dur;
            AlternativeGroup = alternativeGroup;
        }

        protected internal Requirement(Requirement source)
            : this(source.Resource, source.ProType, source.Breakability, source.Qty, source.Leadr, source.Dur, source.AlternativeGroup)
        {
        }
    }

    public class Skill
    {
        internal Resource EquivalentResource { get; }
        internal ICollection<AlternativeResource> Alternatives { get; }
        protected internal AlternativePattern AlternativePattern { get; set; }

        protected Skill(Resource equivalentResource, ICollection<AlternativeResource> alternatives)
        {
            EquivalentResource = equivalentResource;
            Alternatives = alternatives;
        }
    }

    public class AlternativeResource
    {
        internal Resource Resource { get; }
        internal int Priority { get; }
        internal decimal QtyRatio { get; }
        internal decimal DurationRatio { get; }

        protected AlternativeResource(Resource resource, int priority, decimal qtyRatio, decimal durationRatio)
        {
            Resource = resource;
            Priority = priority;
            QtyRatio = qtyRatio;
            DurationRatio = durationRatio;
        }
    }

    public class AlternativeGroup
    {
        public object Core { get; }
        public AlternativeGroupType Type { get; }
        public AlternativeGroup Parent { get; set; }

        public AlternativeGroup(object core, AlternativeGroupType type)
        {
            Core = core;
            Type = type;
        }
    }

    public class AlternativeGroupCriteria
    {
        internal IList<Resource> Resources { get; }

        public AlternativeGroupCriteria(IEnumerable<Resource> resources)
        {
            Resources = resources.ToList();
        }
    }
}
