/*
 * Copies one constraint between two activities: its type, duration, optional maximum duration and
 * fixed interval id. It also links to the snapshot objects the caller resolved.
 */
using System;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    [Serializable()]
    internal class SerializableConstraint : SerializableBase
    {
        /// <summary>
        /// Null when the source side was null or its activity was not among the activity inputs;
        /// the same applies to the calendar.
        /// </summary>
        internal SerializableActivity SerializablePrecedingActivity;
        internal SerializableActivity SerializableSucceedingActivity;
        internal SerializableCalendar SerializableCalendar;

        internal ConstraintType ConstraintType { get; private set; }
        internal TimeSpan Duration { get; private set; }
        internal TimeSpan? MaxDuration { get; private set; }
        internal string FixedIntervalId { get; private set; }

        internal SerializableConstraint(IConstraint source, SerializableActivity precedingActivity, SerializableActivity succeedingActivity, SerializableCalendar calendar)
            : base(source)
        {
            SerializablePrecedingActivity = precedingActivity;
            SerializableSucceedingActivity = succeedingActivity;
            ConstraintType = source.ConstraintType;
            Duration = source.Duration;
            MaxDuration = source.MaxDuration;
            SerializableCalendar = calendar;
            FixedIntervalId = source.FixedIntervalId;
        }
    }
}
