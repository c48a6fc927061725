using System;

namespace ZalriTra.Kamui.Sayaka
{
    /// <summary>
    /// 作業可能性フラグ
    /// </summary>
    [Flags]
    public enum ResultCode
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success = 0,

        /// <summary>
        /// 資源制約の警告
        /// </summary>
        ConvertWorkabilityWarningError = 1,

        /// <summary>
        /// 起源資源への警告
        /// </summary>
        StartResourceWarningError = 2,

        /// <summary>
        /// 未処理分残存フラグ
        /// </summary>
        DanglingWarningError = 4
    }
}
