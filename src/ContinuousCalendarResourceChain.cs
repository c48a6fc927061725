namespace ZalriTra.Kamui.Sayaka
{
    /// <summary>
    /// 常に利用可能な場合のリソース。
    /// </summary>
    internal class ContinuousCalendarResourceChain : CalendarResourceChain
    {
        /// <summary>
        /// 常に利用可能として全期間を1で初期化する
        /// </summary>
        internal ContinuousCalendarResourceChain(TimeRange timeRange) : base(null, timeRange)
        {
        }
    }
}
