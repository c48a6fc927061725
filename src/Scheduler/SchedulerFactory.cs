/*
 * Returns a WrappedScheduler when isWrapped is true, otherwise a plain Scheduler.
 */
using ZalriTra.Kamui.Sayaka.Wrapper;

namespace ZalriTra.Kamui.Sayaka.Scheduler
{
	public class SchedulerFactory
	{
		public IScheduler CreateScheduler(bool isWrapped = false)
		{
			if (isWrapped)
			{
				return new WrappedScheduler();
			}
			else
			{
				return new Scheduler();
			}
		}
	}
}
