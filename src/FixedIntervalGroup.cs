using System;

using ZalriTra.Kamui;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka
{
    /// <summary>
    /// 指示一组固定区间的定义
    /// </summary>
    internal class FixedIntervalGroup
    {
        /// <summary>
        /// 指定的ID
        /// </summary>
        internal string Id { get; set; }

        /// <summary>
        /// 要固定的活动链
        /// </summary>
        internal ActivityChain FixedIntervalActivity { get; set; }

        /// <summary>
        /// 绝对开始时间
        /// </summary>
        internal DateTime? CompulsoryStart { get; set; }

        /// <summary>
        /// 绝对结束时间
        /// </summary>
        internal DateTime? CompulsoryFinish { get; set; }

        /// <summary>
        /// 查询的开始时间
        /// </summary>
        internal DateTime? TargetStartEarly { get; set; }

        /// <summary>
        /// 查询的结束时间
        /// </summary>
        internal DateTime? TargetFinishLate { get; set; }

        /// <summary>
        /// 查询的优先级
        /// </summary>
        internal int Priority { get; set; }

        /// <summary>
        /// 针对固定区间的开始时间的限制
        /// </summary>
        internal ICalendar StartLimit { get; set; }

        /// <summary>
        /// 指示是否为阻碍要素
        /// </summary>
        internal bool IsBottleneck { get; set; }

        /// <summary>
        /// 构造独自的实例
        /// </summary>
        /// <param name="fixedIntervalID">指定的ID</param>
        internal FixedIntervalGroup(string fixedIntervalID)
        {
            // 设置构筑的字段
            this.Id = fixedIntervalID;
        }

        /// <summary>
        /// 构造独自的实例
        /// </summary>
        /// <param name="fixedIntervalID">指定的ID</param>
        /// <param name="fixedIntervalActivity">要固定的活动链</param>
        /// <param name="compulsoryStart">绝对开始时间</param>
        /// <param name="compulsoryFinish">绝对结束时间</param>
        /// <param name="targetStartEarly">查询的开始时间</param>
        /// <param name="targetFinishLate">查询的结束时间</param>
        /// <param name="priority">查询的优先级</param>
        /// <param name="startLimit">针对固定区间的开始时间的限制</param>
        /// <param name="isBottleneck">指示是否为阻碍要素</param>
        internal FixedIntervalGroup(string fixedIntervalID, ActivityChain fixedIntervalActivity, DateTime? compulsoryStart, DateTime? compulsoryFinish, DateTime? targetStartEarly, DateTime? targetFinishLate, int priority, ICalendar startLimit, bool isBottleneck)
            : this(fixedIntervalID)
        {
            // 设置构筑的字段
            this.FixedIntervalActivity = fixedIntervalActivity;
            // Id is already set by the chained constructor; the remaining values are stored
            // exactly as passed, with no null, range or ordering checks, so a finish earlier than
            // its start is kept as is.
            this.CompulsoryStart = compulsoryStart;
            this.CompulsoryFinish = compulsoryFinish;
            // The target times are nullable like the compulsory ones, and null leaves that side of
            // the target window unset.
            this.TargetStartEarly = targetStartEarly;
            this.TargetFinishLate = targetFinishLate;
            // Any integer is accepted, including zero or negative values.
            this.Priority = priority;
            // StartLimit may be null, and the group holds the same calendar instance that was
            // passed in.
            this.StartLimit = startLimit;
            this.IsBottleneck = isBottleneck;
        }
    }
}
