/*
 * Builds engine skill chains from application skills by looking each skill's resources up in a
 * dictionary of resource chains. A skill is kept only when its equivalent resource has a chain;
 * alternatives without a chain are left out silently. GetSkillChains maps a whole sequence and
 * drops skills that produced null.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// 連鎖スキル
    /// </summary>
    class SkillChain : ZalriTra.Kamui.Skill
    {
        internal SkillChain(ZalriTra.Kamui.Resource equivalentResource, ICollection<ZalriTra.Kamui.AlternativeResource> alternativeResources, AlternativeMethod alternativeMethod) : base(equivalentResource, alternativeResources)
        {
            AlternativePattern = ConvertUtilities.ConvertSchedulePattern(alternativeMethod);
        }

        /// <summary>
        /// スキルの連鎖を取得する
        /// </summary>
        /// <param name="skill">Sayaka工程スキル</param>
        /// <param name="resourceDictionary">Sayaka資源集合</param>
        /// <param name="alternativeMethod">代替方法</param>
        /// <returns>スキルの連鎖</returns>
        private static SkillChain GetSkillChain(ISkill skill, IDictionary<IResource, ResourceChain> resourceDictionary, AlternativeMethod alternativeMethod)
        {
            // Collects only alternatives whose resource appears in the dictionary; the rest are
            // skipped without error.
            var alternativeResources = new List<ZalriTra.Kamui.AlternativeResource>();

            // 代替資源の連鎖を求める
            foreach (var alternative in skill.Alternatives)
            {
                ResourceChain resourceChain;
                if (resourceDictionary.TryGetValue(alternative.Resource, out resourceChain))
                {
                    // Each kept alternative carries its chain together with the source's priority
                    // and ratios.
                    alternativeResources.Add(new AlternativeResourceChain(resourceChain, alternative));
                }
            }

            // 代替方法があればそれを使う
            if (skill is ISkillWithAlternativeMethod skillWithAlternativeMethod)
            {
                alternativeMethod = skillWithAlternativeMethod.AlternativeMethod;
            }

            // スキルの連鎖を求める
            ResourceChain equivalentResource;
            // Returns null when the equivalent resource has no chain, even if alternatives were
            // found.
            if (resourceDictionary.TryGetValue(skill.EquivalentResource, out equivalentResource))
            {
                return new SkillChain(equivalentResource, alternativeResources, alternativeMethod);
            }

            return null;
        }

        internal static IList<SkillChain> GetSkillChains(IEnumerable<ISkill> skills, IDictionary<IResource, ResourceChain> resourceDictionary, AlternativeMethod alternativeMethod)
        {
            // A null skill sequence gives an empty list rather than null.
            if (skills == null) { return new List<SkillChain>(); }
            // The list is built once here, so the dictionary lookups run immediately and skills
            // without a chain are filtered out.
            return new List<SkillChain>(skills.Select(skl => {
                return GetSkillChain(skl, resourceDictionary, alternativeMethod);
            }).Where(skl => (skl != null)));
        }
    }

    /// <summary>
    /// 連鎖代替資源
    /// </summary>
    class AlternativeResourceChain : ZalriTra.Kamui.AlternativeResource
    {
        /// <summary>
        /// Swaps the resource for its chain and copies priority, quantity ratio and duration ratio
        /// from the source alternative.
        /// </summary>
        internal AlternativeResourceChain(ZalriTra.Kamui.Resource resource, IAlternativeResource source) : base(resource, source.Priority, source.QtyRatio, source.DurationRatio)
        {
        }
    }
}
