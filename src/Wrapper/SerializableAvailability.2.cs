/*
 * Copies one availability window of a resource (its From and To times and the available quantity)
 * into a serializable record.
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    /// <summary>
    /// シリアル化された資源の可能時間
    /// </summary>
    [Serializable]
    internal class SerializableAvailability : SerializableBase
    {
        #region プロパティ

        /// <summary>
        /// 資源の可能時間開始
        /// </summary>
        internal DateTime From { get; private set; }

        /// <summary>
        /// 資源の可能時間終了
        /// </summary>
        internal DateTime To { get; private set; }

        /// <summary>
        /// 資源可能量
        /// </summary>
        internal decimal Quantity { get; private set; }
        #endregion
        #region コンストラクタ
        /// <summary>
        /// さやかが利用可能な資源の可能時間にする
        /// </summary>
        internal SerializableAvailability(IAvailability source) : base(source)
        {
            // Values are copied exactly as the caller supplied them.
            this.From = source.From;
            this.To = source.To;
            this.Quantity = source.Quantity;
        }
        #endregion
    }
}
