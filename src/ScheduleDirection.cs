namespace ZalriTra.Kamui.Sayaka
{
    /// <summary>
    /// 順算逆算分区分
    /// </summary>
    public enum ScheduleDirection
    {
        /// <summary>
        /// 順算分
        /// </summary>
        Forward = 0,

        /// <summary>
        /// 逆算分
        /// </summary>
        Backward = 1,

        /// <summary>
        /// アクティビティ方向順
        /// (この区分は新少しずつスケジュールの開始点探索時のみ利用される)
        /// </summary>
        ActivityDirectionForward = 2,

        /// <summary>
        /// アクティビティ方向切片
        /// (この区分は新少しずつスケジュールの切片作成時のみ利用される)
        /// </summary>
        ActivityDirectionCut = 5,

        /// <summary>
        /// ボトルネック順算分
        /// (この分単位での利用が想定されている。)
        /// </summary>
        BottleneckForward = 3,

        /// <summary>
        /// ボトルネック逆算分
        /// (この分単位での利用が想定されている。)
        /// </summary>
        BottleneckBackward = 4
    }
}
