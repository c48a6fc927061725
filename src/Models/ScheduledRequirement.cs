/*
 * Exposes an engine Requirement through IRequirement after scheduling, paired with the
 * application's own resource. Every property except Resource reads the wrapped engine requirement
 * on each access, so values reflect that object's current state.
 */
using System;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// 要求情報クラス
    /// 工程を進行させるために必要とする資源
    /// 所要時間の算出完了後に情報を受け取るために使用する
    /// 工程に対して使う場合は要求と呼ばれ，
    /// 工程を行うために必要な資源について使用する場合は
    /// 所要と呼ばれる
    /// </summary>
    internal class ScheduledRequirement : IRequirement
    {

        /// <summary>
        /// 要求カムイ情報クラス
        /// </summary>
        private ZalriTra.Kamui.Requirement KamuiRequirement { get; set; }
        /// <summary>
        /// 資源情報
        /// </summary>
        public IResource Resource { get; private set; }
        /// <summary>
        /// 要求量単位
        /// </summary>
        public RequirementProfile ProType { get { return this.KamuiRequirement.ProType; } }
        /// <summary>
        /// 供数
        /// </summary>
        public decimal Quantity { get { return this.KamuiRequirement.Qty; } }
        /// <summary>
        /// リード
        /// </summary>
        public TimeSpan Lead { get { return this.KamuiRequirement.Leadr; } }
        /// <summary>
        /// 使用期間
        /// </summary>
        public TimeSpan? Duration { get { return this.KamuiRequirement.Dur; } }
        /// <summary>
        /// 分離可否
        /// </summary>
        public bool IsBreakable { get { return this.KamuiRequirement.Breakability == Breakability.Breakable; } }
        /// <summary>
        /// 代替資源群
        /// </summary>
        public object AlternateGroup { get { return this.KamuiRequirement.AlternativeGroup; } }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="kamuiRequirement">kamui要求情報クラス</param>
        /// <param name="resource">資源情報</param>
        internal ScheduledRequirement(ZalriTra.Kamui.Requirement kamuiRequirement, IResource resource)
        {
            // The resource is passed in separately because callers hand over the chain's
            // BaseResource rather than the engine resource.
            KamuiRequirement = kamuiRequirement;
            Resource = resource;
        }
    }
}
