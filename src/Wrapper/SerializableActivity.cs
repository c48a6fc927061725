/*
 * Copies one activity's scheduling fields into a serializable form, with its two calendars already
 * replaced by their snapshot counterparts. The fixed-start and IWCSActivity split fields are
 * filled only when the source implements the matching interface. Otherwise FixedStarts stays null
 * and the split fields keep their defaults of zero or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalriTra.Kamui.Sayaka.Models;
namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    [Serializable()]
    internal class SerializableActivity : SerializableBase
    {
        internal Direction Direction { get; private set; }
        internal TimeSpan Duration { get; private set; }

        internal DateTime? CompulsoryStart { get; private set; }
        internal DateTime? CompulsoryFinish { get; private set; }
        internal DateTime? TargetStartEarly { get; private set; }
        internal DateTime? TargetFinishLate { get; private set; }


        internal int Priority { get; private set; }
        /// <summary>
        /// Snapshot calendar passed in for the activity's StartLimit. It is null when the activity
        /// had none or that calendar was not among the calendar inputs.
        /// </summary>
        internal SerializableCalendar StartLimit { get; private set; }
        internal bool IsBottleneck { get; private set; }
        internal SerializableCalendar Calendar { get; private set; }

        #region Split or OFSP activity

        /// <summary>
        /// Maximum split count for IWCSActivity.
        /// </summary>
        internal int MaximumSplits { get; private set; }
        /// <summary>
        /// Maximum elapse for IWCSActivity.
        /// </summary>
        internal TimeSpan? MaximumElapse { get; private set; }
        /// <summary>
        /// Shortest split time for IWCSActivity.
        /// </summary>
        internal TimeSpan? ShortestSplits { get; private set; }
        /// <summary>
        /// Maximum interval time for IWCSActivity.
        /// </summary>
        internal TimeSpan? MaximumInterval { get; private set; }

        /// <summary>
        /// A new list built by ToList, so later changes to the source's FixedStarts do not show in
        /// the snapshot. It is null when the source is not an IFixedStartableActivity or its
        /// FixedStarts is null.
        /// </summary>
        internal List<TimeSpan> FixedStarts { get; private set; }

        #endregion

        internal SerializableActivity(IActivity source, SerializableCalendar startCalendar, SerializableCalendar calendar)
            : base(source)
        {
            Direction = source.Direction;
            Duration = source.Duration;
            CompulsoryStart = source.CompulsoryStart;
            CompulsoryFinish = source.CompulsoryFinish;
            TargetStartEarly = source.TargetStartEarly;
            TargetFinishLate = source.TargetFinishLate;
            Priority = source.Priority;
            StartLimit = startCalendar;
            IsBottleneck = source.IsBottleneck;
            Calendar = calendar;

            // The two checks run independently, so an activity implementing both interfaces gets
            // both groups of fields.
            if (source is IFixedStartableActivity fixedStartable)
            {
                FixedStarts = fixedStartable.FixedStarts?.ToList();
            }

            if (source is IWCSActivity wcsActivity)
            {
                MaximumSplits = wcsActivity.MaximumSplits;
                MaximumElapse = wcsActivity.MaximumElapse;
                ShortestSplits = wcsActivity.ShortestSplits;
                MaximumInterval = wcsActivity.MaximumInterval;
            }
        }
    }
}
