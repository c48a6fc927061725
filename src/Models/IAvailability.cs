using System;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// 可用リソース量を表すオブジェクトのインターフェイスです。
    /// </summary>
    public interface IAvailability
    {
        /// <summary>
        /// リソース量の開始日を取得します。
        /// </summary>
        DateTime From { get; }

        /// <summary>
        /// リソース量の終了日を取得します。
        /// </summary>
        DateTime To { get; }

        /// <summary>
        /// リソース量を取得します。
        /// </summary>
        decimal Quantity { get; }
    }
}
