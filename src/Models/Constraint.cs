/*
 * Public IConstraint implementation linking a preceding and a succeeding IActivity with a type, a
 * Duration, an optional MaxDuration and a ConstraintResult, plus a labelled ToString.
 */
using System;

namespace ZalriTra.Kamui.Sayaka.Models
{
    public class Constraint : IConstraint
    {
        public IActivity PrecedingActivity { get; set; }
        public IActivity SucceedingActivity { get; set; }
        public ConstraintType ConstraintType { get; set; }
        public TimeSpan Duration { get; set; }
        public TimeSpan? MaxDuration { get; set; }
        public ICalendar Calendar { get; set; }
        public string FixedIntervalId { get; set; }
        public IConstraintResult ConstraintResult { get; set; }

        /// <summary>
        /// MaxDuration is the only property left out of the formatted text; the activities print
        /// through their own ToString.
        /// </summary>
        public override string ToString()
        {
            return string.Format("先行アクティビティ：{0} 後続アクティビティ：{1}　コンストレイント種別：{2} コンストレイント期間：{3} コンストレイントカレンダ：{4} 固定間隔グループID：{5} アナライズ結果：{6}",
                this.PrecedingActivity, this.SucceedingActivity, ConstraintType, Duration, Calendar, FixedIntervalId, ConstraintResult);
        }
    }
}
