/*
 * Copies one requirement attached to a constraint rather than an activity: its profile type,
 * quantity, optional lead and duration, and breakable flag.
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    [Serializable()]
    internal class SerializableConstraintRequirement : SerializableBase
    {
        internal RequirementProfile ProType { get; private set; }
        internal decimal Quantity { get; private set; }
        internal TimeSpan? Lead { get; private set; }
        internal TimeSpan? Duration { get; private set; }
        internal bool IsBreakable { get; private set; }

        /// <summary>
        /// Resolved by the caller from its constraint and resource maps. It is null when the source
        /// reference was null or was not found there.
        /// </summary>
        internal SerializableConstraint SerializableConstraint;
        internal SerializableResource SerializableResource;

        internal SerializableConstraintRequirement(IConstraintRequirement source, SerializableConstraint constraint, SerializableResource resource)
            : base(source)
        {
            SerializableConstraint = constraint;
            SerializableResource = resource;
            ProType = source.ProType;
            Quantity = source.Quantity;
            Lead = source.Lead;
            Duration = source.Duration;
            IsBreakable = source.IsBreakable;
        }
    }
}
