namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// 上位モデル用。(必要資源)
    /// </summary>
    public interface IWCSActivityRequirement : IActivityRequirement
    {
        /// <summary>
        /// サービスの利用可能日の上限数量を取得します。
        /// </summary>
        decimal MaximumQuantity { get; }

        /// <summary>
        /// サービスの利用可能日の使用数量下限数を取得します。
        /// </summary>
        decimal MinimumQuantity { get; }

        /// <summary>
        /// 上限数以内での利用予約確保に関する最適基準
        /// </summary>
        ProfileLimit ProfileLimit { get; }
    }
}
