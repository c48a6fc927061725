namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// 代替リソースのインターフェイスです。
    /// </summary>
    public interface IAlternativeResource
    {
        /// <summary>
        /// 代替リソースを取得します。
        /// </summary>
        IResource Resource { get; }

        /// <summary>
        /// 代替リソースの優先度を取得します。
        /// </summary>
        int Priority { get; }

        /// <summary>
        /// 数量の比率を取得します。
        /// </summary>
        decimal QtyRatio { get; }

        /// <summary>
        /// デュレーションの比率を取得します。
        /// </summary>
        decimal DurationRatio { get; }
    }
}
