using System;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// アクティビティが必要とする資源のインターフェイスです。
    /// </summary>
    public interface IRequirement
    {
        /// <summary>
        /// 関連する資源を取得します。
        /// </summary>
        IResource Resource { get; }

        /// <summary>
        /// 資源要求タイプを取得します。
        /// </summary>
        RequirementProfile ProType { get; }

        /// <summary>
        /// 要求数量を取得します。
        /// </summary>
        decimal Quantity { get; }

        /// <summary>
        /// 先行可能期間を取得します。
        /// </summary>
        TimeSpan Lead { get; }

        /// <summary>
        /// 期間を取得します。
        /// </summary>
        TimeSpan? Duration { get; }

        /// <summary>
        /// 時間要素が分解できるか否かを取得します。
        /// </summary>
        bool IsBreakable { get; }

        /// <summary>
        /// 代替グループ情報を取得します。
        /// </summary>
        object AlternateGroup { get; }
    }
}
