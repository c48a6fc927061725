/*
 * Wraps a Requirement so scheduling code can read and write its quantity, lead, duration and
 * breakability through properties that map straight onto the base members. It also carries extra
 * bookkeeping for converted requirements: the fixed interval ID, a convert flag and the lead
 * before conversion.
 */
using System;

namespace ZalriTra.Kamui.Sayaka
{
    /// <summary>
    /// Requirementを制約条件として扱うクラス。
    /// </summary>
    internal class RequirementChain : Requirement
    {
        /// <summary>
        /// 数量を再定義
        /// </summary>
        internal decimal Quantity
        {
            get { return Qty; }
            set { this.Qty = value; }
        }

        /// <summary>
        /// 待ち時間を再定義
        /// </summary>
        internal TimeSpan Lead
        {
            get { return Leadr; }
            set { this.Leadr = value; }
        }

        /// <summary>
        /// 所要時間を再定義
        /// </summary>
        internal TimeSpan? Duration
        {
            get { return Dur; }
            set { this.Dur = value; }
        }

        /// <summary>
        /// 分割可能フラグを再定義
        /// </summary>
        internal bool IsBreakable
        {
            // Maps the Breakability enum to a bool. Only Breakable reads as true, and setting
            // false stores NonBreakable.
            get { return Breakability == Breakability.Breakable; }
            set { this.Breakability = value ? Breakability.Breakable : Breakability.NonBreakable; }
        }

        /// <summary>
        /// 指定インターバルを使用しているindex
        /// </summary>
        internal string FixedIntervalID { get; set; }

        /// <summary>
        /// Requirement自体がconvertされたことを表すフラグ
        /// </summary>
        internal ConvertFlag ConvertFlag { get; set; }

        /// <summary>
        /// 変換前のラグ
        /// </summary>
        internal TimeSpan OriginalLead { get; set; }

        /// <summary>
        /// 削除して切り貼りしたChainを作るためのコピー
        /// </summary>
        /// <param name="source"></param>
        internal RequirementChain(RequirementChain source) : base(source)
        {
            // After the base copy, the core fields are reassigned through the wrapper properties.
            // FixedIntervalID and ConvertFlag are not set here, so the copy starts with their
            // default values.
            Resource = source.Resource;
            Quantity = source.Quantity;
            ProType = source.ProType;
            Lead = source.Lead;
            OriginalLead = source.OriginalLead;
            Duration = source.Duration;
            IsBreakable = source.IsBreakable;
        }

        /// <summary>
        /// The public form fixes the remaining base arguments: no alternative group, a maximum
        /// quantity of decimal.MaxValue, a minimum of 0 and ProfileLimit.None.
        /// </summary>
        internal RequirementChain(Resource resource, RequirementProfile proType, bool isBreakable, decimal quantity, TimeSpan lead, TimeSpan? duration)
            : base(resource, proType, isBreakable ? Breakability.Breakable : Breakability.NonBreakable, quantity, lead, duration, null, decimal.MaxValue, 0, ProfileLimit.None, null)
        {
        }

        /// <summary>
        /// Lets derived types supply the alternative group, the quantity bounds and the profile
        /// limit themselves.
        /// </summary>
        protected RequirementChain(Resource resource, RequirementProfile proType, bool isBreakable, decimal quantity, TimeSpan lead, TimeSpan? duration, AlternativeGroup alternativeGroup, decimal maximumQuantity, decimal minimumQuantity, ProfileLimit profileLimit) : base(resource, proType, isBreakable ? Breakability.Breakable : Breakability.NonBreakable, quantity, lead, duration, alternativeGroup, maximumQuantity, minimumQuantity, profileLimit, null)
        {
        }

        public override string ToString()
        {
            // Joins the resource text and the quantity with a colon; for example, a quantity of 2
            // ends the string with ":2".
            return Resource.ToString() + ":" + Quantity.ToString();
        }
    }
}
