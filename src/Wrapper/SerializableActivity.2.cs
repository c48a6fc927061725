/*
 * Captures one activity's scheduling values as a serializable record for the snapshot. The
 * constructor copies the common activity fields directly. It receives the two calendars already
 * converted by the caller, so they are shared with the rest of the graph. Extra fields are filled
 * only when the source also implements the fixed-start or WCS activity interfaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    /// <summary>
    /// シリアル化された作業
    /// </summary>
    [Serializable]
    internal class SerializableActivity : SerializableBase
    {
        #region プロパティ

        /// <summary>
        /// 方向
        /// </summary>
        internal Direction Direction { get; private set; }

        /// <summary>
        /// 作業区間
        /// </summary>
        internal TimeSpan Duration { get; private set; }

        /// <summary>
        /// 固定開始
        /// </summary>
        internal DateTime? CompulsoryStart { get; private set; }

        /// <summary>
        /// 固定終了
        /// </summary>
        internal DateTime? CompulsoryFinish { get; private set; }

        /// <summary>
        /// 目標開始
        /// </summary>
        internal DateTime? TargetStartEarly { get; private set; }

        /// <summary>
        /// 目標終了
        /// </summary>
        internal DateTime? TargetFinishLate { get; private set; }

        /// <summary>
        /// 優先度
        /// </summary>
        internal int Priority { get; private set; }

        /// <summary>
        /// 作業開始制限
        /// </summary>
        internal SerializableCalendar StartLimit { get; private set; }

        /// <summary>
        /// 基準工程表採用
        /// </summary>
        internal bool IsBottleneck { get; private set; }

        /// <summary>
        /// カレンダ
        /// </summary>
        internal SerializableCalendar Calendar { get; private set; }

        /// <summary>
        /// 最大分割数
        /// </summary>
        internal int MaximumSplits { get; private set; }

        /// <summary>
        /// 最大拘束時間
        /// </summary>
        internal TimeSpan? MaximumElapse { get; private set; }

        /// <summary>
        /// 最小分割作業時間
        /// </summary>
        internal TimeSpan? ShortestSplits { get; private set; }

        /// <summary>
        /// 最大作業間隔
        /// </summary>
        internal TimeSpan? MaximumInterval { get; private set; }

        /// <summary>
        /// 固定開始時間
        /// </summary>
        internal List<TimeSpan> FixedStarts { get; private set; }
        #endregion
        #region コンストラクタ

        /// <summary>
        /// さやかで使える作業情報形式にする
        /// </summary>
        /// <param name="source">作業情報</param>
        /// <param name="startCalendar">作業開始制限のカレンダ</param>
        /// <param name="calendar">作業カレンダ</param>
        internal SerializableActivity(IActivity source, SerializableCalendar startCalendar,SerializableCalendar calendar) : base(source)
        {
            this.Direction = source.Direction;
            this.Duration = source.Duration;
            this.CompulsoryStart = source.CompulsoryStart;
            this.CompulsoryFinish = source.CompulsoryFinish;
            this.TargetStartEarly = source.TargetStartEarly;
            this.TargetFinishLate = source.TargetFinishLate;
            this.Priority = source.Priority;
            // StartLimit and Calendar come from the parameters, not from source. They are null
            // whenever the caller could not match the source calendar to a converted one.
            this.StartLimit = startCalendar;
            this.IsBottleneck = source.IsBottleneck;
            this.Calendar = calendar;

            // The two interface checks are independent, so a source implementing both gets both
            // groups of fields.
            if (source is IFixedStartableActivity)
            {
                var fixedStartableActivity = (IFixedStartableActivity)source;
                // ToList copies the start times into a new list. A null FixedStarts stays null,
                // and a source without this interface also leaves the property null.
                this.FixedStarts = fixedStartableActivity.FixedStarts?.ToList();
            }
            // For a non-WCS activity these fields keep their defaults: MaximumSplits is 0 and the
            // three nullable spans are null.
            if (source is IWCSActivity)
            {
                var wcsActivity = (IWCSActivity)source;
                this.MaximumSplits = wcsActivity.MaximumSplits;
                this.MaximumElapse = wcsActivity.MaximumElapse;
                this.ShortestSplits = wcsActivity.ShortestSplits;
                this.MaximumInterval = wcsActivity.MaximumInterval;
            }
        }
        #endregion
    }
}
