namespace ZalriTra.Kamui.Sayaka
{
    /// <summary>
    /// 代替変換状態フラグ
    /// </summary>
    internal enum ConvertFlag
    {
        /// <summary>
        /// 非変換
        /// </summary>
        NonConvert = 0,

        /// <summary>
        /// 代替変換済
        /// </summary>
        Converted,

        /// <summary>
        /// 元リソース使用時間帯
        /// </summary>
        Original,

        /// <summary>
        /// 非使用リソース
        /// </summary>
        NonUse,

        /// <summary>
        /// 代替変換未成功
        /// </summary>
        Dangling
    }
}
