/*
 * Records one activity's resource requirement for the snapshot and links it to the converted
 * activity and resource, so the logged graph keeps which activity uses which resource. Common
 * fields are copied directly. The quantity bounds and profile limit are added only when the source
 * is a WCS requirement.
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    /// <summary>
    /// シリアル化された作業の資源要求
    /// </summary>
    [Serializable]
    internal class SerializableActivityRequirement : SerializableBase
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
        internal TimeSpan Lead { get; private set; }

        /// <summary>
        /// 資源消費区間
        /// </summary>
        internal TimeSpan? Duration { get; private set; }

        /// <summary>
        /// 作業分割可否
        /// </summary>
        internal bool IsBreakable { get; private set; }

        /// <summary>
        /// 代替資源のグループ
        /// </summary>
        internal string AlternateGroup { get; private set; }

        /// <summary>
        /// 要求消費単位の上限
        /// </summary>
        internal decimal MaximumQuantity { get; private set; }

        /// <summary>
        /// 要求消費単位の下限
        /// </summary>
        internal decimal MinimumQuantity { get; private set; }

        /// <summary>
        /// プロファイルの両端の値での離散化の有無
        /// </summary>
        internal ProfileLimit ProfileLimit { get; private set; }

        /// <summary>
        /// 作業情報
        /// </summary>
        internal SerializableActivity SerializableActivity;

        /// <summary>
        /// 資源情報
        /// </summary>
        internal SerializableResource SerializableResource;

        #endregion
        #region コンストラクタ

        /// <summary>
        /// 作業の資源要求情報
        /// </summary>
        /// <param name="source">作業の資源要求情報</param>
        /// <param name="activity">作業情報</param>
        /// <param name="resource">資源情報</param>
        internal SerializableActivityRequirement(IActivityRequirement source,SerializableActivity activity, SerializableResource resource) : base(source)
        {
            // Either link may be null when the caller found no converted match; the requirement's
            // own values are still kept.
            this.SerializableActivity = activity;
            this.SerializableResource = resource;

            this.ProType = source.ProType;
            this.Quantity = source.Quantity;
            this.Lead = source.Lead;
            this.Duration = source.Duration;
            this.IsBreakable = source.IsBreakable;
            // The group is stored as text: a null group stays null, and any other value becomes
            // its ToString result.
            this.AlternateGroup = source.AlternateGroup?.ToString();

            // For other sources MaximumQuantity and MinimumQuantity stay 0 and ProfileLimit keeps
            // its default value.
            if (source is IWCSActivityRequirement)
            {
                var wcsRequirement = (IWCSActivityRequirement)source;
                this.MaximumQuantity = wcsRequirement.MaximumQuantity;
                this.MinimumQuantity = wcsRequirement.MinimumQuantity;
                this.ProfileLimit = wcsRequirement.ProfileLimit;
            }
        }
        #endregion
    }
}
