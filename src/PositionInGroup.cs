namespace ZalriTra.Kamui.Sayaka
{
    /// <summary>
    /// アクティビティグループでの相対場所
    /// (analyzedDirectionに基づく順番で判定する。)
    /// </summary>
    internal enum PositionInGroup
    {
        /// <summary>
        /// 未決定
        /// </summary>
        NotDecided = 0,

        /// <summary>
        /// 先頭
        /// </summary>
        Head,

        /// <summary>
        /// 中
        /// </summary>
        Middle,

        /// <summary>
        /// 最後
        /// </summary>
        Tail
    }
}
