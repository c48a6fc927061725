/*
 * Requirement carries the shared resource demand fields; ActivityRequirement and
 * ConstraintRequirement inherit them and each add a link to the activity or constraint it belongs
 * to.
 */
using System;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// Duration is nullable, so null is distinct from zero.
    /// </summary>
    public class Requirement : IRequirement
    {
        public IResource Resource { get; set; }
        public RequirementProfile ProType { get; set; }
        public decimal Quantity { get; set; }
        /// <summary>
        /// Lead, unlike Duration, is not nullable and defaults to TimeSpan.Zero.
        /// </summary>
        public TimeSpan Lead { get; set; }
        public TimeSpan? Duration { get; set; }
        public bool IsBreakable { get; set; }
        public object AlternateGroup { get; set; }
    }

    public class ActivityRequirement : Requirement, IActivityRequirement
    {
        public IActivity Activity { get; set; }
    }

    public class ConstraintRequirement : Requirement, IConstraintRequirement
    {
        public IConstraint Constraint { get; set; }
    }
}
