/*
 * Public IActivity implementation made only of settable properties, plus a ToString for display.
 */
using System;

namespace ZalriTra.Kamui.Sayaka.Models
{
    public class Activity : IActivity
    {
        public Direction Direction { get; set; }
        public TimeSpan Duration { get; set; }
        public IActivityResult ActivityResult { get; set; }
        public DateTime? CompulsoryStart { get; set; }
        public DateTime? CompulsoryFinish { get; set; }
        public DateTime? TargetStartEarly { get; set; }
        public DateTime? TargetFinishLate { get; set; }
        public int Priority { get; set; }
        public ICalendar StartLimit { get; set; }
        public bool IsBottleneck { get; set; }

        public ICalendar Calendar { get; set; }

        /// <summary>
        /// Joins base.ToString(), which for this object-derived class yields the type name, with
        /// every property behind a Japanese label on one line; null values print as empty text, and
        /// StartLimit and Calendar print through their own ToString.
        /// </summary>
        public override string ToString()
        {
            return string.Format("アクティビティ：{0} スケジューリング方向：{1} 工程所要期間：{2} 強制開始日時：{3} 強制終了日時：{4} 目標最早開始日時：{5} 目標最遅終了日時：{6} 優先順：{7} 開始制約：{8} ボトルネック工程指定：{9} カレンダー情報：{10}",
                base.ToString(), Direction, Duration, CompulsoryStart, CompulsoryFinish, TargetStartEarly, TargetFinishLate, Priority, StartLimit, IsBottleneck, Calendar);
        }
    }
}
