// Stand-in for the scheduling engine the library is built on: the engine's enumerations.
namespace ZalriTra.Kamui
{
    public enum Direction { Forward, Backward, Both, UseActivityDirection = Both, ForwardFromStart = Forward, BackwardFromEnd = Backward }

    public enum ResourceType { Calendar, ResourceCalendar = Calendar, Recurring, Generic = Recurring, ActivityResource = Recurring, Consumable, Skill, EqualizedSkill, WorkContents, CapacityManagement1 = Calendar }

    public enum Breakability { Breakable, NonBreakable, Unbreakable = NonBreakable }

    public enum RequirementProfile { Activity, Regular, LumpSum = Regular }

    public enum LimitType { ResourceLimitLogicStrict, ResourceLimitLogicLoose, TimeLimitOverload }

    public enum OverloadPlacement { Backward, Forward }

    public enum AlternativePattern { Delay, Alternative, ForwardAlternativeBackwardDelay, BackwardAlternativeForwardDelay }

    public enum ConstraintType { FS, FF, SF, SS }

    public enum ConstraintStatus { Empty, NonApply, Loop, DanglingProhibition, VoidDirection }

    public enum ScheduleStatus { NotScheduled = 0, Scheduled, Overloaded }

    public enum ProfileLimit { None }

    public enum AlternativeGroupType { Score, Within }
}
