/*
 * Skill pairs one equivalent resource with a sequence of alternatives, each carrying a priority, a
 * quantity ratio and a duration ratio.
 */
using System.Collections.Generic;

namespace ZalriTra.Kamui.Sayaka.Models
{
    public class Skill : ISkill
    {
        public IResource EquivalentResource { get; set; }
        public IEnumerable<IAlternativeResource> Alternatives { get; set; }

        /// <summary>
        /// Stores the given sequence itself, typed as IEnumerable&lt;IAlternativeResource&gt;
        /// through covariance, so later changes to a mutable collection show through.
        /// </summary>
        public Skill(IResource equivalentResource, IEnumerable<AlternativeResource> alternatives)
        {
            this.EquivalentResource = equivalentResource;
            this.Alternatives = alternatives;
        }


    }

    public class AlternativeResource : IAlternativeResource
    {
        public IResource Resource { get; set; }
        public int Priority { get; set; }
        public decimal QtyRatio { get; set; }
        public decimal DurationRatio { get; set; }
        public IRequirement SkillRequirement { get; set; }

        /// <summary>
        /// Both ratios default to 1; SkillRequirement is not set here and stays null until
        /// assigned.
        /// </summary>
        public AlternativeResource(IResource resource, int priority, decimal qtyRatio = 1, decimal durationRatio = 1)
        {
            this.Resource = resource;
            this.Priority = priority;
            this.QtyRatio = qtyRatio;
            this.DurationRatio = durationRatio;
        }
    }

}
