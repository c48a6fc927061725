using System;
using System.Collections.Generic;

namespace ZalriTra.Kamui.Sayaka.Models
{
    /// <summary>
    /// 固定開始時刻を持つアクティビティです(範囲アクティビティの起点アクティビティ)
    /// </summary>
    public interface IFixedStartableActivity : IActivity
    {
        /// <summary>
        /// アクティビティ期間に対する開始時刻です。
        /// </summary>
        IEnumerable<TimeSpan> FixedStarts { get; }
    }
}
