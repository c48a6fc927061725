/*
 * Flag values written to a resource through its write-only ErrorCode. The two bits can be
 * combined, so both warnings together give 3.
 */
using System;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// 資源の過負荷情報のフラグ
    /// </summary>
    [Flags]
    public enum ResourceError
    {
        /// <summary>
        /// エラー無し
        /// </summary>
        None = 0,

        /// <summary>
        /// 資源制約の警告
        /// </summary>
        ConvertWorkabilityWarningError = 1,

        StartResourceWarningError = 2
    }
}
