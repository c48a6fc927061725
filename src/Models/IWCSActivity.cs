using System;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// 不定期作業を示すアクティビティのインターフェイスです。
    /// </summary>
    public interface IWCSActivity : IFixedStartableActivity
    {
        /// <summary>
        /// 作業の分割回数の最大数を取得します。
        /// </summary>
        int MaximumSplits { get; }

        /// <summary>
        /// アクティビティの最大間隔を取得します。
        /// </summary>
        TimeSpan? MaximumElapse { get; }

        /// <summary>
        /// 最小分割時間を取得します。
        /// </summary>
        TimeSpan? ShortestSplits { get; }

        /// <summary>
        /// 稼動アクティビティ間の最大時間間隔を得ます。
        /// </summary>
        TimeSpan? MaximumInterval { get; }
    }
}
