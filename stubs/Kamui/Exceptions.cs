// Stand-in for the scheduling engine the library is built on: the engine's exceptions.
using System;

namespace ZalriTra.Kamui.Exceptions
{
    public class KamuiException : Exception
    {
        public KamuiException(string message) : base(message) { }
    }

    public class LicenseException : KamuiException
    {
        public LicenseException(string message) : base(message) { }
    }

    public class LicenseOptionException : KamuiException
    {
        public LicenseOptionException(string message) : base(message) { }
    }

    public class OutOfStackMemoryException : KamuiException
    {
        public OutOfStackMemoryException(string message) : base(message) { }
    }

    public class ActivityRuleException : KamuiException
    {
        public Activity Activity { get; }

        internal ActivityRuleException(Activity activity, string message) : base(message) { Activity = activity; }
    }

    public class MultipleWorkContentsRequirementsException : ActivityRuleException
    {
        internal MultipleWorkContentsRequirementsException(Activity activity) : base(activity, "More than one WorkContents requirement.") { }
    }

    public class SkillAndWorkContentsRequirementsException : ActivityRuleException
    {
        internal SkillAndWorkContentsRequirementsException(Activity activity) : base(activity, "A WorkContents requirement beside a skill requirement.") { }
    }

    public class WorkContentsAndTotalRequirementException : ActivityRuleException
    {
        internal WorkContentsAndTotalRequirementException(Activity activity) : base(activity, "A WorkContents requirement beside a lump-sum requirement.") { }
    }

    public class WorkContentsAndSplitException : ActivityRuleException
    {
        internal WorkContentsAndSplitException(Activity activity) : base(activity, "A WorkContents requirement on an activity with a split limit.") { }
    }

    public class SkillMasterNotFoundException : ActivityRuleException
    {
        public Requirement Requirement { get; }

        internal SkillMasterNotFoundException(Activity activity, Requirement requirement) : base(activity, "No skill names the requirement's resource.") { Requirement = requirement; }
    }
}
