/*
 * Records one skill for the snapshot as links to its converted equivalent resource and to its list
 * of converted alternative resources.
 */
using System;
using System.Collections.Generic;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    /// <summary>
    /// シリアル化されたスキル情報
    /// </summary>
    [Serializable]
    internal class SerializableSkill : SerializableBase
    {
        #region プロパティ

        /// <summary>
        /// 等価資源
        /// </summary>
        internal SerializableResource EquivalentResource { get; private set; }

        /// <summary>
        /// 代替候補資源
        /// </summary>
        internal IEnumerable<SerializableAlternativeResource> Alternatives { get; private set; }
        #endregion
        #region コンストラクタ

        /// <summary>
        /// スキル情報
        /// </summary>
        /// <param name="source">スキル情報</param>
        /// <param name="equivalentResource">等価資源</param>
        /// <param name="alternatives">代替候補資源</param>
        internal SerializableSkill(ISkill source,SerializableResource equivalentResource, IEnumerable<SerializableAlternativeResource> alternatives) : base(source)
        {
            this.EquivalentResource = equivalentResource;
            // The caller's list is stored directly. That caller passes an empty list, not null,
            // when the skill has no alternatives.
            this.Alternatives = alternatives;
        }
        #endregion
    }
}
