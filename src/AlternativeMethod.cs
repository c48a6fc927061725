namespace ZalriTra.Kamui.Sayaka
{
    /// <summary>
    /// 代替マスタの広域スケジューリングパターン
    /// </summary>
    public enum AlternativeMethod
    {
        /// <summary>
        /// 代替しない
        /// </summary>
        NonAlternativeSchedule = 0,

        /// <summary>
        /// アクティビティを伸ばす
        /// </summary>
        DelaySchedule = 1,

        /// <summary>
        /// （後代替）代替する
        /// </summary>
        AlternativeSchedule = 2,

        /// <summary>
        /// 後代替後アクティビティを伸ばす
        /// </summary>
        AlternativeDelaySchedule = 3,

        /// <summary>
        /// アクティビティを伸ばした後で代替する
        /// </summary>
        DelayAlternativeSchedule = 4
    }
}
