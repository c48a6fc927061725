/*
 * Records one constraint's resource requirement for the snapshot. It copies the profile type,
 * quantity, lead, duration and breakable flag, and links to the converted constraint and resource.
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    /// <summary>
    /// シリアル化された制約の資源要求
    /// </summary>
    [Serializable]
    internal class SerializableConstraintRequirement : SerializableBase
    {
        #region プロパティ

        /// <summary>
        /// 資源消費の種類
        /// </summary>
        internal RequirementProfile ProType { get; private set; }

        /// <summary>
        /// 消費量
        /// </summary>
        internal decimal Quantity { get; private set; }

        /// <summary>
        /// 先行期間
        /// </summary>
        internal TimeSpan? Lead { get; private set; }

        /// <summary>
        /// 資源消費区間
        /// </summary>
        internal TimeSpan? Duration { get; private set; }

        /// <summary>
        /// 作業分割可否
        /// </summary>
        internal bool IsBreakable { get; private set; }

        /// <summary>
        /// 制約情報
        /// </summary>
        internal SerializableConstraint SerializableConstraint;

        /// <summary>
        /// 資源情報
        /// </summary>
        internal SerializableResource SerializableResource;
        #endregion
        #region コンストラクタ

        /// <summary>
        /// 制約の資源要求情報
        /// </summary>
        /// <param name="source">制約の資源要求情報</param>
        /// <param name="constraint">制約の所属制約</param>
        /// <param name="resource">制約の資源</param>
        internal SerializableConstraintRequirement(IConstraintRequirement source,SerializableConstraint constraint, SerializableResource resource) : base(source)
        {
            // Both links come from the caller's lookups, so either may be null for a constraint or
            // resource outside the converted sets.
            this.SerializableConstraint = constraint;
            this.SerializableResource = resource;

            this.ProType = source.ProType;
            this.Quantity = source.Quantity;
            // Lead is nullable here, unlike the activity requirement's Lead, so an unset lead
            // stays null in the log.
            this.Lead = source.Lead;
            this.Duration = source.Duration;
            this.IsBreakable = source.IsBreakable;
        }
        #endregion
    }
}
