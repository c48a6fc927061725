/*
 * Gives each instance its own engine, created once by SchedulerFactory at construction and
 * returned by every RawScheduler call.
 */
using ZalriTra.Kamui.Sayaka.Models;

namespace ZalriTra.Kamui.Sayaka.Wrapper
{
    public class WrappedScheduler : AbstractWrappedSayaka
    {
        protected override IScheduler RawScheduler => rawScheduler;

        private IScheduler rawScheduler = new SchedulerFactory().CreateScheduler(false);
    }
}
