/*
 * Copies one activity requirement and links it to the snapshot activity and resource resolved by
 * the caller; either link can be null when not found. The IWCSActivityRequirement quantity limits
 * and ProfileLimit are copied only for sources of that type. Otherwise they stay at zero and the
 * enum's default.
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    [Serializable()]
    internal class SerializableActivityRequirement : SerializableBase
    {

        internal RequirementProfile ProType { get; private set; }
        internal decimal Quantity { get; private set; }
        internal TimeSpan Lead { get; private set; }
        internal TimeSpan? Duration { get; private set; }
        internal bool IsBreakable { get; private set; }

        /// <summary>
        /// Shared references into the snapshot graph, not copies of the source objects.
        /// </summary>
        internal SerializableActivity SerializableActivity;
        internal SerializableResource SerializableResource;

        /// <summary>
        /// Stored as the group's ToString() text, or null when the source has no group.
        /// </summary>
        internal string AlternateGroup { get; private set; }

        internal decimal MaximumQuantity { get; private set; }
        internal decimal MinimumQuantity { get; private set; }
        internal ProfileLimit ProfileLimit { get; private set; }

        internal SerializableActivityRequirement(IActivityRequirement source, SerializableActivity activity, SerializableResource resource)
            :base(source)
        {
            SerializableActivity = activity;
            SerializableResource = resource;
            ProType = source.ProType;
            Quantity = source.Quantity;
            Lead = source.Lead;
            Duration = source.Duration;
            IsBreakable = source.IsBreakable;
            AlternateGroup = source.AlternateGroup?.ToString();

            if (source is IWCSActivityRequirement wcsRequirement)
            {
                MaximumQuantity = wcsRequirement.MaximumQuantity;
                MinimumQuantity = wcsRequirement.MinimumQuantity;
                ProfileLimit = wcsRequirement.ProfileLimit;
            }
        }
    }
}
