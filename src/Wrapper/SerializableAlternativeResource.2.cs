/*
 * Copies one alternative-resource entry of a skill (its priority and two usage ratios) and links
 * it to the converted resource it names.
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    /// <summary>
    /// シリアル化された代替候補資源
    /// </summary>
    [Serializable]
    internal class SerializableAlternativeResource : SerializableBase
    {
        #region フィールド

        /// <summary>
        /// 資源
        /// </summary>
        internal SerializableResource Resource;

        /// <summary>
        /// 優先順位
        /// </summary>
        internal int Priority;

        /// <summary>
        /// 使用割合(作業時間)
        /// </summary>
        internal decimal DurationRatio;

        /// <summary>
        /// 使用割合(使用量)
        /// </summary>
        internal decimal QuantityRatio;
        #endregion
        #region コンストラクタ

        /// <summary>
        /// 代替候補資源
        /// </summary>
        /// <param name="source">代替候補資源</param>
        /// <param name="resource">資源</param>
        internal SerializableAlternativeResource(IAlternativeResource source,SerializableResource resource) : base(source)
        {
            // Null when the skill's alternative points at a resource that was not among those
            // converted.
            this.Resource = resource;
            this.Priority = source.Priority;
            this.DurationRatio = source.DurationRatio;
            // The source property QtyRatio is stored under the name QuantityRatio.
            this.QuantityRatio = source.QtyRatio;
        }
        #endregion
    }
}
