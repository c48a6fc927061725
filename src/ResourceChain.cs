/*
 * Wraps each input resource or calendar as a per-slot quantity grid aligned to the scheduling time
 * range. GetResourceChains builds the whole set in a fixed order: calendar chains plus the shared
 * always-available one, then bare resource wrappers, then availability totals, then running stock
 * for consumables, and last the zeroing of slots that each resource's calendar closes.
 * InitializeWorkabilityByAvailability replaces the grid, so it must run before the calendar and
 * consumable steps, or their effects are lost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka
{
    /// <summary>
    /// IResourceを拡張したクラス。
    /// 主にWorkabilityの作成と、制約条件の保持を行います。
    /// </summary>
    internal class ResourceChain : Resource
    {
        internal IResource BaseResource;
        internal ICalendar Calendar;
        internal IEnumerable<IAvailability> Availabilities;
        internal ResourceError ErrorCode;

        /// <summary>
        /// Only copies the source data; Workability stays unset until
        /// InitializeWorkabilityByAvailability runs.
        /// </summary>
        private ResourceChain(IResource resource) : base(ConvertUtilities.ConvertResType(resource.ResType), resource.Cost)
        {
            BaseResource = resource;
            Calendar = resource.Calendar;
            Availabilities = resource.Availabilities;
        }

        /// <summary>
        /// Standalone path: availability is applied first, then a private calendar chain closes
        /// slots, without needing a calendar list.
        /// </summary>
        internal ResourceChain(IResource resource, TimeRange timeRange) : this(resource)
        {
            InitializeWorkabilityByAvailability(timeRange);
            if (resource.Calendar != null)
            {
                var calendarChain = new CalendarResourceChain(resource.Calendar, timeRange);
                AdjustWorkabilityByCalendar(calendarChain);
            }
        }

        /// <summary>
        /// Used by calendar chains, so every slot starts open at 1.
        /// </summary>
        protected ResourceChain(TimeRange timeRange) : base(ResourceType.Calendar, 0)
        {
            Workability = new Workability(timeRange);
            Workability.SetQty(timeRange.Start, timeRange.Finish, 1);
        }

        internal void InitializeWorkabilityByAvailability(TimeRange timeRange)
        {
            Workability = new Workability(timeRange);
            if (Availabilities != null)
            {
                foreach (IAvailability available in Availabilities)
                {
                    // Availability windows are clamped to [0, Length) and added together, so two
                    // overlapping windows of quantity 1 give 2 where they overlap.
                    var start = Math.Max(timeRange.ConvDate2Index(available.From), 0);
                    var end = Math.Min(timeRange.ConvDate2Index(available.To), timeRange.Length);
                    for (var index = start; index < end; index++)
                    {
                        Workability.Qty[index] += available.Quantity;
                    }
                }
            }
        }


        /// <summary>
        /// Turns per-slot additions into running stock. Slots before TimeNow become 0 and later
        /// slots accumulate; for example, [0,5,0,3] with TimeNow at index 1 becomes [0,5,5,8].
        /// </summary>
        internal void InitializeConsumableWorkability(SchedulingSpan schedulingSpan)
        {
            var timeNowIndex = schedulingSpan.TimeRange.ConvDate2Index(schedulingSpan.TimeNow);

            decimal remain = 0;
            for (int i = 0; i < timeNowIndex; i++)
            {
                Workability.Qty[i] = remain;
            }

            for (int i = timeNowIndex; i < schedulingSpan.TimeRange.Length; i++)
            {
                Workability.Qty[i] += remain;
                remain = Workability.Qty[i];
            }
        }


        internal static IList<ResourceChain> GetResourceChains(IEnumerable<IResource> resources,
            IEnumerable<ICalendar> calendars, SchedulingSpan schedulingSpan,
            ContinuousCalendarResourceChain continuousCalendar)
        {
            var resourceChains = new List<ResourceChain>();

            // カレンダーリソースの作成
            if (calendars != null)
            {
                resourceChains.AddRange(calendars.Select(cal => new CalendarResourceChain(cal, schedulingSpan.TimeRange)));
            }
            // The continuous calendar has no ICalendar, so it is left out of the lookup below and
            // never used to adjust a resource.
            resourceChains.Add(continuousCalendar);

            // リソースを作る
            if (resources != null)
            {
                // These wrappers use the data-only constructor; their grids are created in the
                // next loop.
                resourceChains.AddRange(resources.Select(res => new ResourceChain(res)));
            }

            // 在席可否情報（Availability）を反映する。
            // カレンダーのリソースと衝突した場合の優先順位は、Availabilityの方が低くなる。
            foreach (var resource in resourceChains.Where(res => res.ResType != ResourceType.Calendar))
            {
                resource.InitializeWorkabilityByAvailability(schedulingSpan.TimeRange);
            }

            // 消費型のリソースの処理
            foreach (var resource in resourceChains.Where(resource => resource.ResType == ResourceType.Consumable))
            {
                resource.InitializeConsumableWorkability(schedulingSpan);
            }

            // カレンダーマスタのチェック
            Dictionary<ICalendar, ResourceChain> selectableCalendars =
                resourceChains.Where(res => res.ResType == ResourceType.Calendar && res.Calendar != null)
                    .ToDictionary(res => res.Calendar);

            // Lookup uses the ICalendar instance's equality. ToDictionary throws if two calendar
            // chains share one calendar, and a resource whose calendar has no chain aborts the
            // whole build with CalendarMasterOnResourceNotFoundException.
            foreach (var resource in resourceChains.Where(resource => resource.ResType != ResourceType.Calendar && resource.Calendar != null))
            {
                ResourceChain chain;
                if (selectableCalendars.TryGetValue(resource.Calendar, out chain))
                {
                    resource.AdjustWorkabilityByCalendar(chain);
                }
                else
                {
                    throw new Exceptions.CalendarMasterOnResourceNotFoundException(resource.BaseResource);
                }
            }

            return resourceChains;
        }

        private void AdjustWorkabilityByCalendar(ResourceChain calendarResource)
        {
            // Both grids must share one time range. A calendar slot of 0 closes the resource slot,
            // and any other value leaves it unchanged.
            for (int index = 0; index < Workability.Length; index++)
            {
                if (calendarResource.Workability.Qty[index] == 0)
                {
                    Workability.Qty[index] = 0;
                }
            }
        }

        public override string ToString()
        {
            return BaseResource.ToString();
        }
    }
}
