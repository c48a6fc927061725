/*
 * Chooses the scheduler implementation: the logging wrapper when isWrapped is true, otherwise a
 * plain Scheduler.
 */
namespace ZalriTra.Kamui.Sayaka
{
    public class SchedulerFactory
    {
        public IScheduler CreateScheduler(bool isWrapped = false)
        {
            if (isWrapped)
            {
                return new Wrapper.WrappedScheduler();
            }
            return new Scheduler();
        }
    }
}
