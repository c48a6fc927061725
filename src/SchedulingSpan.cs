/*
 * Holds one scheduling window (start, finish, time unit and the current time) and refuses to be
 * built if these are inconsistent. The constructor stores the four values, validates them, and
 * only then divides the window into a TimeRange by the time unit. Every instance that exists has
 * therefore passed the consistency checks.
 */
using System;

namespace ZalriTra.Kamui.Sayaka
{
	/// <summary>
	/// スケジューリング期間
	/// </summary>
	internal sealed class SchedulingSpan
    {
        #region プロパティ

        /// <summary>
        /// スケジュール期間：開始
        /// </summary>
        internal DateTime Start { get; }

        /// <summary>
        /// スケジュール期間：終了
        /// </summary>
        internal DateTime Finish { get; }

        /// <summary>
        /// スケジュール単位
        /// </summary>
        internal TimeSpan TimeUnit { get; }

        /// <summary>
        /// スケジュール時の現在日時
        /// </summary>
        internal DateTime TimeNow { get; }

        /// <summary>
        /// スケジュール期間の分割配列
        /// </summary>
        internal TimeRange TimeRange { get; private set; }
        
        #endregion
        #region コンストラクタ

        /// <summary>
        /// スケジューリング期間の初期化
        /// </summary>
        /// <param name="start">スケジュール期間：開始</param>
        /// <param name="finish">スケジュール期間：終了</param>
        /// <param name="timeUnit">スケジューリング分解能</param>
        /// <param name="timeNow">現在日時</param>
        internal SchedulingSpan(DateTime start, DateTime finish, TimeSpan timeUnit, DateTime timeNow)
        {
            // The properties must be assigned before CheckConsistency runs, because the check and
            // its error messages read them.
            Start = start;
            Finish = finish;
            TimeUnit = timeUnit;
            TimeNow = timeNow;
            CheckConsistency();
            // Built only after validation, so the range is never computed for a backwards window.
            this.TimeRange = new TimeRange(Start, Finish, TimeUnit);
        }
        #endregion
        #region メソッド

        /// <summary>
        /// スケジューリング期間の矛盾チェック
        /// </summary>
        private void CheckConsistency()
        {
            // Equal start and finish pass; only a strictly later start is rejected.
            if (Start > Finish)
            {
                string message = "スケジュール期間に誤りがあります。スケジュール期間の開始日が終了日より遅い設定になっています。" + Environment.NewLine + ToString();
                throw new Exceptions.SchedulingSpanInvalidException(message, new ArgumentException(message));
            }
            // TimeNow may equal Start or Finish. For example, Start 08:00, Finish 17:00 and
            // TimeNow 18:00 fails here.
            if (Start > TimeNow || TimeNow > Finish)
            {
                string message = "スケジュール期間に誤りがあります。スケジュール期間の現在日が開始日から終了日の範囲外です。" + Environment.NewLine + ToString();
                throw new Exceptions.SchedulingSpanInvalidException(message, new ArgumentException(message));
            }
        }

        public override string ToString()
        {
            // Appended to both exception messages, so the offending values appear in the error
            // text.
            return $"開始日時：{Start} 終了日時：{Finish}{Environment.NewLine}時間単位：{TimeUnit} 現在日時：{TimeNow}";
        }
        #endregion
    }
}
