namespace ZalriTra.Kamui.Sayaka
{
    /// <summary>
    /// スケジュール最適基準の列挙
    /// </summary>
    public enum LimitPattern
    {
        /// <summary>
        /// 資源制約最大化基準(厳密性重視)
        /// </summary>
        ResourceLimitLogicStrict = 1,

        /// <summary>
        /// 資源制約最大化基準(高速性重視)
        /// </summary>
        ResourceLimitLogicLoose = 2,

        /// <summary>
        /// 納期超納許容初期値最大化基準
        /// </summary>
        TimeLimitOverloadInitial = 3,

        /// <summary>
        /// 納期超納許容最小化基準
        /// </summary>
        TimeLimitOverloadMinimum = 4,

        /// <summary>
        /// 資源制約最大化(後ろ詰め時)基準(順算時のみ有効)(厳密性重視)
        /// </summary>
        ResourceLimitBackwardLogicStrict = 5,

        /// <summary>
        /// 資源制約最大化(前詰め時)基準(逆算時のみ有効)(厳密性重視)
        /// </summary>
        ResourceLimitForwardLogicStrict = 6
    }
}
