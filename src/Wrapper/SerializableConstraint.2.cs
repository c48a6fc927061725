/*
 * Records one constraint between a preceding and a succeeding activity for the snapshot. Its type,
 * durations and fixed-interval id are copied. The two activities and the calendar are links to
 * objects the caller has already converted. Because those are the same instances held in the
 * snapshot's activity and calendar lists, the serialized graph keeps these relationships without
 * duplicating the activities.
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    /// <summary>
    /// シリアル化された制約情報
    /// </summary>
    [Serializable]
    internal class SerializableConstraint : SerializableBase
    {
        #region プロパティ

        /// <summary>
        /// 制約の種類
        /// </summary>
        internal ConstraintType ConstraintType { get; private set; }

        /// <summary>
        /// 時間間隔
        /// </summary>
        internal TimeSpan Duration { get; private set; }

        /// <summary>
        /// 最大間隔
        /// </summary>
        internal TimeSpan? MaxDuration { get; private set; }

        /// <summary>
        /// 期間データの識別子(FixedInterval制約用)
        /// </summary>
        internal string FixedIntervalId { get; private set; }

        /// <summary>
        /// 先行作業
        /// </summary>
        internal SerializableActivity SerializablePrecedingActivity;

        /// <summary>
        /// 後続作業
        /// </summary>
        internal SerializableActivity SerializableSucceedingActivity;

        /// <summary>
        /// カレンダ
        /// </summary>
        internal SerializableCalendar SerializableCalendar;
        #endregion
        #region コンストラクタ

        /// <summary>
        /// 制約情報
        /// </summary>
        /// <param name="source">制約情報</param>
        /// <param name="precedingActivity">制約の先行作業</param>
        /// <param name="succeedingActivity">制約の後続作業</param>
        /// <param name="calendar">制約のカレンダ</param>
        internal SerializableConstraint(IConstraint source,SerializableActivity precedingActivity, SerializableActivity succeedingActivity, SerializableCalendar calendar) : base(source)
        {
            // Either activity link is null when the caller could not match the source activity to
            // a converted one.
            this.SerializablePrecedingActivity = precedingActivity;
            this.SerializableSucceedingActivity = succeedingActivity;

            this.ConstraintType = source.ConstraintType;
            this.Duration = source.Duration;
            this.MaxDuration = source.MaxDuration;
            this.SerializableCalendar = calendar;
            // Copied for every constraint, whatever its ConstraintType.
            this.FixedIntervalId = source.FixedIntervalId;
        }
        #endregion
    }
}
