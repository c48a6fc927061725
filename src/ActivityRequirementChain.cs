/*
 * Turns input activity-resource requirements into requirement objects attached to activity
 * wrappers, and builds the alternative-group objects those requirements share. The static builder
 * first creates one AlternativeGroup per distinct input group and links groups of type Within to
 * their parent group. It then checks each requirement against the activity and resource
 * dictionaries and appends it to its activity. The first constructor copies an existing
 * requirement for a fixed-interval group's combined activity and shifts its lead by the interval
 * duration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka
{
    internal class ActivityRequirementChain : RequirementChain
    {
        internal ActivityRequirementChain(FixedIntervalGroup fixedIntervalGroup, ActivityChain activity, RequirementChain requirement)
            : base(requirement)
        {
            // A requirement with no duration of its own takes the whole activity duration. The
            // lead is pushed back by the interval, for example 10 min + 1 h = 1 h 10 min, and the
            // unshifted lead is kept in OriginalLead.
            this.Dur = requirement.Dur ?? (activity.Duration);
            this.OriginalLead = requirement.Leadr;
            this.Leadr = activity.FixedIntervalDuration + requirement.Leadr;
            this.FixedIntervalID = fixedIntervalGroup.Id;
            this.ConvertFlag = ConvertFlag.Converted;
        }

        /// <summary>
        /// A plain requirement gets an unbounded quantity range, from 0 up to decimal.MaxValue, and
        /// no profile limit.
        /// </summary>
        internal ActivityRequirementChain(
            ResourceChain resource, IActivityRequirement requirement, ConvertFlag convertFlag, AlternativeGroup alternativeGroup)
            : base(
                  resource, requirement.ProType, requirement.IsBreakable, requirement.Quantity, requirement.Lead, requirement.Duration,
                  alternativeGroup, decimal.MaxValue, 0, ProfileLimit.None
              )
        {
            this.ConvertFlag = convertFlag;
            this.OriginalLead = requirement.Lead;
        }

        /// <summary>
        /// The WCS variant takes its quantity bounds and profile limit from the input instead of
        /// using the defaults.
        /// </summary>
        internal ActivityRequirementChain(
            ResourceChain resource, IWCSActivityRequirement requirement, ConvertFlag convertFlag, AlternativeGroup alternativeGroup)
            : base(
                  resource, requirement.ProType, requirement.IsBreakable, requirement.Quantity, requirement.Lead, requirement.Duration,
                  alternativeGroup, requirement.MaximumQuantity, requirement.MinimumQuantity, requirement.ProfileLimit
              )
        {
            this.ConvertFlag = convertFlag;
            this.OriginalLead = requirement.Lead;
        }


        internal static void SetActivityRequirementChainsToActivityChains(IEnumerable<IActivityRequirement> requirements, IDictionary<IActivity, ActivityChain> activityDictionary, IDictionary<IResource, ResourceChain> resourceDictionary)
        {
            if(requirements != null)
            {
                // Distinct gives each group one entry, however many requirements refer to it.
                var alternatives = requirements.Where(req => req.AlternateGroup != null).Select(req => req.AlternateGroup).Distinct();
                var alternativeReferenceGroupDictionary = alternatives.ToDictionary(alt => alt);
                // Groups that do not implement IAlternativeGroup default to Score. Since only
                // IAlternativeGroup inputs can be Within, the cast in the loop below cannot yield
                // null.
                var alternativeGroupDictionary = alternatives.Select(alt => new AlternativeGroup(alt, (alt as IAlternativeGroup)?.Type ?? AlternativeGroupType.Score)).ToDictionary(alt => alt.Core);
                foreach (var group in alternativeGroupDictionary.Where(alt => alt.Value.Type == AlternativeGroupType.Within))
                {
                    var parentName = (alternativeReferenceGroupDictionary[group.Key] as IAlternativeGroup).Parent;
                    if (parentName != null)
                    {
                        // The dictionary indexer throws KeyNotFoundException if the parent group
                        // is not used by any requirement in this set.
                        group.Value.Parent = alternativeGroupDictionary[parentName];
                    }
                }

                foreach (var req in requirements)
                {
                    ActivityChain activity = null;
                    ResourceChain resource = null;
                    if(req.Activity == null
                        || req.Resource == null
                        || !activityDictionary.TryGetValue(req.Activity, out activity)
                        || !resourceDictionary.TryGetValue(req.Resource, out resource))
                    {
                        // Throws on the first invalid requirement. Requirements already appended
                        // to activities stay in place.
                        throw new Exceptions.InvalidActivityRequirementException(req);
                    }

                    if (activity.Requirements == null)
                    {
                        activity.Requirements = new List<Requirement>();
                    }

                    AlternativeGroup alternativeGroup = null;
                    if (req.AlternateGroup != null)
                    {
                        // Every non-null group was added above, so this lookup always succeeds.
                        alternativeGroupDictionary.TryGetValue(req.AlternateGroup, out alternativeGroup);
                    }

                    // The pattern test picks the WCS overload, so its quantity bounds are not
                    // lost.
                    ActivityRequirementChain newReq = (req is IWCSActivityRequirement wcsRequirement)
                        ? new ActivityRequirementChain(resource, wcsRequirement, ConvertFlag.NonConvert, alternativeGroup)
                        : new ActivityRequirementChain(resource, req, ConvertFlag.NonConvert, alternativeGroup);
                    
                    activity.Requirements.Add(newReq);
                }
            }
        }
    }
}
