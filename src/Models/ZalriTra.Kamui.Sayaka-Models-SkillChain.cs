/*
 * Turns input skills into SkillChain objects by looking up each input resource's ResourceChain in
 * a shared dictionary. The input's alternative method, or a per-skill override, is converted to an
 * alternative pattern. AlternativeResourceChain copies each alternative's priority and ratios onto
 * the chained resource.
 */
using System.Collections.Generic;
using System.Linq;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Models
{
	using ZalriTra.Kamui.Sayaka;

	internal class SkillChain : Skill
    {
        internal SkillChain(Resource equivalentResource, ICollection<AlternativeResource> alternativeResources, AlternativeMethod alternativeMethod)
            : base(equivalentResource, alternativeResources)
        {
            // The method is stored only in its converted form; see ConvertSchedulePattern.
            AlternativePattern = ConvertUtilities.ConvertSchedulePattern(alternativeMethod);
        }

        private static SkillChain GetSkillChain(ISkill skill, IDictionary<IResource, ResourceChain> resourceDictionary, AlternativeMethod alternativeMethod)
        {
            var alternatives = new List<AlternativeResource>();
            foreach (var alt in skill.Alternatives)
            {
                ResourceChain chainedResource;
                // Alternatives whose resource is not in the dictionary are dropped without error;
                // for example, three alternatives with one unmapped yield a chain with two.
                if (resourceDictionary.TryGetValue(alt.Resource, out chainedResource))
                {
                    alternatives.Add(new AlternativeResourceChain(chainedResource, alt));
                }
            }

            if (skill is ISkillWithAlternativeMethod)
            {
                // The skill's own method replaces the caller's and goes to the chain below.
                alternativeMethod = ((ISkillWithAlternativeMethod)skill).AlternativeMethod;
            }

            ResourceChain equivRes;
            // If the equivalent resource is unmapped, the whole skill yields null, even when its
            // alternatives were found.
            if (resourceDictionary.TryGetValue(skill.EquivalentResource, out equivRes))
            {
                return new SkillChain(equivRes, alternatives, alternativeMethod);
            }
            return null;
        }

        internal static IList<SkillChain> GetSkillChains(
            IEnumerable<ISkill> skills,
            IDictionary<IResource, ResourceChain> resourceDictionary,
            AlternativeMethod alternativeMethod)
        {
            // A null sequence gives an empty list rather than an error.
            if (skills == null)
            {
                return new List<SkillChain>();
            }

            // The list is built at once, so every lookup happens here and skills that yield null
            // are removed.
            return new List<SkillChain>(skills
                                            .Select(skl => GetSkillChain(skl, resourceDictionary, alternativeMethod))
                                            .Where(skl => skl != null));
        }
    }

    /// <summary>
    /// Keeps the source's Priority, QtyRatio and DurationRatio but swaps its resource for the
    /// chained one.
    /// </summary>
    internal class AlternativeResourceChain : AlternativeResource
    {
        internal AlternativeResourceChain(Resource resource, IAlternativeResource source)
            : base(resource, source.Priority, source.QtyRatio, source.DurationRatio)
        {
        }
    }
}
